/*
 * Moves the object from the gamepad d-pad each frame, along its own local axes. Holding the left
 * shoulder switches the d-pad from flat movement to vertical movement plus 45-degree turns about
 * the y axis.
 */
using UnityEngine;
using UnityEngine.InputSystem;

/* Moves and turns the object with the gamepad d-pad */
public class DpadTransformer : MonoBehaviour
{
    public float moveSpeed;

    // Update is called once per frame
    void Update()
    {
        Gamepad pad = Gamepad.current;

        if (pad == null)
            return; // No gamepad connected.

        // Up and down move while held, scaled by frame time so moveSpeed is in units per second.
        // Left and right use wasPressedThisFrame, so each press turns exactly 45 degrees once.
        if (pad.leftShoulder.isPressed)
        {
            if (pad.dpad.up.isPressed)
            {
                gameObject.transform.Translate(Vector3.up * Time.deltaTime * moveSpeed);
            }
            if (pad.dpad.down.isPressed)
            {
                gameObject.transform.Translate(Vector3.down * Time.deltaTime * moveSpeed);
            }

            if (pad.dpad.left.wasPressedThisFrame)
            {
                gameObject.transform.Rotate(new Vector3(0, -45.0f, 0));
            }
            if (pad.dpad.right.wasPressedThisFrame)
            {
                gameObject.transform.Rotate(new Vector3(0, 45.0f, 0));
            }
        }
        else
        {
            // Translate defaults to local space, so forward follows the current facing after
            // turns.
            if (pad.dpad.up.isPressed)
            {
                gameObject.transform.Translate(Vector3.forward * Time.deltaTime * moveSpeed);
            }
            if (pad.dpad.down.isPressed)
            {
                gameObject.transform.Translate(Vector3.back * Time.deltaTime * moveSpeed);
            }
            if (pad.dpad.left.isPressed)
            {
                gameObject.transform.Translate(Vector3.left * Time.deltaTime * moveSpeed);
            }
            if (pad.dpad.right.isPressed)
            {
                gameObject.transform.Translate(Vector3.right * Time.deltaTime * moveSpeed);
            }
        }
    }
}
