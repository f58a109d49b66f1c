/*
 * A grabbable XR handle that, while held, turns about and slides along one local axis following
 * the controller, and while released mirrors the rotation of a linked rod. OnSelectEnter records
 * the controller pose and creates a temporary sync transform, ProcessInteractable uses that
 * transform on each fixed update, and OnSelectExit destroys it. A copy of the starting pose made
 * in Start is the fixed reference for measuring the turn angle, and the slide endpoints are fixed
 * in world space at the same time.
 */
using System;
using UnityEngine;
using UnityEngine.XR.Interaction.Toolkit;
using static UnityEngine.XR.Interaction.Toolkit.XRInteractionUpdateOrder;

public class RodHandleInteractable : XRBaseInteractable
{
    public Rigidbody RotatingRigidbody;
    public Vector3 LocalRotationAxis;
    public Vector3 LocalAxisStart;

    XRBaseInteractor m_GrabbingInteractor;
    /// <summary>
    /// Controller rotation at the last fixed step, so each step applies only the rotation made
    /// since then.
    /// </summary>
    Quaternion m_GrabbedRotation;
    Vector3 m_StartingWorldAxis;
    Transform m_SyncTransform;
    Transform m_OriginalTransform;

    public GameObject rodObject;
    Transform rodsTransform;
    float rodMaxRotation;
    private float return_speed = 60f;

    /*slider part*/
    public float sl_AxisLength;
    Vector3 sl_m_EndPoint;
    Vector3 sl_m_StartPoint;
    /// <summary>
    /// Hand-to-handle offset at grab time, subtracted so the handle does not jump to the hand
    /// position.
    /// </summary>
    Vector3 sl_m_GrabbedOffset;

    void Start()
    {
        rodsTransform = rodObject.GetComponent<Transform>();
        // rodObject must carry a ClassicRodMover, whose maxRotate scales the mirrored rotation
        // while released.
        rodMaxRotation = rodObject.GetComponent<ClassicRodMover>().maxRotate;

        // Normalized so signed angles and slide distances come out in true degrees and world
        // units.
        LocalAxisStart.Normalize();
        LocalRotationAxis.Normalize();

        if (RotatingRigidbody == null)
            RotatingRigidbody = GetComponentInChildren<Rigidbody>();

        // Parented beside this handle with the same local pose, so it follows the parent but not
        // the handle's own turning or sliding.
        var originalState = new GameObject("Dial_Start_Copy");

        m_OriginalTransform = originalState.transform;
        m_OriginalTransform.SetParent(transform.parent);
        m_OriginalTransform.localRotation= transform.localRotation;
        m_OriginalTransform.localPosition = transform.localPosition;

        /* slider initialization*/
        if (sl_AxisLength < 0)
        {
            // A negative length flips the axis so the slider math can assume a positive length;
            // for example, -0.2 becomes 0.2 along the reversed axis.
            LocalRotationAxis *= -1;
            sl_AxisLength *= -1;
        }
        // Endpoints lie sl_AxisLength on each side of the starting world position and never move
        // afterwards, so a length of 0.2 allows at most 0.4 of travel end to end.
        sl_m_StartPoint = transform.position - transform.TransformDirection(LocalRotationAxis) * sl_AxisLength;
        sl_m_EndPoint = transform.position + transform.TransformDirection(LocalRotationAxis) * sl_AxisLength;
    }

