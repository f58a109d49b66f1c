/*
 * Checks scripts that run on their own objects: humanoid IK targets, d-pad movement, a flat text
 * scoreboard, and decorations that rock, circle and pick random clothing. Each test resets the
 * host, builds the objects it needs, steps frames and compares the result with values worked out
 * from the settings it gave.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using static Game;

// Scripts that no scene of the example holds, each on an object made as a scene would make it.
public class StandaloneTests
{
    [Fact]
    public void HumanoidIkLooksAndReachesForTheTargetsThatAreSet()
    {
        UnityHost.Reset();
        GameObject body = new GameObject("Avatar");
        Animator animator = body.AddComponent<Animator>();
        HumanoidIK ik = body.AddComponent<HumanoidIK>();
        // Only the look target and the left-hand target are set, so those get full weight and the
        // right hand gets none.
        ik.LookPosition = Scenes.Make("Look", null, new Vector3(1f, 2f, 3f)).transform;
        ik.leftHandIKtarg = Scenes.Make("Left", null, new Vector3(-1f, 1f, 0f)).transform;
        UnityHost.Frame();
        Assert.Equal((1f, new Vector3(1f, 2f, 3f)), (animator.lookAtWeight, animator.lookAtPosition));
        Assert.Equal((1f, 1f), (animator.GetIKPositionWeight(AvatarIKGoal.LeftHand), animator.GetIKRotationWeight(AvatarIKGoal.LeftHand)));
        Assert.Equal(new Vector3(-1f, 1f, 0f), animator.GetIKPosition(AvatarIKGoal.LeftHand));
        Assert.Equal(0f, animator.GetIKPositionWeight(AvatarIKGoal.RightHand));
    }

    [Fact]
    public void DpadMovesInLocalSpaceOrLiftsAndTurnsWithTheShoulderHeld()
    {
        UnityHost.Reset();
        DpadTransformer mover = new GameObject("Mover").AddComponent<DpadTransformer>();
        mover.moveSpeed = 1f;
        // Turned 90° about y, the mover's local forward is world +x, so d-pad up at speed 1 for
        // 0.5 s moves it to x = 0.5.
        mover.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        UnityHost.Frame();
        Gamepad pad = UnityHost.ConnectGamepad();
        UnityHost.Press(pad.dpad.up, true);
        Seconds(0.5f);
        Near(new Vector3(0.5f, 0f, 0f), mover.transform.position);
        // With the shoulder held, up lifts instead of moving forward and right turns: 0.5 s gives
        // 0.5 of lift and a 45° turn, from facing 90° to 135°.
        UnityHost.Press(pad.leftShoulder, true);
        UnityHost.Press(pad.dpad.right, true);
        Seconds(0.5f);
        Near(new Vector3(0.5f, 0.5f, 0f), mover.transform.position);
        Near(Quaternion.Euler(0f, 135f, 0f) * Vector3.forward, mover.transform.forward);
    }

    [Fact]
    public void FlatScoreboardShowsBothTeamsOnTheScoreText()
    {
        UnityHost.Reset();
        // The score text is made before the board; the first frame writes both scores as zero, and
        // each scored call rewrites both lines with red first.
        Text text = new GameObject("ScoreText").AddComponent<Text>();
        FlatScoreboard board = new GameObject("Board").AddComponent<FlatScoreboard>();
        UnityHost.Frame();
        Assert.Equal("Red Team:  0\nBlue Team: 0", text.text);
        board.RedScored(2);
        board.BlueScored(1);
        Assert.Equal("Red Team:  2\nBlue Team: 1", text.text);
    }

    [Fact]
    public void DecorationsRockCircleAndDressAtRandom()
    {
        UnityHost.Reset();
        CatchEyeMover rock = new GameObject("Rock").AddComponent<CatchEyeMover>();
        GameObject center = Scenes.Make("Center", null, new Vector3(1f, 0f, 1f));
        // The circler moves about the centre (1, 0, 1); xMove 2 and zMove 1 scale the sine and
        // cosine, so at speed 1 the test expects centre + (2 sin t, 0, cos t - 1).
        CircularMovement circler = Scenes.Make("Circler", null, new Vector3(1f, 0f, 0f)).AddComponent<CircularMovement>();
        (circler.parentTransform, circler.xMove, circler.zMove, circler.moveSpeed) = (center.transform, 2f, 1f, 1f);
        // Each part has children named part plus 0 plus an index, such as Boots01 to Boots03, with
        // only the first one shown; the random player must leave exactly one child of each part
        // shown.
        GameObject player = new GameObject("Player");
        player.AddComponent<RandomPlayer>();
        (string part, int count)[] options = { ("Boots", 3), ("Hair", 4), ("Skin", 5) };
        foreach ((string part, int count) in options)
            for (int i = 1; i <= count; i++)
                Scenes.Make(part + "0" + i, player.transform).SetActive(i == 1);
        Seconds(0.4f);
        // t is read as the time since load, so the asserts hold at whatever time the 0.4 s of
        // frames reached.
        float t = Time.timeSinceLevelLoad;
        Near(new Vector3(2f * Mathf.Sin(t), 0f, Mathf.Cos(t) - 1f) + new Vector3(1f, 0f, 1f), circler.transform.position);
        // The rock's scale pulses by 2% at 9 radians a second, and its rotation has moved away
        // from identity.
        Near(1f + Mathf.Sin(t * 9f) * 0.02f, rock.transform.localScale.x, 0.0001f);
        Assert.NotEqual(Quaternion.identity, rock.transform.rotation);
        foreach ((string part, int count) in options)
            Assert.Equal(1, Enumerable.Range(1, count).Count(i => player.transform.Find(part + "0" + i).gameObject.activeSelf));
    }
}
