/*
 * Moves a team's four rods at random. Each of four channels keeps its own countdown: rotation and
 * slide for rods 1 and 3, and rotation and slide for rods 2 and 4. When a channel's countdown runs
 * out, it picks a random target and speed scale for its pair of rods and a new random wait.
 * ProcessInput must be called once per frame with the elapsed time, and nothing here reads the
 * ball.
 */
using UnityEngine;

public class CairoAI : ControlInputter
{
    //Variables
    protected float nextDecisionLeftXTimer = 0;
    protected float nextDecisionRightXTimer = 0;
    protected float nextDecisionLeftYTimer = 0;
    protected float nextDecisionRightYTimer = 0;

    //Constants?
    protected float rodMaxZtrans;

    /// <summary>
    /// Bounds in seconds for the wait between two decisions on one channel.
    /// </summary>
    protected float nextDecisionMin = 0.2f;
    protected float nextDecisionMax = 1f;

    protected float maxRandomSpeed = 0.7f;
    protected float minRandomSpeed = 0.2f;

    public CairoAI(bool isRed) : base (isRed, false)
    {
        // Read once here from the third rod's maxMove, so every slide target stays within plus or
        // minus that value; later changes to maxMove are not picked up.
        rodMaxZtrans = rod3mover.maxMove;
    }
    public override void ProcessInput(float deltaTime)
    {
        UpdateLeftX(deltaTime);
        UpdateLeftY(deltaTime);
        UpdateRightX(deltaTime);
        UpdateRightY(deltaTime);
    }

    protected virtual void UpdateLeftX(float deltaTime) {
        nextDecisionLeftXTimer -= deltaTime;
        // Example: with the timer at 0.05 and deltaTime 0.1 it drops to -0.05, so a decision is
        // made and the timer is set to a value between 0.2 and 1.
        if(nextDecisionLeftXTimer < 0) {
            // Both rods of the pair get the same target and speed, so they turn together; the
            // target is in the rod mover's -1 to 1 rotation units.
            float rot_target = Random.Range(-1f, 1f);
            float speed_scale = Random.Range(minRandomSpeed, maxRandomSpeed);
            nextDecisionLeftXTimer = Random.Range(nextDecisionMin, nextDecisionMax);

            rod1mover.SetRodTargetRot(rot_target);
            rod3mover.SetRodTargetRot(rot_target);

            rod1mover.SetRotateSpeedScale(speed_scale);
            rod3mover.SetRotateSpeedScale(speed_scale);
        }
    }

    protected virtual void UpdateRightX(float deltaTime) {
        nextDecisionRightXTimer -= deltaTime;
        if(nextDecisionRightXTimer < 0) {
            float rot_target = Random.Range(-1f, 1f);
            float speed_scale = Random.Range(minRandomSpeed, maxRandomSpeed);
            nextDecisionRightXTimer = Random.Range(nextDecisionMin, nextDecisionMax);

            rod2mover.SetRodTargetRot(rot_target);
            rod4mover.SetRodTargetRot(rot_target);

            rod2mover.SetRotateSpeedScale(speed_scale);
            rod4mover.SetRotateSpeedScale(speed_scale);
        }
    }

    protected virtual void UpdateLeftY(float deltaTime) {
        nextDecisionLeftYTimer -= deltaTime;
        if(nextDecisionLeftYTimer < 0) {
            float ztrans_target = Random.Range(-rodMaxZtrans, rodMaxZtrans);
            float speed_scale = Random.Range(minRandomSpeed, maxRandomSpeed);
            nextDecisionLeftYTimer = Random.Range(nextDecisionMin, nextDecisionMax);

            rod1mover.SetRodTargetTrans(ztrans_target);
            rod3mover.SetRodTargetTrans(ztrans_target);

            rod1mover.SetMoveSpeedScale(speed_scale);
            rod3mover.SetMoveSpeedScale(speed_scale);
        }
    }

    protected virtual void UpdateRightY(float deltaTime) {
        nextDecisionRightYTimer -= deltaTime;
        if (nextDecisionRightYTimer < 0) {
            float ztrans_target = Random.Range(-rodMaxZtrans, rodMaxZtrans);
            float speed_scale = Random.Range(minRandomSpeed, maxRandomSpeed);
            nextDecisionRightYTimer = Random.Range(nextDecisionMin, nextDecisionMax);

            rod2mover.SetRodTargetTrans(ztrans_target);
            rod4mover.SetRodTargetTrans(ztrans_target);

            rod2mover.SetMoveSpeedScale(speed_scale);
            rod4mover.SetMoveSpeedScale(speed_scale);
        }
    }
}
