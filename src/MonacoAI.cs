using UnityEngine;

/// <summary>
/// Simplest opponent: each of the four stick axes gets its own countdown, and when one runs out a
/// new random value in [-1, 1] is drawn and the next countdown in [nextDecisionMin,
/// nextDecisionMax] seconds.
/// </summary>
public class MonacoAI : ControlInputter
{
    /// <summary>
    /// Timers start at zero, so every axis makes a decision on the first ProcessInput call.
    /// </summary>
    protected float nextDecisionLeftXTimer;
    protected float nextDecisionRightXTimer;
    protected float nextDecisionLeftYTimer;
    protected float nextDecisionRightYTimer;

    protected float nextDecisionMin = 0.2f;
    protected float nextDecisionMax = 1f;

    /// <summary>
    /// Left stick drives rods 1 and 3, right stick drives rods 2 and 4; both axes of a stick are
    /// re-sent whenever either one changes.
    /// </summary>
    protected Vector2 leftSickAI;
    protected Vector2 rightSickAI;

    public MonacoAI(bool isRed) : base(isRed, true)
    {
        leftSickAI = Vector2.zero;
        rightSickAI = Vector2.zero;
    }

    public override void ProcessInput(float deltaTime)
    {
        UpdateLeftX(deltaTime);
        UpdateLeftY(deltaTime);
        UpdateRightX(deltaTime);
        UpdateRightY(deltaTime);
    }

    protected virtual void UpdateLeftX(float deltaTime)
    {

        nextDecisionLeftXTimer -= deltaTime;
        if(nextDecisionLeftXTimer < 0)
        {
            // Only x changes here; y keeps its last decision so the rods get the full pair.
            leftSickAI.x = Random.Range(-1f, 1f);
            nextDecisionLeftXTimer = Random.Range(nextDecisionMin, nextDecisionMax);
    		rod1mover.SetSticks(leftSickAI.x, leftSickAI.y);
            rod3mover.SetSticks(leftSickAI.x, leftSickAI.y);
        }
    }

    protected virtual void UpdateLeftY(float deltaTime)
    {
        nextDecisionLeftYTimer -= deltaTime;
        if(nextDecisionLeftYTimer < 0)
        {
            leftSickAI.y = Random.Range(-1f, 1f);
            nextDecisionLeftYTimer = Random.Range(nextDecisionMin, nextDecisionMax);
            rod1mover.SetSticks(leftSickAI.x, leftSickAI.y);
            rod3mover.SetSticks(leftSickAI.x, leftSickAI.y);
        }
    }

    protected virtual void UpdateRightX(float deltaTime)
    {

        nextDecisionRightXTimer -= deltaTime;
        if(nextDecisionRightXTimer < 0)
        {
            rightSickAI.x = Random.Range(-1f, 1f);
            nextDecisionRightXTimer = Random.Range(nextDecisionMin, nextDecisionMax);
    		rod2mover.SetSticks(rightSickAI.x, rightSickAI.y);
            rod4mover.SetSticks(rightSickAI.x, rightSickAI.y);
        }
    }

    protected virtual void UpdateRightY(float deltaTime)
    {
        nextDecisionRightYTimer -= deltaTime;
        if(nextDecisionRightYTimer < 0)
        {
            rightSickAI.y = Random.Range(-1f, 1f);
            nextDecisionRightYTimer = Random.Range(nextDecisionMin, nextDecisionMax);
            rod2mover.SetSticks(rightSickAI.x, rightSickAI.y);
            rod4mover.SetSticks(rightSickAI.x, rightSickAI.y);
        }
    }
}
