/*
 * Stick-based controller that keeps MonacoAI's random y axes but biases the x axes by ball
 * position. It stores its own mirrored rod x positions and strike zone. When the ball lies in the
 * strike zone past either rod on a stick, it pushes that stick's x toward +1 and decides again
 * sooner; otherwise it draws a mostly negative x and waits longer. Red mirrors the ball x going in
 * and the stick x going out.
 */
using System;
using UnityEngine;

public class SanMarinoAI : MonacoAI
{
    /// <summary>
    /// Rod x in the team frame; private, so separate from ThebesAI's fields of the same name.
    /// </summary>
    private float rod1x;
    private float rod2x;
    private float rod3x;
    private float rod4x;

    /// <summary>
    /// Strike zone offsets past a rod's x: the ball x must lie strictly between rodx + 0.5 and rodx
    /// + 2.
    /// </summary>
    private float strikeZoneMax = 2f;
    private float strikeZoneMin = 0.5f;

    /// <summary>
    /// Multipliers on nextDecisionMax: a 0.5 s cap while striking and 0.8 s otherwise, with
    /// nextDecisionMin (0.2 s) as the floor.
    /// </summary>
    private float decisionExtender = 0.8f;
    private float decisionShortener = 0.5f;
    
    private Transform ballTransform;

    public SanMarinoAI(bool isRed) : base(isRed)
    {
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
            float ballPos = ballTransform.position.x;
            if(isRedTeam)
            {
                ballPos = -ballPos;
            }
            // Either rod on the left stick counts, and the one resulting x is sent to both rods.
            if(ballPos > rod3x + strikeZoneMin && ballPos < rod3x + strikeZoneMax ||
               ballPos > rod1x + strikeZoneMin && ballPos < rod1x + strikeZoneMax)
            {
                // UnityEngine.Random is named in full because the System import also brings a
                // Random type. A strike x lies in [0.7, 1].
                leftStickAI.x = UnityEngine.Random.Range(0.7f, 1f);
                nextDecisionLeftXTimer = UnityEngine.Random.Range(nextDecisionMin, nextDecisionMax * decisionShortener);
            }
            else
            {
                // Idle x in [-0.7, 0.3] leans negative: 70% of the range is below zero.
                leftStickAI.x = UnityEngine.Random.Range(-0.7f, 0.3f);
                nextDecisionLeftXTimer = UnityEngine.Random.Range(nextDecisionMin, nextDecisionMax * decisionExtender);
            }
            if(isRedTeam)
            {
                // Only x is mirrored; y keeps the value drawn in UpdateLeftY.
                leftStickAI.x = -leftStickAI.x;
            }

            rod1mover.SetSticks(leftStickAI.x, leftStickAI.y);
            rod3mover.SetSticks(leftStickAI.x, leftStickAI.y);
        }
    }

    /// <summary>
    /// Right-stick twin of UpdateLeftX, for rods 2 and 4.
    /// </summary>
    protected override void UpdateRightX(float deltaTime)
    {
        nextDecisionRightXTimer -= deltaTime;
        if(nextDecisionRightXTimer < 0)
        {
            float ballPos = ballTransform.position.x;
            if(isRedTeam)
            {
                ballPos = -ballPos;
            }
            if(ballPos > rod2x + strikeZoneMin && ballPos < rod2x + strikeZoneMax ||
               ballPos > rod4x + strikeZoneMin && ballPos < rod4x + strikeZoneMax)
            {
                rightStickAI.x = UnityEngine.Random.Range(0.7f, 1f);
                nextDecisionRightXTimer = UnityEngine.Random.Range(nextDecisionMin, nextDecisionMax * decisionShortener);
            }
            else
            {
                rightStickAI.x = UnityEngine.Random.Range(-0.7f, 0.3f);
                nextDecisionRightXTimer = UnityEngine.Random.Range(nextDecisionMin, nextDecisionMax * decisionExtender);
            }
            if(isRedTeam)
            {
                rightStickAI.x = -rightStickAI.x;
            }

            rod2mover.SetSticks(rightStickAI.x, rightStickAI.y);
            rod4mover.SetSticks(rightStickAI.x, rightStickAI.y);
        }
    }
}
