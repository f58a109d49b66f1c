/*
 * Drives a rod's Rigidbody from one gamepad stick in physics steps. Stick y slides the rod along
 * world z within plus or minus maxMove, and stick x sets a roll about the z axis whose change per
 * step is rate-limited.
 */
using UnityEngine;
using UnityEngine.InputSystem;

// protoype script to move a rod based on left joystick

public class Proto_RodMover : MonoBehaviour
{

    public float moveSpeed;
    public float rotateSpeed;
    public float maxMove;
    public float maxRotate;
    public bool uesLeftStick;
    public float stickDeadZone;

    protected Rigidbody rb;

    protected float stickY;
    protected float stickX;
    protected Vector2 controlStick;

    protected float lastRot;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
        Gamepad pad = Gamepad.current;

        if (pad == null)
            return;

        if (uesLeftStick)
        {
            controlStick = pad.leftStick.ReadValue();
        }
        else
        {
            controlStick = pad.rightStick.ReadValue();
        }

        stickX = controlStick[0];
        stickY = controlStick[1];

        // Inputs smaller than stickDeadZone in magnitude count as zero, so stick drift does not
        // creep the rod.
        if (System.Math.Abs(stickX) < stickDeadZone)
        {
            stickX = 0.0f;
        }

        if (System.Math.Abs(stickY) < stickDeadZone)
        {
            stickY = 0.0f;
        }

        Vector3 pos = rb.position + new Vector3(0.0f, 0.0f, stickY * moveSpeed * Time.deltaTime);
        if (pos[2] > maxMove)
        {
            pos[2] = maxMove;
        }
        if (pos[2] < -maxMove)
        {
            pos[2] = -maxMove;
        }
        rb.MovePosition(pos);

        // lastRot follows stickX by at most rotateSpeed per second. With rotateSpeed 5 and a 0.02
        // s step, each step allows 0.1, so a jump from 0 to full stick reaches 1 after ten steps.
        // The angle is that value times maxRotate.
        float diff = lastRot - stickX;
        float maxTurn = Time.deltaTime * rotateSpeed;
        if (diff < 0)
        {
            if (diff < -maxTurn)
            {
                stickX = lastRot + maxTurn;
            }
        }
        else
        {
            if (diff > maxTurn)
            {
                stickX = lastRot - maxTurn;
            }
        }

        lastRot = stickX;
        Quaternion q = Quaternion.AngleAxis(stickX * maxRotate, Vector3.forward);

        rb.MoveRotation(q);

    }
}
