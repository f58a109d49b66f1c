/*
 * Lets an XR interactor drag an object along one local axis, within a segment fixed at start
 * around the starting position. On select it records the hand's offset from the object. Each fixed
 * update while selected, it projects the hand's movement onto the axis and moves the Rigidbody, or
 * the transform if there is none, by that amount, clamped at the segment ends.
 */
using UnityEngine;
using UnityEngine.XR.Interaction.Toolkit;

public class RodHandleInteractableAxis : XRBaseInteractable
{
    [Tooltip("The Rigidbody that will be moved. If null will try to grab one on that object or its children")]
    public Rigidbody MovingRigidbody;
    public Vector3 sl_LocalAxis;
    public float sl_AxisLength;

    // Start is called before the first frame update
    void Start()
    {
        // Normalizing makes sl_AxisLength a true distance, and a negative length is turned into a
        // flipped axis so the endpoints still lie that length to either side. For example, axis
        // (0,0,2) with length -0.3 becomes axis (0,0,-1) with length 0.3.
        sl_LocalAxis.Normalize();
        if (sl_AxisLength < 0)
        {
            sl_LocalAxis *= -1.0f;
            sl_AxisLength *= -1.0f;
        }

        sl_m_StartPoint = transform.position - transform.TransformDirection(sl_LocalAxis) * sl_AxisLength;
        sl_m_EndPoint = transform.position + transform.TransformDirection(sl_LocalAxis) * sl_AxisLength;
        
        if (MovingRigidbody == null)
        {
            MovingRigidbody = GetComponentInChildren<Rigidbody>();
        }
        
    }

    private Vector3 sl_m_EndPoint;
    private Vector3 sl_m_StartPoint;
    private Vector3 sl_m_GrabbedOffset;
    private float sl_m_CurrentDistance;
    
    private XRBaseInteractor m_GrabbingInteractor;
    
    
     public override void ProcessInteractable(XRInteractionUpdateOrder.UpdatePhase updatePhase)
    {
        if (isSelected && updatePhase == XRInteractionUpdateOrder.UpdatePhase.Fixed)
        {

            // ref: https://docs.unity3d.com/Manual/DirectionDistanceFromOneObjectToAnother.html
            // https://forum.unity.com/threads/moving-rigidbody-along-one-axis-on-local-axis-solved.496389/#post-3230437
            // https://answers.unity.com/questions/1038051/c-how-can-i-project-a-point-onto-a-line-segment.html
            Vector3 transformdir = transform.TransformDirection(sl_LocalAxis);
            // num is the signed distance along the axis between the grip point and the object, so
            // grabbing does not jump the handle to the hand's position.
            var num = Vector3.Dot((m_GrabbingInteractor.transform.position - transform.position - sl_m_GrabbedOffset), transformdir);

            Vector3 newPosition;
            if (num > 0)
            {
                // MoveTowards never overshoots, so with 0.1 left before the end, a num of 0.4
                // moves only 0.1.
                newPosition = Vector3.MoveTowards(transform.position, sl_m_EndPoint, num);
            }
            else
            {
                newPosition = Vector3.MoveTowards(transform.position, sl_m_StartPoint, -num);
            }
            
            Vector3 worldDisp = newPosition - transform.position;

            if (MovingRigidbody != null)
            {
                MovingRigidbody.MovePosition(MovingRigidbody.position + worldDisp);
            }
            else
            {
                transform.position = transform.position + worldDisp;
            }
        }
    }

    /// Called when a Interactor hovers and begins selection with this Interactable

     protected override void OnSelectEnter(XRBaseInteractor interactor)
     {
         base.OnSelectEnter(interactor);
         
         sl_m_GrabbedOffset = interactor.transform.position - transform.position;
         m_GrabbingInteractor = interactor;

     }

    /// Called when a Interactor that had been hovering, presses its Select action and ends selection
    
     protected override void OnSelectExit(XRBaseInteractor interactor)
     {
         base.OnSelectExit(interactor);

     }

}
