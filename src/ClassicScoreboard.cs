/*
 * Counts the match clock down from PlayerData.timeLimitSecs only while the main ball reports play.
 * It redraws the time text when the whole second changes and ends the game at zero. It also keeps
 * and shows the two scores.
 */
using UnityEngine;
using TMPro;

public class ClassicScoreboard : MonoBehaviour

{
    /// <summary>
    /// Starting at -1 forces a redraw on the first counted frame.
    /// </summary>
    private int last_secs = -1;

    protected int redScore;
    protected int blueScore;

    protected int game_minutes;
    protected float remaining_time_s;

    private ClassicBall main_ball;


    // Time elements
    public TextMeshProUGUI timeRightSecs;
    public TextMeshProUGUI timeRightMins;

    // Score elements
    public TextMeshProUGUI scoreRight;

    // Start is called before the first frame update
    void Start()
    {
        main_ball = GameObject.FindWithTag("MainBall").GetComponent<ClassicBall>();
        remaining_time_s = PlayerData.timeLimitSecs;
        game_minutes = (int)(remaining_time_s / 60);
        timeRightMins.text = game_minutes.ToString();
        timeRightSecs.text = "00";
    }

    // Update is called once per frame
    void Update() {

        if (main_ball.ProgressGameTimer())
        {
            remaining_time_s -= Time.deltaTime;
            int current_secs = (int)remaining_time_s;

            if (current_secs != last_secs)
            {
                // Example: 125.7 seconds left gives 125, shown as 2 minutes and 05 seconds.
                timeRightSecs.text = (current_secs % 60).ToString("D2");
                timeRightMins.text = ((current_secs / 60)).ToString();
            }

            last_secs = current_secs;

            // GameOver takes the ball out of play, so this runs only once.
            if (remaining_time_s <= 0) {
                main_ball.GameOver();
            }
        }
    }

    public void ResetScoreboard()
    {
        redScore = 0;
        blueScore = 0;

        SetScoreText();
    }

    public void SetScoreText()
    {
        // Red goes on the first line, blue on the second.
        scoreRight.text = redScore + "\n" + blueScore;
    }

    //Add the score and update the screen.
    public bool RedScored(int count)
    {
        redScore += count;
        SetScoreText();
        return true;
    }

    public bool BlueScored(int count) {
        blueScore += count;
        SetScoreText();
        return true;
    }

	public bool DidRedTeamWin() {
		// A draw counts as not a red win.
		return redScore > blueScore;
	}

    //used for end game sound result: 0 for red win, 2 for blue win, 1 for draw.
    public int ResultCode() {
        if (redScore < blueScore) {
            return 2;
        } else if (redScore > blueScore) {
            return 0;
        } else {
            return 1;
        }
    }

}
