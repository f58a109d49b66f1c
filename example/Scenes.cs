/*
 * Builds, in place of Unity's scene files, the objects the game's scripts use. Register hands
 * UnityHost one builder per scene name: the main menu, the load screen and four table levels.
 * BuildMainMenu fills the menu's dropdowns and time slider. BuildTable places balls, goals, both
 * teams' rods, blue's handles, the opponent, the XR rig, pause menu, scoreboard and table mover,
 * and makes the table manager last, wiring each component's fields to objects made earlier in the
 * same call. Make is the shared helper that names, tags, parents and places each object.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.XR;
using UnityEngine.XR.Interaction.Toolkit;

/// <summary>
/// The host's part of the scenes: every object that Unity's scene files would hold for the game's
/// scripts, registered under the names that Loader.Scene loads.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// These are the texts of both team dropdowns, which Match.Pick selects by text; Program
    /// presses the ready screen's start only when "Player" is picked for blue.
    /// </summary>
    public static readonly string[] TeamNames = { "Player", "Monaco", "San Marino", "Cairo", "Thebes", "Neapolis", "Milan", "Kladno" };
    public static readonly string[] LevelNames = { "Lobby", "Wild West", "Skate Park", "Viking Village" };
    /// <summary>
    /// Both hand objects sit on this layer, and each blue handle's interactionLayerMask is 1
    /// &lt;&lt; 8 = 256, a mask with only this layer's bit set.
    /// </summary>
    public const int HandLayer = 8;

    // Blue's rods from its own goal (at -x) forwards; red's stand mirrored in x.
    static readonly (string name, float x, float[] playerZs, float maxMove)[] Rods =
    {
        ("Goalie", -7f, new[] { 0f }, 1.2f),
        ("Defence", -5f, new[] { -1.5f, 1.5f }, 1.8f),
        ("Midfield", -1f, new[] { -3f, -1.5f, 0f, 1.5f, 3f }, 0.7f),
        ("Forwards", 3f, new[] { -2f, 0f, 2f }, 1.2f),
    };

    /// <summary>
    /// All four level scenes get the same BuildTable, so in this host the levels differ only by
    /// their scene name.
    /// </summary>
    public static void Register()
    {
        UnityHost.RegisterScene(Loader.Scene.MainMenu.ToString(), BuildMainMenu);
        UnityHost.RegisterScene(Loader.Scene.LoadScreen.ToString(), () => Make("LoadScreen").AddComponent<LoaderCallback>());
        foreach (Loader.Scene level in new[] { Loader.Scene.TouchTest1, Loader.Scene.WildWestTB2, Loader.Scene.SkateTB2, Loader.Scene.VikingTB2 })
            UnityHost.RegisterScene(level.ToString(), BuildTable);
    }

    /// <summary>
    /// The parent is set with worldPositionStays false before the local position, so the position
    /// is relative to the parent; with no parent it is the world position, and the default is the
    /// origin with the tag Untagged.
    /// </summary>
    public static GameObject Make(string name, Transform parent = null, Vector3 localPosition = default, string tag = "Untagged")
    {
        GameObject made = new GameObject(name) { tag = tag };
        made.transform.SetParent(parent, false);
        made.transform.localPosition = localPosition;
        return made;
    }

    /// <summary>
    /// The slider starts at 3 minutes; Match.Start overwrites it with the minutes it is given.
    /// </summary>
    static void BuildMainMenu()
    {
        MainMenuController menu = Make("MainMenu").AddComponent<MainMenuController>();
        menu.blueTeamAIDropdown = Options("BlueTeamDropdown", TeamNames);
        menu.redTeamAIDropdown = Options("RedTeamDropdown", TeamNames);
        menu.levelDropdown = Options("LevelDropdown", LevelNames);
        menu.timeSlider = Make("TimeSlider").AddComponent<Slider>();
        menu.timeSlider.value = 3f;
    }

    /// <summary>
    /// Options are appended in array order, so an option's index equals its index in TeamNames or
    /// LevelNames.
    /// </summary>
    static Dropdown Options(string name, string[] texts)
    {
        Dropdown dropdown = Make(name).AddComponent<Dropdown>();
        foreach (string text in texts)
            dropdown.options.Add(new Dropdown.OptionData(text));
        return dropdown;
    }

    static AudioClip Clip(string name) => new AudioClip { name = name };

    static TextMeshProUGUI Label(string name, Transform parent) => Make(name, parent).AddComponent<TextMeshProUGUI>();

    /// <summary>
    /// Each ball gets the Rigidbody, AudioSource and child trail ParticleSystem its ClassicBall
    /// fields point to; the trail is named after the ball, e.g. MainBallTrail, and every ball
    /// starts at (0, 1, 0).
    /// </summary>
    static ClassicBall Ball(string name, string tag)
    {
        GameObject ballObject = Make(name, null, new Vector3(0f, 1f, 0f), tag);
        ballObject.AddComponent<Rigidbody>();
        ballObject.AddComponent<AudioSource>();
        ClassicBall ball = ballObject.AddComponent<ClassicBall>();
        ball.maxNoTouchTime = 6f;
        ball.launchPosition = new Vector3(2f, 1f, 1.5f);
        ball.ballTrail = Make(name + "Trail", ballObject.transform).AddComponent<ParticleSystem>();
        ball.ballTrailMinSpeed = 1f;
        ball.goalSound = Clip("Goal");
        ball.multiBallStart = Clip("MultiBallStart");
        return ball;
    }

    /// <summary>
    /// The rod's name and tag are the same, e.g. BlueGoalieRod. Each player is a child at its z
    /// along the rod, named team + Guy + row + number from 1 (BlueGuyMidfield1 to
    /// BlueGuyMidfield5). Each is tagged team + Player, the tag Match.Touch searches, and carries
    /// the Collider that Match.Touch sends.
    /// </summary>
    static GameObject Rod(string team, (string name, float x, float[] playerZs, float maxMove) rod, float x)
    {
        GameObject rodObject = Make(team + rod.name + "Rod", null, new Vector3(x, 1f, 0f), team + rod.name + "Rod");
        rodObject.AddComponent<Rigidbody>().isKinematic = true;
        rodObject.AddComponent<AudioSource>();
        ClassicRodMover mover = rodObject.AddComponent<ClassicRodMover>();
        mover.maxMoveSpeed = 4f;
        mover.maxRotateSpeed = 8f;
        mover.maxMove = rod.maxMove;
        mover.maxRotate = 90f;
        mover.swoshAudio = Clip("Swoosh");
        for (int i = 0; i < rod.playerZs.Length; i++)
            Make(team + "Guy" + rod.name + (i + 1), rodObject.transform, new Vector3(0f, 0f, rod.playerZs[i]), team + "Player").AddComponent<Collider>();
        return rodObject;
    }

    /// <summary>
    /// A hand is a child of the rig on HandLayer with an XRBaseInteractor; x sets it left or right
    /// of the rig's centre.
    /// </summary>
    static GameObject Hand(string name, Transform rig, float x)
    {
        GameObject hand = Make(name, rig, new Vector3(x, 1.2f, 0.3f));
        hand.layer = HandLayer;
        hand.AddComponent<XRBaseInteractor>();
        return hand;
    }

    static void BuildTable()
    {
        ClassicBall ball = Ball("MainBall", "MainBall");
        // Only the main ball carries the MainBall tag; the two extra balls are untagged and
        // reachable through its multiBall1 and multiBall2 fields.
        ClassicBall multiBall1 = Ball("MultiBall1", "Untagged");
        ClassicBall multiBall2 = Ball("MultiBall2", "Untagged");
        ball.enableMultiBall = true;
        ball.multiBall1 = multiBall1.gameObject;
        ball.multiBall2 = multiBall2.gameObject;
        foreach (string effect in new[] { "GoalEffect", "BTO1", "BTO2", "BTO3" })
            Make(effect).AddComponent<ParticleSystem>();
        // Red's goal stands at x = 8 and blue's at x = -8, on each team's own side; Match.IntoGoal
        // finds them by these names.
        Make("GoalRed", null, new Vector3(8f, 1f, 0f), "GoalRed").AddComponent<Collider>();
        Make("GoalBlue", null, new Vector3(-8f, 1f, 0f), "GoalBlue").AddComponent<Collider>();

        GameObject blueHandles = Make("VR_HandlesBlue", null, new Vector3(0f, 1f, -4.5f));
        Transform[] redHandles = new Transform[Rods.Length];
        // For each row, blue's rod stands at x and red's is mirrored at -x (Midfield: blue at -1,
        // red at 1). Red's handle is a child of red's rod at local z 4.5. Blue's handle sits under
        // VR_HandlesBlue at local (x, 0, 0), which is world (x, 1, -4.5) with an unrotated parent.
        for (int i = 0; i < Rods.Length; i++)
        {
            GameObject blueRod = Rod("Blue", Rods[i], Rods[i].x);
            redHandles[i] = Make("RedHandle" + Rods[i].name, Rod("Red", Rods[i], -Rods[i].x).transform, new Vector3(0f, 0f, 4.5f)).transform;
            GameObject handle = Make("VrHandleBlue" + Rods[i].name, blueHandles.transform, new Vector3(Rods[i].x, 0f, 0f));
            handle.AddComponent<Rigidbody>().isKinematic = true;
            RodHandleInteractable interactable = handle.AddComponent<RodHandleInteractable>();
            interactable.rodObject = blueRod;
            interactable.LocalRotationAxis = Vector3.forward;
            interactable.LocalAxisStart = Vector3.up;
            // The handle's axis length is the rod's maxMove, e.g. 1.8 for the defence.
            interactable.sl_AxisLength = Rods[i].maxMove;
            interactable.interactionLayerMask = 1 << HandLayer;
        }

        GameObject opponentObject = Make("Opponent", null, new Vector3(0f, 0f, 6f));
        opponentObject.AddComponent<Animator>();
        OpponentManager opponent = opponentObject.AddComponent<OpponentManager>();
        opponent.ball = ball;
        opponent.ballTransform = ball.transform;
        opponent.handIK1 = Make("LeftHandIK", opponentObject.transform, new Vector3(-0.5f, 1.2f, -1f)).transform;
        opponent.handIK2 = Make("RightHandIK", opponentObject.transform, new Vector3(0.5f, 1.2f, -1f)).transform;
        opponent.footLeftIK = Make("LeftFootIK", opponentObject.transform, new Vector3(-0.2f, 0f, 0f)).transform;
        opponent.footRightIK = Make("RightFootIK", opponentObject.transform, new Vector3(0.2f, 0f, 0f)).transform;
        // The four red handles are in Rods order, so handle1 is the goalie's and handle4 the
        // forwards'.
        opponent.handle1Transform = redHandles[0];
        opponent.handle2Transform = redHandles[1];
        opponent.handle3Transform = redHandles[2];
        opponent.handle4Transform = redHandles[3];
        opponent.ikOffset = new Vector3(0f, 0f, -0.2f);
        opponent.ikMoveSpeed = 2f;
        opponent.ikTransSpeed = 2f;

        // The player's rig stands at z = -6 behind blue's handles at -4.5, facing the opponent at
        // z = 6 behind red's handles at 4.5.
        GameObject rigObject = Make("XR Rig", null, new Vector3(0f, 0f, -6f));
        XRRig rig = rigObject.AddComponent<XRRig>();
        rig.cameraGameObject = Make("Main Camera", rigObject.transform, new Vector3(0f, 1.6f, 0f));
        GameObject leftHand = Hand("LeftHand Controller", rigObject.transform, -0.3f);
        HandPresence leftPresence = leftHand.AddComponent<HandPresence>();
        // Only the left hand gets a HandPresence, and a device must carry all three flags to match
        // it; the pause menu reads this one.
        leftPresence.controllerCharacteristics = InputDeviceCharacteristics.Left | InputDeviceCharacteristics.Controller | InputDeviceCharacteristics.HeldInHand;
        GameObject rightHand = Hand("RightHand Controller", rigObject.transform, 0.3f);
        LocomotionSystem locomotion = Make("Locomotion System").AddComponent<LocomotionSystem>();
        locomotion.xrRig = rig;

        PauseController pause = Make("PauseMenu").AddComponent<PauseController>();
        pause.leftHandPresence = leftPresence;
        pause.pauseCanvas = Make("PauseCanvas").AddComponent<Canvas>();
        pause.cameraTransform = rig.cameraGameObject.transform;
        pause.letftRayInteractor = leftHand;
        pause.rightRayInteractor = rightHand;
        StandPoint standPoint = Make("StandPoint", null, new Vector3(0f, 0f, -5f)).AddComponent<StandPoint>();
        standPoint.system = locomotion;
        standPoint.pauseController = pause;

        ClassicScoreboard scoreboard = Make("Scoreboard", null, new Vector3(0f, 3f, 8f)).AddComponent<ClassicScoreboard>();
        scoreboard.timeRightMins = Label("TimeMinutes", scoreboard.transform);
        scoreboard.timeRightSecs = Label("TimeSeconds", scoreboard.transform);
        scoreboard.scoreRight = Label("Score", scoreboard.transform);
        // Program polls this object's activeSelf to know when the game is over.
        GameObject gameoverScreen = Make("GameOverScreen");

        GameObject table = Make("Table");
        TableMover tableMover = table.AddComponent<TableMover>();
        tableMover.xMoverHandle = Make("TableHandleX", table.transform, new Vector3(1f, 1f, -4f));
        tableMover.yMoverHandle = Make("TableHandleY", table.transform, new Vector3(0f, 1.5f, -4f));
        tableMover.zMoverHandle = Make("TableHandleZ", table.transform, new Vector3(-1f, 1f, -4f));
        tableMover.moveScreen = Make("TableMoveScreen");
        tableMover.oppToMove = opponent;
        Make("TableMenu", null, new Vector3(0f, 1.5f, -3f));
        Make("Spectator Camera", null, new Vector3(0f, 6f, -12f)).AddComponent<ClassicCamera>().maxCameraTargetMove = 2f;
        Make("XR Interaction Manager").AddComponent<XRInteractionManager>();

        // The table manager comes last, so the ball, the rods and the opponent have started first.
        GameObject managerObject = Make("TableManager");
        managerObject.AddComponent<AudioSource>();
        ClassicTableManager manager = managerObject.AddComponent<ClassicTableManager>();
        manager.scoreboard = scoreboard;
        manager.oponentManager = opponent;
        manager.readyScreen = Make("ReadyScreen").AddComponent<Canvas>();
        manager.winSound = Clip("Win");
        manager.defeatSound = Clip("Defeat");
        manager.pauseController = pause;
        manager.gameoverScreen = gameoverScreen;
        // Program prints this label's text once the game-over screen is active.
        manager.resutText = Label("ResultText", gameoverScreen.transform);
    }
}