    public override void ProcessInteractable(XRInteractionUpdateOrder.UpdatePhase updatePhase)
    {
        if (isSelected)
        {

            // Only the fixed phase acts, so rigidbody moves happen once per physics step.
            if (updatePhase == UpdatePhase.Fixed)
            {
                m_StartingWorldAxis = m_OriginalTransform.TransformDirection(LocalAxisStart);

                var grabbingWorldStartingAxis = m_SyncTransform.TransformDirection(LocalAxisStart);
                var selectWorldRotationAxis = m_SyncTransform.TransformDirection(LocalRotationAxis);

                var angle = 0.0f;

                var direction = grabbingWorldStartingAxis;
                
                // Applies the controller's rotation since the last step to the sync frame's start
                // axis, giving the direction the grip now points.
                direction = m_GrabbingInteractor.transform.rotation * Quaternion.Inverse(m_GrabbedRotation) * grabbingWorldStartingAxis;
                angle = Vector3.SignedAngle(m_StartingWorldAxis, direction, selectWorldRotationAxis);
                // Maps the signed angle into the range 0 to 360; for example, -30 becomes 330.
                if (angle < 0) 
                    angle = 360 + angle;

                var targetRotationSync = angle;

                direction = Quaternion.AngleAxis(angle, selectWorldRotationAxis) * m_StartingWorldAxis;

                angle = Vector3.SignedAngle(grabbingWorldStartingAxis, direction, selectWorldRotationAxis);
                // Rotates the sync frame about the world rotation axis just enough to bring its
                // start axis onto the new direction, which keeps it tracking the grip across
                // steps.
                var newSyncRotation = Quaternion.AngleAxis(angle, selectWorldRotationAxis) * m_SyncTransform.rotation;

                direction = Quaternion.AngleAxis(targetRotationSync, selectWorldRotationAxis) * m_StartingWorldAxis;

                angle = Vector3.SignedAngle(grabbingWorldStartingAxis, direction, selectWorldRotationAxis);

                // The same rotation, built for the handle itself and applied through the rigidbody
                // when one exists.
                var newTargetRotation = Quaternion.AngleAxis(angle, selectWorldRotationAxis) * m_SyncTransform.rotation;

                if (RotatingRigidbody != null)
                {
                    RotatingRigidbody.MoveRotation(newTargetRotation);
                }
                else
                {
                    transform.rotation = newTargetRotation;
                }

                m_SyncTransform.transform.rotation = newSyncRotation;

                // Stored after use so the next step measures only new controller rotation.
                m_GrabbedRotation = m_GrabbingInteractor.transform.rotation;

            /* slider code*/
                var actualAxis = transform.TransformDirection(LocalRotationAxis);
                var mid = m_GrabbingInteractor.transform.position - transform.position - sl_m_GrabbedOffset;
                // Signed distance of the hand, less the grab offset, along the current world slide
                // axis.
                var projected = Vector3.Dot(mid, actualAxis);
                Vector3 target;

                if (projected > 0)
                {
                    // MoveTowards never passes its target, so the handle stops at the endpoints;
                    // for example, projected 0.3 with the end 0.1 away moves only 0.1.
                    target = Vector3.MoveTowards(transform.position, sl_m_EndPoint, projected);
                }
                else
                {
                    target = Vector3.MoveTowards(transform.position, sl_m_StartPoint, -projected);
                }
                var diff = target - transform.position;

                if (RotatingRigidbody != null)
                {
                    RotatingRigidbody.MovePosition(RotatingRigidbody.position + diff);
                }
                else
                {
                    transform.position = transform.position + diff;
                }
            }
        }
        else
        {
            /* match rods rotation when rotated */
            float rAngle = 0f;
            Vector3 rAxis = Vector3.forward;
            // ToAngleAxis gives an angle in degrees from 0 to 360 about the rod's own rotation
            // axis.
            rodsTransform.rotation.ToAngleAxis(out rAngle, out rAxis);

            float angle = 0f;
            Vector3 axis = Vector3.forward;
            transform.rotation.ToAngleAxis(out angle, out axis);

            // Scales the rod's angle so that maxRotate maps to 25 degrees; for example, rAngle 45
            // with rodMaxRotation 90 gives 12.5.
            float combinedRot = (rAngle / rodMaxRotation) * 25;

            // this is used to check if we should rotate once we hit the noise threshhold for the sensor
            if (Math.Abs(angle - combinedRot) > 0.1f)
            {
                // Sets the world rotation directly about the rod's axis, replacing whatever
                // rotation the grab left.
                var targetRotationSync = Quaternion.AngleAxis(combinedRot, rAxis);

                if (RotatingRigidbody != null)
                {
                    RotatingRigidbody.MoveRotation(targetRotationSync);
                }
                else
                {
                    transform.rotation = targetRotationSync;
                }
            }
        }
    }

    protected override void OnSelectEnter(XRBaseInteractor interactor)
    {
        m_GrabbedRotation = interactor.transform.rotation;
        m_GrabbingInteractor = interactor;
        // The offset is kept so sliding starts from where the hand grabbed, not from the handle's
        // centre.
        sl_m_GrabbedOffset = interactor.transform.position - transform.position;
        
        // Each grab creates a new sync object, which OnSelectExit removes.
        var syncSt = new GameObject("TEMP_DialSyncTransform");
        
        m_SyncTransform = syncSt.transform;

        if(RotatingRigidbody != null)
        {
            m_SyncTransform.rotation = RotatingRigidbody.transform.rotation;
            m_SyncTransform.position = RotatingRigidbody.position;
        }
        else
        {
            m_SyncTransform.rotation = transform.rotation;
            m_SyncTransform.position = transform.position;
        }
        
        base.OnSelectEnter(interactor);
    }

    protected override void OnSelectExit(XRBaseInteractor interactor)
    {
        base.OnSelectExit(interactor);
        // Destroyed after the base exit handling; the next grab makes a fresh one.
        Destroy(m_SyncTransform.gameObject);

    }
    
    public override bool IsSelectableBy(XRBaseInteractor interactor)
    {
        // Converts the interactor's layer to a single bit; for example, layer 8 gives 256, which
        // must be set in interactionLayerMask.
        var mask = 1 << interactor.gameObject.layer;
        return base.IsSelectableBy(interactor) && (interactionLayerMask.value & mask) != 0;
    }

}
