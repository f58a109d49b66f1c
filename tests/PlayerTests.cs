/*
 * Checks the player-side scripts on a table: pausing from an XR controller's menu button,
 * returning the rig to its stand point, moving the table, the opponent's IK reach and the
 * spectator camera. A fake left controller is added to the host, and each button change is
 * followed by one frame so that the scripts read it.
 */
using UnityEngine;
using UnityEngine.XR;
using UnityEngine.XR.Interaction.Toolkit;
using Xunit;
using static Game;

public class PlayerTests
{
    static PauseController Pause => Match.Find<PauseController>("PauseMenu");

    static InputDevice LeftController() =>
        UnityHost.AddXRDevice(InputDeviceCharacteristics.Left | InputDeviceCharacteristics.Controller | InputDeviceCharacteristics.HeldInHand);

    static void Menu(InputDevice controller, bool down)
    {
        UnityHost.SetXRButton(controller, CommonUsages.menuButton, down);
        UnityHost.Frame();
    }

    [Fact]
    public void MenuButtonPausesInFrontOfTheCameraAndResumes()
    {
        Table("Cairo");
        UnityHost.Frame();
        InputDevice controller = LeftController();
        Menu(controller, true);
        // A press pauses the game: time stops and the canvas appears at (0, 1.6, 24), facing +z in
        // front of the camera.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Pause.pauseCanvas.enabled);
        Near(new Vector3(0f, 1.6f, 24f), Pause.pauseCanvas.transform.position);
        Near(Vector3.forward, Pause.pauseCanvas.transform.forward);
        // Releasing the button, even several frames later, does not resume; only the next press
        // does, so each press toggles the pause.
        UnityHost.Frames(3);
        Menu(controller, false);
        Assert.Equal(0f, Time.timeScale);
        Menu(controller, true);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Pause.pauseCanvas.enabled);
    }

    [Fact]
    public void PausingNeedsPauseableAndStopsTheGameUntilResumed()
    {
        Table("Player");
        InputDevice controller = LeftController();
        // With a player on blue the game is not pauseable yet, so the press is ignored; the button
        // is released before StartGame so that the later press counts as a new one.
        Menu(controller, true);
        Assert.Equal(1f, Time.timeScale);
        Menu(controller, false);
        Match.Find<ClassicTableManager>("TableManager").StartGame();
        // While the game is paused, two seconds of frames leave the served ball resetting and
        // unmoved; after resuming, the ball comes into play within 1.1 s.
        Pause.PauseGame();
        Vector3 served = Ball.transform.position;
        Seconds(2f);
        Assert.Equal(ClassicBall.ballState.resetting, Ball.currentState);
        Assert.Equal(served, Ball.transform.position);
        Menu(controller, true);
        Seconds(1.1f);
        Assert.Equal(ClassicBall.ballState.inPlay, Ball.currentState);
    }

    [Fact]
    public void StandPointLevelsTheRigFacesItForwardAndPutsItsFloorThere()
    {
        Table("Cairo");
        Transform rig = GameObject.Find("XR Rig").transform;
        rig.rotation = Quaternion.Euler(10f, 90f, 5f);
        rig.position = new Vector3(3f, 0.5f, 2f);
        // From a tilted, turned and offset rig, ReturnToStandPoint(true) levels the rig, aims the
        // camera along +z, puts the rig at (0, 0, -5) and leaves time stopped.
        Match.Find<StandPoint>("StandPoint").ReturnToStandPoint(true);
        Near(Vector3.up, rig.up);
        Near(Vector3.forward, GameObject.Find("Main Camera").transform.forward);
        Near(new Vector3(0f, 0f, -5f), rig.position);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void TableMoverShowsItsHandlesInPlaceOfTheMenuAndLiftsTheOpponent()
    {
        Table();
        TableMover mover = Match.Find<TableMover>("Table");
        GameObject menu = GameObject.Find("TableMenu");
        Transform opponent = GameObject.Find("Opponent").transform;
        Assert.False(mover.moveScreen.activeSelf || mover.xMoverHandle.activeSelf);
        // StartMover hides the given menu and shows the move screen and handles at the menu's
        // spot.
        mover.StartMover(menu);
        Assert.False(menu.activeSelf);
        Assert.True(mover.moveScreen.activeSelf && mover.yMoverHandle.activeSelf);
        Assert.Equal(menu.transform.position, mover.moveScreen.transform.position);
        // While the mover runs, lifting the table by 0.4 lifts the opponent to match on the next
        // frame; after StopMover, moving the table back leaves the opponent at 0.4.
        mover.transform.position = new Vector3(0f, 0.4f, 0f);
        UnityHost.Frame();
        Near(0.4f, opponent.position.y);
        mover.StopMover();
        Assert.True(menu.activeSelf);
        Assert.False(mover.moveScreen.activeSelf || mover.zMoverHandle.activeSelf);
        mover.transform.position = Vector3.zero;
        UnityHost.Frame();
        Near(0.4f, opponent.position.y);
    }

    [Fact]
    public void OpponentReachesForTheHandlesByTheBallAndBlendsItsIk()
    {
        Table("Cairo");
        OpponentManager opponent = Match.Find<OpponentManager>("Opponent");
        Animator animator = opponent.OpponentAnimator;
        Ball.transform.position = new Vector3(-2f, 1f, 0f);
        // With the ball at x = -2, one frame brings the first hand target 0.04 closer to the
        // second handle plus the offset.
        float before = (opponent.handIK1.position - opponent.handle2Transform.position + opponent.ikOffset).magnitude;
        UnityHost.Frame();
        Near(before - 0.04f, (opponent.handIK1.position - opponent.handle2Transform.position + opponent.ikOffset).magnitude, 0.001f);
        // Before play the left-hand IK weight is 0. At 0.2 s into play the right hand has weight
        // 0.44 at the second hand target and the head looks at the ball. After a reset the left
        // hand reaches weight 0.24 within 0.1 s.
        Assert.Equal(0f, animator.GetIKPositionWeight(AvatarIKGoal.LeftHand));
        Assert.True(Match.RunUntil(() => Ball.currentState == ClassicBall.ballState.inPlay, 100));
        Seconds(0.2f);
        Near(0.44f, animator.GetIKPositionWeight(AvatarIKGoal.RightHand));
        Near(opponent.handIK2.position, animator.GetIKPosition(AvatarIKGoal.RightHand));
        Near(Ball.transform.position, animator.lookAtPosition);
        Ball.ResetBall();
        Seconds(0.1f);
        Near(0.24f, animator.GetIKPositionWeight(AvatarIKGoal.LeftHand));
    }

    [Fact]
    public void CameraFollowsTheBallPartlyAtACappedSpeed()
    {
        Table();
        Transform camera = GameObject.Find("Spectator Camera").transform;
        Ball.transform.position = new Vector3(4f, 1f, 5f);
        // For a ball at (4, 1, 5) the camera aims at this fixed point and not at the ball itself.
        // After 1 s it is still more than 1° off, and after 2 s it points straight at the point,
        // so its turn speed is capped.
        Vector3 focus = new Vector3(2f, 0.9f, 2f);
        Seconds(1f);
        Assert.True(Vector3.Angle(focus - camera.position, camera.forward) > 1f);
        Seconds(1f);
        Near((focus - camera.position).normalized, camera.forward, 0.001f);
    }
}
