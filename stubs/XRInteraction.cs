// Stand-in for the XR Interaction Toolkit (the 0.9 API the game is written for): interactables,
// interactors, the interaction manager, the locomotion system and the XR rig. The host grabs and
// releases through XRInteractionManager.SelectEnter / SelectExit.
namespace UnityEngine.XR.Interaction.Toolkit
{
    public static class XRInteractionUpdateOrder
    {
        public enum UpdatePhase
        {
            Fixed,
            Dynamic,
            Late,
            OnBeforeRender
        }
    }

    public class XRBaseInteractor : MonoBehaviour
    {
    }

    public class XRBaseInteractable : MonoBehaviour
    {
        public LayerMask interactionLayerMask = -1;

        public bool isSelected { get; private set; }

        public virtual void ProcessInteractable(XRInteractionUpdateOrder.UpdatePhase updatePhase) { }

        public virtual bool IsSelectableBy(XRBaseInteractor interactor) => true;

        protected internal virtual void OnSelectEnter(XRBaseInteractor interactor) { isSelected = true; }

        protected internal virtual void OnSelectExit(XRBaseInteractor interactor) { isSelected = false; }
    }

    public class XRInteractionManager : MonoBehaviour
    {
        void FixedUpdate() => Process(XRInteractionUpdateOrder.UpdatePhase.Fixed);

        void Update() => Process(XRInteractionUpdateOrder.UpdatePhase.Dynamic);

        void LateUpdate() => Process(XRInteractionUpdateOrder.UpdatePhase.Late);

        /// <summary>
        /// Interactables get no OnBeforeRender phase and interactors are never processed, unlike
        /// the toolkit's manager, which also runs a phase before rendering and drives hover and
        /// select from its interactors; here selection changes only through SelectEnter and
        /// SelectExit.
        /// </summary>
        void Process(XRInteractionUpdateOrder.UpdatePhase phase)
        {
            foreach (XRBaseInteractable interactable in UnityHost.Running<XRBaseInteractable>())
                interactable.ProcessInteractable(phase);
        }

        public void SelectEnter(XRBaseInteractor interactor, XRBaseInteractable interactable)
        {
            if (!interactable.isSelected && interactable.IsSelectableBy(interactor))
                interactable.OnSelectEnter(interactor);
        }

        public void SelectExit(XRBaseInteractor interactor, XRBaseInteractable interactable)
        {
            if (interactable.isSelected)
                interactable.OnSelectExit(interactor);
        }
    }

    public class LocomotionSystem : MonoBehaviour
    {
        public XRRig xrRig;
    }

    public class XRRig : MonoBehaviour
    {
        public GameObject cameraGameObject;

        public GameObject rig => gameObject;

        // The camera's height above the rig's floor, in the rig's own space.
        public float cameraInRigSpaceHeight => rig.transform.InverseTransformPoint(cameraGameObject.transform.position).y;

        // Turns the rig about the camera so that its up is destinationUp and the camera looks along
        // destinationForward, seen from above.
        public bool MatchRigUpCameraForward(Vector3 destinationUp, Vector3 destinationForward)
        {
            RotateRigAboutCamera(Quaternion.FromToRotation(rig.transform.up, destinationUp));
            Vector3 cameraForward = Vector3.ProjectOnPlane(cameraGameObject.transform.forward, destinationUp);
            Vector3 wantedForward = Vector3.ProjectOnPlane(destinationForward, destinationUp);
            RotateRigAboutCamera(Quaternion.AngleAxis(Vector3.SignedAngle(cameraForward, wantedForward, destinationUp), destinationUp));
            return true;
        }

        public bool MoveCameraToWorldLocation(Vector3 desiredWorldLocation)
        {
            rig.transform.position += desiredWorldLocation - cameraGameObject.transform.position;
            return true;
        }

        void RotateRigAboutCamera(Quaternion turn)
        {
            Vector3 pivot = cameraGameObject.transform.position;
            Transform rigTransform = rig.transform;
            rigTransform.rotation = turn * rigTransform.rotation;
            rigTransform.position = pivot + turn * (rigTransform.position - pivot);
        }
    }
}
