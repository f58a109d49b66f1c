using UnityEngine;
using UnityEngine.UI;

using Random = UnityEngine.Random;

public class FlatScoreboard : MonoBehaviour
{
    protected int redScore; //tracks team scores
    protected int blueScore;
    protected Text scoreText; // holds UI component

    // Start is called before the first frame update
    void Start()
    {
        // Needs an active object named "ScoreText" with a Text component. Without one this throws
        // and the score never displays.
        scoreText = GameObject.Find("ScoreText").GetComponent<Text>();
        ResetScoreboard();
    }

    public void ResetScoreboard()
   {
        redScore = 0;
        blueScore = 0;
        SetScoreText();
   }

    public void SetScoreText()
    {
        scoreText.text = "Red Team:  " + redScore + "\n" + "Blue Team: " + blueScore;
    }

    // Adds specified count to red team's count, updates text
    public bool RedScored(int count)
    {
        this.redScore += count;
        SetScoreText();
        return true;
    }

    // Adds specified count to blue team's count, updates text
    public bool BlueScored(int count)
    {
        blueScore += count;
        SetScoreText();
        return true;
    }
}
