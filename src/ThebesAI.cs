/*
 * Ball-aware controller that turns decisions into rod targets instead of stick values. The x
 * decisions set a target rotation and rotation speed: strong rotations while the ball sits in the
 * strike zone just past a rod on the positive-x side, small random ones otherwise. The y decisions
 * set a random slide target and speed. Each side commands just the rod of its pair nearest the
 * ball, with the left side weighted toward rod 1, and red mirrors ball x and rotation into the
 * team frame.
 */
using UnityEngine;

public class ThebesAI : CairoAI
{
    /// <summary>
    /// Rod x in the team frame, negated for red; NeapolisAI reuses these.
    /// </summary>
    protected float rod1x;
    protected float rod2x;
    protected float rod3x;
    protected float rod4x;

    /// <summary>
    /// Strike zone: the ball x must lie strictly between rodx + 0.7 and rodx + 1.5.
    /// </summary>
    protected float strikeZoneMax = 1.5f;
    protected float strikeZoneMin = 0.7f;

    /// <summary>
    /// Target rotation and speed-scale ranges for strike and idle decisions.
    /// </summary>
    protected float minStrikeRot = 0.7f;
    protected float maxStrikeRot = 1f;

    protected float minStrikeSpeed = 0.7f;
    protected float maxStrikeSpeed = 1f;

    protected float minIdleRot = -0.7f;
    protected float maxIdleRot = 0.7f;
    
    protected float minIdleRotSpeed = 0.1f;
    protected float maxIdleRotSpeed = 0.3f;
    
    /// <summary>
    /// Multiplied with nextDecisionMax (0.8 here): strike delays fall in [0.2, 0.4] s, idle ones in
    /// [0.2, 0.64] s.
    /// </summary>
    protected float decisionScalerIdle = 0.8f;
    protected float decisionScalerStrike = 0.5f;

    protected Transform ballTransform;
    /// <summary>
    /// Scratch values overwritten on every x decision; each method reads only what it just wrote.
    /// </summary>
    private float randomRot;
    private float randomSpeed;

    public ThebesAI(bool isRed) : base(isRed)
    {
        // Caps the y decision delay at 0.8 s instead of MonacoAI's 1 s; also scales the x caps.
        nextDecisionMax = 0.8f;

    	rod1x = rod1.transform.position.x;
	    rod2x = rod2.transform.position.x;
	    rod3x = rod3.transform.position.x;
	    rod4x = rod4.transform.position.x;

        ballTransform = GameObject.FindWithTag("MainBall").GetComponent<Transform>();

        if(isRed)
        {
            rod1x = -rod1x;
            rod2x = -rod2x;
            rod3x = -rod3x;
            rod4x = -rod4x;
        }
    }

    protected override void UpdateLeftX(float deltaTime)
    {

        nextDecisionLeftXTimer -= deltaTime;
        if(nextDecisionLeftXTimer < 0)
        {
            float ballPosX = ballTransform.position.x;
            if(isRedTeam)
            {
                ballPosX = -ballPosX;
            }

            if(ballPosX > rod3x + strikeZoneMin && ballPosX < rod3x + strikeZoneMax ||
               ballPosX > rod1x + strikeZoneMin && ballPosX < rod1x + strikeZoneMax)
           {
                randomRot = Random.Range(minStrikeRot, maxStrikeRot);
                nextDecisionLeftXTimer = Random.Range(nextDecisionMin, nextDecisionMax * decisionScalerStrike);
                randomSpeed = Random.Range(minStrikeSpeed, maxStrikeSpeed);
           }
           else
           {
                randomRot = Random.Range(minIdleRot, maxIdleRot);
                randomSpeed = Random.Range(minIdleRotSpeed, maxIdleRotSpeed);
                nextDecisionLeftXTimer = Random.Range(nextDecisionMin, nextDecisionMax * decisionScalerIdle);
           }

           if(isRedTeam)
           {
                randomRot = -randomRot;
           }

            // Example: a ball 3 from rod 1 and 2.5 from rod 3 gives 3 / 1.5 = 2 < 2.5, so rod 1
            // rotates. The rod not chosen keeps its last target.
            if(Mathf.Abs(ballPosX - rod1x) / 1.5f < Mathf.Abs(ballPosX - rod3x))
            {
                rod1mover.SetRodTargetRot(randomRot);
                rod1mover.SetRotateSpeedScale(randomSpeed);
            }
            else
            {
                rod3mover.SetRodTargetRot(randomRot);
                rod3mover.SetRotateSpeedScale(randomSpeed);
            }
        }
    }

