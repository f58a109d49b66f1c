/*
 * Checks the XR rod handles: a grabbed handle driving its blue rod, a released handle following
 * its rod's turn, the layer check on grabbing, and an axis handle sliding between two ends. Grabs
 * go straight through the XRInteractionManager instead of through controller input.
 */
using UnityEngine;
using UnityEngine.XR.Interaction.Toolkit;
using Xunit;
using static Game;

public class HandleTests
{
    [Fact]
    public void GrabbedHandleDrivesItsBlueRodAndAReleasedOneFollowsTheRod()
    {
        Table();
        XRInteractionManager manager = Match.Find<XRInteractionManager>("XR Interaction Manager");
        RodHandleInteractable handle = Match.Find<RodHandleInteractable>("VrHandleBlueMidfield");
        Transform hand = GameObject.Find("LeftHand Controller").transform;
        ClassicRodMover rod = Rod("BlueMidfieldRod");
        // The hand starts 0.05 past the handle, and the rod has not moved after the grab, so
        // grabbing alone does not shift it.
        hand.position = handle.transform.position + new Vector3(0f, 0f, 0.05f);
        manager.SelectEnter(hand.GetComponent<XRBaseInteractor>(), handle);
        Seconds(0.2f);
        Near(0f, rod.transform.position.z, 0.001f);
        // Moving the hand 0.3 along z and turning it 10° about z slides the rod the same 0.3 and
        // turns it 56.5°, while the handle ends at z = -4.2 with the hand's 10° turn.
        hand.position += new Vector3(0f, 0f, 0.3f);
        hand.rotation = Quaternion.AngleAxis(10f, Vector3.forward);
        Seconds(0.5f);
        Near(-4.2f, handle.transform.position.z);
        Near(10f, Turn(handle.transform), 0.1f);
        Near(0.3f, rod.transform.position.z);
        Near(56.5f, Turn(rod.transform), 0.5f);

        // Once released, the handle follows a rod turn set from code. The goalie handle, with its
        // RotatingRigidbody cleared, reaches the same -12.5°, and the released rod keeps its
        // slide.
        manager.SelectExit(hand.GetComponent<XRBaseInteractor>(), handle);
        rod.SetRodTargetRot(-0.5f);
        // The goalie handle turns as a handle with no Rigidbody does.
        RodHandleInteractable goalie = Match.Find<RodHandleInteractable>("VrHandleBlueGoalie");
        goalie.RotatingRigidbody = null;
        Rod("BlueGoalieRod").SetRodTargetRot(-0.5f);
        Seconds(0.5f);
        Near(-12.5f, Turn(handle.transform), 0.1f);
        Near(-12.5f, Turn(goalie.transform), 0.1f);
        Near(0.3f, rod.transform.position.z);
    }

    [Fact]
    public void OnlyAnInteractorOnAMaskedLayerGrabsAHandle()
    {
        Table();
        XRInteractionManager manager = Match.Find<XRInteractionManager>("XR Interaction Manager");
        RodHandleInteractable handle = Match.Find<RodHandleInteractable>("VrHandleBlueGoalie");
        XRBaseInteractor hand = Match.Find<XRBaseInteractor>("RightHand Controller");
        // Layer 0 is outside the handle's mask, so that grab is refused; the hand layer from
        // Scenes is inside the mask.
        hand.gameObject.layer = 0;
        manager.SelectEnter(hand, handle);
        Assert.False(handle.isSelected);
        hand.gameObject.layer = Scenes.HandLayer;
        manager.SelectEnter(hand, handle);
        Assert.True(handle.isSelected);
    }

    [Fact]
    public void AxisHandleSlidesBetweenItsEndsOnlyWhileGrabbed()
    {
        UnityHost.Reset();
        XRInteractionManager manager = new GameObject("Manager").AddComponent<XRInteractionManager>();
        XRBaseInteractor hand = new GameObject("Hand").AddComponent<XRBaseInteractor>();
        GameObject handleObject = new GameObject("Slider");
        handleObject.AddComponent<Rigidbody>().isKinematic = true;
        // With this axis and a negative length the handle can reach z = -0.5 and no further, as
        // the clamp below shows.
        RodHandleInteractableAxis handle = handleObject.AddComponent<RodHandleInteractableAxis>();
        (handle.sl_LocalAxis, handle.sl_AxisLength) = (new Vector3(0f, 0f, 2f), -0.5f);
        hand.transform.position = new Vector3(0f, 0f, 0.1f);
        UnityHost.Frame();
        manager.SelectEnter(hand, handle);
        // The handle moves only by the hand's change along the axis: going from z = 0.1 to -0.2 is
        // -0.3, and the 0.2 rise in y is dropped.
        hand.transform.position = new Vector3(0f, 0.2f, -0.2f);
        Seconds(0.1f);
        Near(new Vector3(0f, 0f, -0.3f), handle.transform.position);
        // A hand at z = -2 would carry the handle to -2.1, but the handle stops at the -0.5 end;
        // after release, moving the hand leaves the handle there.
        hand.transform.position = new Vector3(0f, 0f, -2f);
        Seconds(0.1f);
        Near(new Vector3(0f, 0f, -0.5f), handle.transform.position);
        manager.SelectExit(hand, handle);
        hand.transform.position = Vector3.zero;
        Seconds(0.1f);
        Near(new Vector3(0f, 0f, -0.5f), handle.transform.position);
    }
}
