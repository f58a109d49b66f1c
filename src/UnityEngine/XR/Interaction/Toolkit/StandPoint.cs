using UnityEngine;
using UnityEngine.XR.Interaction.Toolkit;

namespace UnityEngine.XR.Interaction.Toolkit
{
    public class StandPoint : MonoBehaviour
    {
        public LocomotionSystem system;
        public PauseController pauseController;
        Transform startingPosition;

        public void Start()
        {
            // This holds the Transform, so its position is read when the return happens, not at
            // Start.
            startingPosition = this.gameObject.GetComponent<Transform>();
        }

        // bug fix to prevent endless turning when picking up the table
        // returns the XR Rig back to the starting position
        public void ReturnToStandPoint(bool isPaused)
        {
            var xrRig = system.xrRig;
            // The rig is levelled and turned to face world forward before it is moved.
            xrRig.MatchRigUpCameraForward(Vector3.up, Vector3.forward);
            // The camera's height in the rig is added so the rig's floor, not the camera, lands on
            // the stand point.
            var heightAdjustment = xrRig.rig.transform.up * xrRig.cameraInRigSpaceHeight;
            var newPos = startingPosition.position + heightAdjustment;
            xrRig.MoveCameraToWorldLocation(newPos);
            // Pausing happens only after the rig has been moved.
            if (isPaused)
            {
                pauseController.PauseGame();
            }
        }

    }
}
