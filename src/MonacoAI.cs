/*
 * Random stick controller: each of the four stick axes has its own countdown timer, and when one
 * runs out a new value in [-1, 1] is drawn for that axis and the timer is reset to a random delay
 * between nextDecisionMin and nextDecisionMax seconds. The left stick drives rods 1 and 3, the
 * right stick rods 2 and 4. Every change resends both axes of that stick, so the other axis keeps
 * its last value. Subclasses override single axis methods to replace the random choice.
 */
using UnityEngine;

public class MonacoAI : ControlInputter
{
    /// <summary>
    /// Timers start at 0, so the first ProcessInput with a positive deltaTime makes every axis
    /// decide at once.
    /// </summary>
    protected float nextDecisionLeftXTimer;
    protected float nextDecisionRightXTimer;
    protected float nextDecisionLeftYTimer;
    protected float nextDecisionRightYTimer;

    /// <summary>
    /// Bounds in seconds for the next decision delay; subclasses may lower nextDecisionMax.
    /// </summary>
    protected float nextDecisionMin = 0.2f;
    protected float nextDecisionMax = 1f;

    protected Vector2 leftStickAI;
    protected Vector2 rightStickAI;

    public MonacoAI(bool isRed) : base(isRed, true)
    {
        leftStickAI = Vector2.zero;
        rightStickAI = Vector2.zero;
    }

    /// <summary>
    /// The order is fixed, but each call only counts down its own timer and fires independently of
    /// the others.
    /// </summary>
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
            leftStickAI.x = Random.Range(-1f, 1f);
            // A delay of 0.5 s, for example, fires again after about 30 calls at 60 calls per
            // second.
            nextDecisionLeftXTimer = Random.Range(nextDecisionMin, nextDecisionMax);
    		rod1mover.SetSticks(leftStickAI.x, leftStickAI.y);
            rod3mover.SetSticks(leftStickAI.x, leftStickAI.y);
        }
    }

    protected virtual void UpdateLeftY(float deltaTime)
    {
        nextDecisionLeftYTimer -= deltaTime;
        if(nextDecisionLeftYTimer < 0)
        {
            leftStickAI.y = Random.Range(-1f, 1f);
            nextDecisionLeftYTimer = Random.Range(nextDecisionMin, nextDecisionMax);
            rod1mover.SetSticks(leftStickAI.x, leftStickAI.y);
            rod3mover.SetSticks(leftStickAI.x, leftStickAI.y);
        }
    }

    protected virtual void UpdateRightX(float deltaTime)
    {

        nextDecisionRightXTimer -= deltaTime;
        if(nextDecisionRightXTimer < 0)
        {
            rightStickAI.x = Random.Range(-1f, 1f);
            nextDecisionRightXTimer = Random.Range(nextDecisionMin, nextDecisionMax);
    		rod2mover.SetSticks(rightStickAI.x, rightStickAI.y);
            rod4mover.SetSticks(rightStickAI.x, rightStickAI.y);
        }
    }

    protected virtual void UpdateRightY(float deltaTime)
    {
        nextDecisionRightYTimer -= deltaTime;
        if(nextDecisionRightYTimer < 0)
        {
            rightStickAI.y = Random.Range(-1f, 1f);
            nextDecisionRightYTimer = Random.Range(nextDecisionMin, nextDecisionMax);
            rod2mover.SetSticks(rightStickAI.x, rightStickAI.y);
            rod4mover.SetSticks(rightStickAI.x, rightStickAI.y);
        }
    }
}
