/*
 * Runs a table ball as a state machine that advances each frame. ResetBall parks the ball for 1
 * second, then LaunchBall serves it into play. A goal trigger sends it to a 2-second pause or
 * straight back to reset, and going past maxNoTouchTime without a player touch also resets it.
 * Player hits add the squared impact speed to an energy total, and once that passes the threshold
 * the main ball activates and launches its child balls. A scoring child hides itself and asks the
 * main ball to recount. A main ball that scores while a child is live takes that child's place
 * instead of pausing.
 */
using UnityEngine;

public class ClassicBall : MonoBehaviour
{

    /// <summary>
    /// The scoreboard timer runs only in inPlay; postgame has no case in Update, so the ball stays
    /// idle there.
    /// </summary>
    public enum ballState {
        pregame = 0,
        inPlay = 1,
        inGoal = 2,
        resetting = 3,
        postgame = 4
    }

    public ballState currentState = ballState.pregame;

    public AudioClip goalSound;

    //State variables for a few states.
    protected Rigidbody rb;
    protected ClassicTableManager tableManager;
    /// <summary>
    /// Countdown shared by the resetting and inGoal states; each of those states sets it on entry.
    /// </summary>
    protected float stateTimer = 0f;
    
    //resetting state
    //no task at this time, just wait for timeout

    //in-game play state
    public float maxNoTouchTime;
    protected float noTouchTime = 0f;
    /// <summary>
    /// Seconds before the no-touch limit at which the next warning particle fires, counting 3, 2, 1
    /// and then below; ResetBall and every collision set it back to 3.
    /// </summary>
    private float nextNoTouchThreshold;
    
    public Vector3 launchPosition = Vector3.zero;

    //if this is the main game ball, it's the one that spawns minor balls.
    public bool enableMultiBall = false;
    public GameObject multiBall1 = null;
    public GameObject multiBall2 = null;
    private ClassicBall mb1cb = null;
    private ClassicBall mb2cb = null;
    public float multiBallActivateThresh = 5000f;
    private bool thisIsAMultiBall = false;
    /// <summary>
    /// Set in Awake from multiBall1 and multiBall2; a ball without children never builds multiball
    /// energy.
    /// </summary>
    private bool hasChildMultiballs = false;

    

    //If it's a multiball, who do I currently belong to?
    public ClassicBall mainBall;
    
    public float multiBallEnergy = 0f;
    public bool multiBallActive = false;

    public AudioClip multiBallStart;

    // game statistics

    private float timeInPlay = 0f;
    private int redTouchCount = 0;
    private int blueTouchCount = 0;
    private int redTouchStreak = 0;
    private int blueTouchStreak = 0;
    private bool redTouchedLast = false;
    private GameObject lastTouchRed;
    private GameObject lastTouchBlue;

    //effects
    public ParticleSystem ballTrail;
    public float ballTrailMinSpeed;
    private ParticleSystem goalParticles;
    private ParticleSystem btoParticles1;
    private ParticleSystem btoParticles2;
    private ParticleSystem btoParticles3;
    private ParticleSystem.EmitParams psEmitParams;
    private AudioSource ballAudioSource;

    // Awake runs before any Start, and for a hidden child ball when it is first shown, so a
    // child launched before its first frame already has its Rigidbody.
    void Awake()
    {
        //Set State variables.
        rb = this.gameObject.GetComponent<Rigidbody>();
        tableManager = GameObject.Find("TableManager").GetComponent<ClassicTableManager>();
        rb.useGravity = false;

        ballTrail.Stop();
        goalParticles = GameObject.Find("GoalEffect").GetComponent<ParticleSystem>();
        btoParticles1 = GameObject.Find("BTO1").GetComponent<ParticleSystem>();
        btoParticles2 = GameObject.Find("BTO2").GetComponent<ParticleSystem>();
        btoParticles3 = GameObject.Find("BTO3").GetComponent<ParticleSystem>();

        ballAudioSource = this.gameObject.GetComponent<AudioSource>();

        psEmitParams = new ParticleSystem.EmitParams();
        psEmitParams.velocity = Vector3.up * 10;

        //Set initial ball state.
        currentState = ballState.pregame;
        
        // A main ball tags its children here, which hides them until a multiball launch.
        if(multiBall1) {
            mb1cb = multiBall1.GetComponent<ClassicBall>();
            mb1cb.TagAsAMultiball();
        }
        if(multiBall2) {
            mb2cb = multiBall2.GetComponent<ClassicBall>();
            mb2cb.TagAsAMultiball();
        }
        hasChildMultiballs = multiBall1 != null | multiBall2 != null;
    }

