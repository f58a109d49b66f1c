/*
 * Checks the rod movers: ClassicRodMover driven by stick values or by targets with speed scales,
 * and Proto_RodMover driven by a gamepad's left stick, which ProtoRod builds with known speeds and
 * limits. Each test reads how far a rod slides and turns per frame and where it stops.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;
using static Game;

public class RodTests
{
    [Fact]
    public void StickSlidesAndTurnsTheRodWithinItsLimits()
    {
        Table();
        ClassicRodMover mover = Rod("BlueMidfieldRod");
        mover.StickControlled = true;
        mover.SetSticks(1f, 1f);
        UnityHost.Frame();
        // A full stick for one 0.02 s frame slides the rod 0.08 and turns it 14.4°, which are
        // rates of 4 units and 720° a second. After a second both stop at their limits of 0.7 and
        // 90°, and one swoosh has played.
        Near(0.08f, mover.transform.position.z);
        Near(14.4f, Turn(mover.transform));
        Seconds(1f);
        Near(0.7f, mover.transform.position.z);
        Near(90f, Turn(mover.transform));
        Assert.Single(mover.GetComponent<AudioSource>().playedOneShots);
    }

    [Fact]
    public void TargetModeMovesAtItsSpeedScaleAndOnlyTurningForwardSwooshes()
    {
        Table();
        ClassicRodMover mover = Rod("BlueDefenceRod");
        mover.SetRodTargetTrans(-0.5f);
        mover.SetMoveSpeedScale(0.5f);
        mover.SetRodTargetRot(-1f);
        mover.SetRotateSpeedScale(0.5f);
        Seconds(0.1f);
        // At half speed the rod slides 0.2 and turns -36° in 0.1 s; this backward turn plays no
        // sound, and the forward turn after it plays one.
        Near(-0.2f, mover.transform.position.z);
        Near(-36f, Turn(mover.transform));
        Seconds(1f);
        Near(-0.5f, mover.transform.position.z);
        Assert.Empty(mover.GetComponent<AudioSource>().playedOneShots);
        mover.SetRodTargetRot(1f);
        Seconds(0.3f);
        Assert.Single(mover.GetComponent<AudioSource>().playedOneShots);
    }

    [Fact]
    public void GamepadStickSlidesAndTurnsAProtoRod()
    {
        UnityHost.Reset();
        Proto_RodMover rod = ProtoRod();
        Gamepad pad = UnityHost.ConnectGamepad();
        UnityHost.SetStick(pad.leftStick, new Vector2(1f, 1f));
        UnityHost.Frame();
        // One frame gives speed × 0.02 × limit: 2 × 0.02 × 1 = 0.04 of slide, and 5 × 0.02 × 90 =
        // 9° of turn.
        Near(0.04f, rod.transform.position.z);
        Near(9f, Turn(rod.transform));
        Seconds(1f);
        Near(1f, rod.transform.position.z);
        Near(90f, Turn(rod.transform));
    }

    [Fact]
    public void ProtoRodIgnoresTheDeadZoneTheOtherStickAndAMissingGamepad()
    {
        UnityHost.Reset();
        Proto_RodMover rod = ProtoRod();
        Seconds(0.5f);
        Gamepad pad = UnityHost.ConnectGamepad();
        // A left stick inside the 0.2 dead zone and a full right stick both leave the rod at rest,
        // because only the left stick is read.
        UnityHost.SetStick(pad.leftStick, new Vector2(0.1f, -0.15f));
        UnityHost.SetStick(pad.rightStick, new Vector2(1f, 1f));
        Seconds(0.5f);
        Near(Vector3.zero, rod.transform.position);
        Near(0f, Turn(rod.transform));
        // Holding the left stick fully down slides the rod to its -1 limit.
        UnityHost.SetStick(pad.leftStick, new Vector2(0f, -1f));
        Seconds(2f);
        Near(-1f, rod.transform.position.z);
    }

    static Proto_RodMover ProtoRod()
    {
        GameObject rodObject = new GameObject("Rod");
        rodObject.AddComponent<Rigidbody>().isKinematic = true;
        Proto_RodMover rod = rodObject.AddComponent<Proto_RodMover>();
        (rod.moveSpeed, rod.rotateSpeed, rod.maxMove, rod.maxRotate, rod.uesLeftStick, rod.stickDeadZone) = (2f, 5f, 1f, 90f, true, 0.2f);
        return rod;
    }
}
