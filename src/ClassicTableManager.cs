/*
 * Sets up and runs a match. At start it finds the main ball and builds a controller for each team
 * from the names in PlayerData, then feeds both controllers every frame. Goals are passed on to
 * the scoreboard and the opponent manager. The game-over screen is filled from the scoreboard's
 * result, with red treated as the opponent.
 */
using UnityEngine;
using TMPro;

public class ClassicTableManager : MonoBehaviour
{

    public float goalTimerDuration = 1.5f;
    public float maxNoTouchTimer = 6f;

    public ClassicScoreboard scoreboard;
    private ControlInputter redController = null;
    private ControlInputter blueController = null;
    public ClassicBall ball;
    public OpponentManager oponentManager;
    public Canvas readyScreen;
    public AudioClip winSound;
    public AudioClip defeatSound;

    private AudioSource tableAudioSource;

    protected float goalMsgTimer = 0f;
    protected float noTouchTimer = 0f;

    public PauseController pauseController;
    public GameObject gameoverScreen;
    public TextMeshProUGUI resutText;

    // Start is called before the first frame update
    void Start()
    {
        gameoverScreen.SetActive(false);

        ball = GameObject.FindWithTag("MainBall").GetComponent<ClassicBall>();

        tableAudioSource = this.gameObject.GetComponent<AudioSource>();

        // Blue is built and fed before red; both must be set before the first Update.
        blueController = IdentifyController(PlayerData.blueTeamAI, false);
        redController = IdentifyController(PlayerData.redTeamAI, true);

        // Pausing stays off until StartGame. When blue is not "Player" the game starts at once;
        // otherwise it waits for a StartGame call.
        pauseController.pauseable = false;
        if(PlayerData.blueTeamAI != "Player") {
            StartGame();
        }

    }

    //Picks the controller for a team by its name; anything unknown is played with the VR handles.
    private ControlInputter IdentifyController(string controllerName, bool isRed)
    {
        switch (controllerName)
        {
            case "Monaco":
                return new MonacoAI(isRed);
            case "San Marino":
                return new SanMarinoAI(isRed);
            case "Cairo":
                return new CairoAI(isRed);
            case "Thebes":
                return new ThebesAI(isRed);
            case "Neapolis":
                return new NeapolisAI(isRed);
            case "Milan":
                return new MilanAI(isRed);
            case "Kladno":
                return new KladnoAI(isRed);
            default:
                return new VrHandlesInputter(isRed);
        }
    }

    //Starts the game: serves the ball and hides the ready screen.
    public void StartGame() {
        // ResetBall moves the ball from pregame to resetting, so the serve follows 1 second later.
        ball.ResetBall();        
        oponentManager.StartGame();
        readyScreen.enabled = false;
        pauseController.pauseable = true;
    }


    // Update is called once per frame
    void Update()
    {
        //Feed the controllers :)
        blueController.ProcessInput(Time.deltaTime);
        redController.ProcessInput(Time.deltaTime);

        if (goalMsgTimer > 0) {
            goalMsgTimer -= Time.deltaTime;
        }
    }

    public void RedScored(int count) {
        scoreboard.RedScored(count);
        // A red goal is reported as the opponent scoring, and a blue goal as the opponent
        // conceding.
        oponentManager.ScoredGoal();
    }

    public void BlueScored(int count) {
        scoreboard.BlueScored(count);
        oponentManager.ConcededGoal();
    }

    public void GameOver() {
        pauseController.pauseable = false;
        gameoverScreen.SetActive(true);

        int endResult = scoreboard.ResultCode();
        // Result code 0 is a red win, which is a loss for the player. A draw plays the defeat
        // sound and is reported to the opponent manager as a loss for it.
        if (endResult == 0) {
            //red team won
            oponentManager.OpponentWon();
            tableAudioSource.PlayOneShot(defeatSound);
            resutText.text = "YOU LOSE";
        } else if(endResult == 2){
            oponentManager.OpponentLost();
            tableAudioSource.PlayOneShot(winSound);
            resutText.text = "YOU WIN!";
        } else {
            oponentManager.OpponentLost();
            tableAudioSource.PlayOneShot(defeatSound);
            resutText.text = "DRAW...";
        }
    }
}