    /// <summary>
    /// Marks the ball as a child: it hides itself and looks up the ball tagged MainBall so it can
    /// report back when it scores.
    /// </summary>
    public void TagAsAMultiball() {
        enableMultiBall = true;
        thisIsAMultiBall = true;
        this.gameObject.SetActive(false);
        mainBall = GameObject.FindGameObjectWithTag("MainBall").GetComponent<ClassicBall>();
    }

    //Table manager can check this to run the game timer
    public bool ProgressGameTimer()
    {
        if (currentState == ballState.inPlay)
        {
            return true;
        }
        return false;
    }


    // Update is called once per frame
    void Update()
    {
        switch (currentState)
        {
            case (ballState.pregame):
                //do nothing
                break;
            case (ballState.resetting):
                stateTimer -= Time.deltaTime;
                if (stateTimer < 0f)
                {
                    LaunchBall();
                }
                break;
            // A ball in the goal waits 2 seconds here, then ResetBall adds 1 more second before
            // the serve.
            case (ballState.inGoal):
                stateTimer -= Time.deltaTime;
                if (stateTimer < 0f)
                {
                    ResetBall();
                }
                break;
            case (ballState.inPlay):
                timeInPlay += Time.deltaTime;
                noTouchTime += Time.deltaTime;

                // With maxNoTouchTime 6, warnings fire as noTouchTime passes 3, 4 and 5, emitting
                // from BTO3, BTO2 and BTO1; each pass lowers the threshold by 1, so only one fires
                // per step, and past 6 the ball resets. The equality tests hold because the value
                // only moves between whole numbers counting down from 3.
                if (noTouchTime > maxNoTouchTime - nextNoTouchThreshold) {
                    if(nextNoTouchThreshold == 3f) {
                        psEmitParams.position = this.gameObject.transform.position;
                        btoParticles3.Emit(psEmitParams, 1);
                    } else
                    if(nextNoTouchThreshold == 2f) {
                        psEmitParams.position = this.gameObject.transform.position;
                        btoParticles2.Emit(psEmitParams, 1);
                    } else
                    if (nextNoTouchThreshold == 1f) {
                        psEmitParams.position = this.gameObject.transform.position;
                        btoParticles1.Emit(psEmitParams, 1);
                    }
                    nextNoTouchThreshold--;
                }
                
                if (noTouchTime > maxNoTouchTime) {
                    ResetBall();
                }

                // Every collision and ResetBall restart the trail; it stops here once the ball
                // slows below ballTrailMinSpeed.
                if(ballTrail.isEmitting) {
                    if(rb.velocity.magnitude < ballTrailMinSpeed) {
                        ballTrail.Stop();
                    }
                }
                break;
        }

    }

    //collisions that change game state (e.g. scoring) work on trigger events in state 1: inplay
    private void OnTriggerEnter(Collider other)
    {
        // Only an in-play ball scores, so a ball already pausing or resetting in a goal is
        // ignored. A goal tagged GoalRed counts for blue, and one tagged GoalBlue counts for red.
        if (currentState == ballState.inPlay)
        {
            if (other.gameObject.CompareTag("GoalRed"))
            {
                tableManager.BlueScored(1);
                BallInGoal();
                ballAudioSource.volume = 1f;
                ballAudioSource.PlayOneShot(goalSound);
            }
            if (other.gameObject.CompareTag("GoalBlue"))
            {
                tableManager.RedScored(1);
                BallInGoal();
                ballAudioSource.volume = 1f;
                ballAudioSource.PlayOneShot(goalSound);
            }
        }
    }
    //collisions that don't change game state are handled in any state
    private void OnCollisionEnter(Collision collision)
    {
        // Only player hits reset the no-touch clock and count as touches; any collision, walls
        // included, re-arms the warnings, restarts the trail and plays the hit sound.
        if (collision.collider.CompareTag("RedPlayer"))
        {
            redTouchCount++;
            redTouchedLast = true;
            noTouchTime = 0f;
            BallHitPlayer(collision.relativeVelocity.magnitude);
        }
        if (collision.collider.CompareTag("BluePlayer"))
        {
            blueTouchCount++;
            redTouchedLast = false;
            noTouchTime = 0f;
            BallHitPlayer(collision.relativeVelocity.magnitude);
        }

        nextNoTouchThreshold = 3f;
        ballTrail.Play();

        // Hit volume follows impact speed: a speed of 2.5 gives 0.5, while any speed over 5 uses
        // 10.
        if(collision.relativeVelocity.magnitude > 5f) {
            ballAudioSource.volume = 10f;
        } else {
            ballAudioSource.volume = collision.relativeVelocity.magnitude / 5f;
        }
        ballAudioSource.Play();

    }

