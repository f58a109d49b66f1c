/*
 * Turns grabbed VR handles into rod targets for the blue team's four rods. The constructor finds
 * each handle's transform and interaction component by scene object name, and records the z
 * position of the handles' root. Each ProcessInput call then reads every selected handle. It maps
 * the handle's z rotation to a clamped value in [-1, 1] and its z offset from that root to a
 * translation, and passes both to the matching inherited rod mover.
 */
using UnityEngine;

public class VrHandlesInputter : ControlInputter
{
    protected Transform handle1_tf;
    protected Transform handle2_tf;
    protected Transform handle3_tf;
    protected Transform handle4_tf;
    protected RodHandleInteractable rhi1;
    protected RodHandleInteractable rhi2;
    protected RodHandleInteractable rhi3;
    protected RodHandleInteractable rhi4;

    /// <summary>
    /// Shared z reference for all four handles, so each translation is measured from the same
    /// point.
    /// </summary>
    private float handleOriginZ;
    /// <summary>
    /// Clamp limit on the scaled rotation and also its divisor, so the clamped range maps onto [-1,
    /// 1].
    /// </summary>
    private float maxHandleRotation = 25f;

    public VrHandlesInputter (bool isRed) : base (isRed, false) {
        // Handles are looked up only for the blue team.
        if (!isRed) {
            // GameObject.Find returns null for a missing name, so a scene without these objects
            // makes the constructor throw here.
            handleOriginZ = GameObject.Find ("VR_HandlesBlue").GetComponent<Transform> ().position.z;
            Debug.Log ("handleOriginZ " + handleOriginZ);
            handle1_tf = GameObject.Find ("VrHandleBlueGoalie").GetComponent<Transform> ();
            handle2_tf = GameObject.Find ("VrHandleBlueDefence").GetComponent<Transform> ();
            handle3_tf = GameObject.Find ("VrHandleBlueMidfield").GetComponent<Transform> ();
            handle4_tf = GameObject.Find ("VrHandleBlueForwards").GetComponent<Transform> ();

            rhi1 = GameObject.Find ("VrHandleBlueGoalie").GetComponent<RodHandleInteractable> ();
            rhi2 = GameObject.Find ("VrHandleBlueDefence").GetComponent<RodHandleInteractable> ();
            rhi3 = GameObject.Find ("VrHandleBlueMidfield").GetComponent<RodHandleInteractable> ();
            rhi4 = GameObject.Find ("VrHandleBlueForwards").GetComponent<RodHandleInteractable> ();
        }
    }

    public override void ProcessInput (float deltaTime) {
        // Only blue has handles, so a red team played with them keeps its rods still.
        if (isRedTeam) return;

        // An unselected handle leaves its rod's last target untouched. Each rod is handled
        // independently, so the order 3, 1, 2, 4 has no effect.
        if (rhi3.isSelected) {

            // This reads the handle's quaternion z component, not an Euler angle, scaled by 180.
            // For example, 0.1 gives 18, which becomes 0.72 after clamping and division, while 0.2
            // gives 36, which is clamped to 25 and then becomes 1.
            float rot3 = handle3_tf.rotation.z * 180f;
            if (rot3 > maxHandleRotation) rot3 = maxHandleRotation;
            if (rot3 < -maxHandleRotation) rot3 = -maxHandleRotation;
            rot3 /= maxHandleRotation;
            // World z offset of the handle from the root: a handle at 0.3 with the root at 0.1
            // gives a target translation of 0.2.
            float trans3 = handle3_tf.position.z - handleOriginZ;
            rod3mover.SetRodTargetTrans (trans3);
            rod3mover.SetRodTargetRot (rot3);
        }

        if (rhi1.isSelected) {

            float rot1 = handle1_tf.rotation.z * 180f;
            if (rot1 > maxHandleRotation) rot1 = maxHandleRotation;
            if (rot1 < -maxHandleRotation) rot1 = -maxHandleRotation;
            rot1 /= maxHandleRotation;
            float trans1 = handle1_tf.position.z - handleOriginZ;
            rod1mover.SetRodTargetTrans (trans1);
            rod1mover.SetRodTargetRot (rot1);
        }

        if (rhi2.isSelected) {

            float rot2 = handle2_tf.rotation.z * 180f;
            if (rot2 > maxHandleRotation) rot2 = maxHandleRotation;
            if (rot2 < -maxHandleRotation) rot2 = -maxHandleRotation;
            rot2 /= maxHandleRotation;
            float trans2 = handle2_tf.position.z - handleOriginZ;
            rod2mover.SetRodTargetTrans (trans2);
            rod2mover.SetRodTargetRot (rot2);
        }

        if (rhi4.isSelected) {

            float rot4 = handle4_tf.rotation.z * 180f;
            if (rot4 > maxHandleRotation) rot4 = maxHandleRotation;
            if (rot4 < -maxHandleRotation) rot4 = -maxHandleRotation;
            rot4 /= maxHandleRotation;
            float trans4 = handle4_tf.position.z - handleOriginZ;
            rod4mover.SetRodTargetTrans (trans4);
            rod4mover.SetRodTargetRot (rot4);
        }

    }

}