    protected override void UpdateRightX(float deltaTime)
    {
        nextDecisionRightXTimer -= deltaTime;
        if(nextDecisionRightXTimer < 0)
        {
            float ballPosX = ballTransform.position.x;
            if(isRedTeam)
            {
                ballPosX = -ballPosX;
            }

            if(ballPosX > rod2x + strikeZoneMin && ballPosX < rod2x + strikeZoneMax ||
               ballPosX > rod4x + strikeZoneMin && ballPosX < rod4x + strikeZoneMax)
           {
                randomRot = Random.Range(minStrikeRot, maxStrikeRot);
                nextDecisionRightXTimer = Random.Range(nextDecisionMin, nextDecisionMax * decisionScalerStrike);
                randomSpeed = Random.Range(minStrikeSpeed, maxStrikeSpeed);

           }
           else
           {
                randomRot = Random.Range(minIdleRot, maxIdleRot);
                randomSpeed = Random.Range(minIdleRotSpeed, maxIdleRotSpeed);
                nextDecisionRightXTimer = Random.Range(nextDecisionMin, nextDecisionMax * decisionScalerIdle);
           }

           if(isRedTeam)
           {
                randomRot = -randomRot;
           }

            // Plain nearest-rod test; a tie goes to rod 4.
            if(Mathf.Abs(ballPosX - rod2x) < Mathf.Abs(ballPosX - rod4x))
            {
                rod2mover.SetRodTargetRot(randomRot);
                rod2mover.SetRotateSpeedScale(randomSpeed);
            }
            else
            {
                rod4mover.SetRodTargetRot(randomRot);
                rod4mover.SetRotateSpeedScale(randomSpeed);
            }
        }
    }

    protected override void UpdateLeftY(float deltaTime)
    {
        nextDecisionLeftYTimer -= deltaTime;
        if(nextDecisionLeftYTimer < 0)
        {
            float bpx = ballTransform.position.x;
            if(isRedTeam)
            {
                bpx = -bpx;
            }

            // Random slide target within plus or minus rodMaxZtrans from the base class; the range
            // is symmetric, so red needs no mirroring here.
            float targetPos = Random.Range(-rodMaxZtrans, rodMaxZtrans);
            float targetSpeed = Random.Range(minRandomSpeed, maxRandomSpeed);

            // Uses the full delay range, [0.2, 0.8] s.
            nextDecisionLeftYTimer = Random.Range(nextDecisionMin, nextDecisionMax);

            if(Mathf.Abs(bpx - rod1x) / 1.5f < Mathf.Abs(bpx - rod3x))
            {
                rod1mover.SetRodTargetTrans(targetPos);
                rod1mover.SetMoveSpeedScale(targetSpeed);
            }
            else
            {
                rod3mover.SetRodTargetTrans(targetPos);
                rod3mover.SetMoveSpeedScale(targetSpeed);
            }
        }
    }
    protected override void UpdateRightY(float deltaTime)
    {
        nextDecisionRightYTimer -= deltaTime;
        if(nextDecisionRightYTimer < 0)
        {
            float bpx = ballTransform.position.x;
            if(isRedTeam)
            {
                bpx = -bpx;
            }

            float targetPos = Random.Range(-rodMaxZtrans, rodMaxZtrans);
            float targetSpeed = Random.Range(minRandomSpeed, maxRandomSpeed);

            nextDecisionRightYTimer = Random.Range(nextDecisionMin, nextDecisionMax);

            // Unlike the left side, the right side has no 1.5 weighting between its two rods.
            if(Mathf.Abs(bpx - rod2x) < Mathf.Abs(bpx - rod4x))
            {
                rod2mover.SetRodTargetTrans(targetPos);
                rod2mover.SetMoveSpeedScale(targetSpeed);
            }
            else
            {
                rod4mover.SetRodTargetTrans(targetPos);
                rod4mover.SetMoveSpeedScale(targetSpeed);
            }
        }
    }
}