    private void BallHitPlayer(float collisionMagnitude)
    {
        //only after more than one player touch since the last reset.
        if (!multiBallActive & hasChildMultiballs & enableMultiBall & (redTouchCount + blueTouchCount > 1))
        {
            multiBallEnergy += collisionMagnitude * collisionMagnitude;
            Debug.Log("Ball energy:  " + multiBallEnergy);
            if (multiBallEnergy > multiBallActivateThresh)
            {
                multiBallActive = true;
                ballAudioSource.PlayOneShot(multiBallStart);
                Vector3 launchDirection = new Vector3(0.2f, 0.2f, 0.2f);

                if (multiBall1 != null) { LaunchMultiBall(multiBall1, launchDirection); }
                // The second child goes the mirrored way: rotating (0.2, 0.2, 0.2) by 180 degrees
                // about y gives (-0.2, 0.2, -0.2).
                if (multiBall2 != null) { LaunchMultiBall(multiBall2, Quaternion.Euler(0f, 180f, 0f) * launchDirection); }
            }
        }



    }

    private void LaunchMultiBall(GameObject multiBall, Vector3 launchDir)
    {
        // Activating first runs the child's Awake, which sets pregame; LaunchMultiBallFrom then
        // puts the child in play.
        multiBall.SetActive(true);
        multiBall.GetComponent<ClassicBall>().LaunchMultiBallFrom(this.gameObject.transform.position, launchDir);
    }

    /// <summary>
    /// Energy must build up again from zero before another multiball.
    /// </summary>
    public void NoLongerMultiBall()
    {
        multiBallActive = false;
        multiBallEnergy = 0f;
    }

    public void CheckMultiBalls()
    {
        int ballsInPlay = CountMultiBalls();
        Debug.Log("counted active balls: " + ballsInPlay);
        // One active ball or fewer ends multiball on this ball.
        if(ballsInPlay <= 1) {
            NoLongerMultiBall();
        }
    }

    //used to determine if we should go back to a single ball
    public int CountMultiBalls()
    {
        // Counts this ball if it is active, plus, recursively, every active ball under its
        // children.
        int ballCount = 0;
        if(this.gameObject.activeSelf) {
            ballCount++;
        }

        if (multiBall1 != null) {
            ballCount += mb1cb.CountMultiBalls();
        }
        if (multiBall2 != null) {
            ballCount += mb2cb.CountMultiBalls();
        }
        return ballCount;
    }

    public void ResetBall()
    {
        // Gravity is off while resetting, so the ball hovers at its serve point until LaunchBall
        // runs 1 second later.
        currentState = ballState.resetting;
        stateTimer = 1f;
        nextNoTouchThreshold = 3f;

        ResetBallStats();

        // Serve point: launchPosition jittered within a sphere of a tenth of its length, then x
        // and z each mirrored with even odds, which picks one of four corners. For launchPosition
        // (2, 1, 3), whose length is about 3.74, the jitter reaches up to 0.37.
        Vector3 newPos = launchPosition + Random.insideUnitSphere * launchPosition.magnitude / 10;
        if (Random.value > 0.5f)
        {
            newPos.x = -newPos.x;
        }

        if (Random.value > 0.5f)
        {
            newPos.z = -newPos.z;
        }

        rb.MovePosition(newPos);
        rb.velocity = Vector3.zero;
        rb.useGravity = false;

        ballTrail.Play();

    }

    /// <summary>
    /// Clears multiBallEnergy but leaves multiBallActive unchanged.
    /// </summary>
    public void ResetBallStats() {
        timeInPlay = 0f;
        redTouchCount = 0;
        blueTouchCount = 0;
        redTouchStreak = 0;
        blueTouchStreak = 0;
        noTouchTime = 0f;
        multiBallEnergy = 0f;
    }

    public void LaunchBall()
    {
        currentState = ballState.inPlay;
        // Aims back through the middle: from (2, 1, 3) the push is (-4, -1, -6) before jitter.
        // VelocityChange sets the speed directly, whatever the mass.
        Vector3 dir = new Vector3(rb.position.x * -2, -rb.position.y, rb.position.z * -2) + Random.insideUnitSphere * launchPosition.magnitude / 10;
        rb.useGravity = true;
        rb.AddForce(dir, ForceMode.VelocityChange);
    }

    public void LaunchMultiBallFrom(Vector3 pos, Vector3 dir)
    {
        // The child starts just off the main ball along dir; the push uses the default force mode,
        // so its effect depends on mass and the physics step.
        rb.MovePosition(pos + dir);
        currentState = ballState.inPlay;
        rb.useGravity = true;
        rb.AddForce(dir * 5f);
    }

    //Whenever the ball enters a goal:
    //Stop the ball, play particle effects, inform the scoreboard
    public void BallInGoal()
    {
        psEmitParams.position = this.gameObject.transform.position;
        goalParticles.Emit(psEmitParams, 5);

        // A ball with no multiball role, or a main ball with no live child, pauses in the goal.
        if (!enableMultiBall)
        {
            currentState = ballState.inGoal;
            stateTimer = 2f;
        }
        else
        {
            // A child resets and then hides; while hidden its Update stops, so it waits in
            // resetting until the next launch puts it in play.
            if (thisIsAMultiBall)
            {
                ResetBall();                
                this.gameObject.SetActive(false);
                mainBall.CheckMultiBalls();
            }
            else
            {
                // The main ball stays in play and jumps to the live child's place and motion,
                // while that child is hidden and reset, so play carries on without a goal pause.
                if(multiBall1 && multiBall1.activeSelf) {
                    SwapWithThisBall(multiBall1);
                    mb1cb.ResetBall();
                } else if (multiBall2 && multiBall2.activeSelf) {
                    SwapWithThisBall(multiBall2);
                    mb2cb.ResetBall();
                } else {
                    currentState = ballState.inGoal;
                    stateTimer = 2f;
                }
            }


        }
    }

    private void SwapWithThisBall(GameObject thisBall)
    {
        //swap position and velocity
        this.gameObject.transform.position.Set(thisBall.transform.position.x, thisBall.transform.position.y, thisBall.transform.position.z);
        Rigidbody myRig = this.gameObject.GetComponent<Rigidbody>();
        Rigidbody otherRig = thisBall.GetComponent<Rigidbody>();

        // Copies position, velocity and angular velocity from the other ball's rigidbody.
        myRig.MovePosition(new Vector3(otherRig.position.x, otherRig.position.y, otherRig.position.z));
        myRig.velocity = new Vector3(otherRig.velocity.x, otherRig.velocity.y, otherRig.velocity.z);
        myRig.angularVelocity = new Vector3(otherRig.angularVelocity.x, otherRig.angularVelocity.y, otherRig.angularVelocity.z);
        myRig.worldCenterOfMass.Set(otherRig.worldCenterOfMass.x, otherRig.worldCenterOfMass.y, otherRig.worldCenterOfMass.z);

        //disable the other ball;
        thisBall.SetActive(false);
        // Recounting after hiding the child ends multiball when the main ball is the only one
        // left.
        CheckMultiBalls();

    }

    // Tells to table manager that the game is over.
    public void GameOver()
    {
        // Leaving inPlay makes ProgressGameTimer false, so the scoreboard calls this only once.
        currentState = ballState.postgame;
        tableManager.GameOver();
    }
}
