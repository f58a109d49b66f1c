/*
 * Exercises each opponent AI by building a table, placing the ball with a position and velocity,
 * calling ProcessInput, and reading back the sticks, slide targets and speed scales it left on the
 * rods. FreshTable zeroes every rod of both teams first, so any value read afterwards came from
 * the AI under test. Two subclasses take the chance out: ExactNeapolis drops its tracking error,
 * and HeldYSanMarino fixes its y sticks behind long decision timers. Several tests repeat a case
 * for red with x mirrored, to check that each team plays in its own frame.
 */
using UnityEngine;
using Xunit;
using static Game;

public class AiTests
{
    // Neapolis with no tracking error, so its intercept can be checked exactly.
    class ExactNeapolis : NeapolisAI
    {
        /// <summary>
        /// Zero error makes the intercept exact, so the tests below can check targets with Near
        /// instead of a wide range.
        /// </summary>
        public ExactNeapolis(bool isRed) : base(isRed) { zTrackMaxError = 0f; }
    }

    // San Marino whose y decisions wait, holding 0.5 on both sticks.
    class HeldYSanMarino : SanMarinoAI
    {
        public HeldYSanMarino(bool isRed) : base(isRed)
        {
            // Timers of 100 seconds are far beyond the 0.02 + 1 + 1 seconds the test feeds in, so
            // the 0.5 set here is what both y checks expect.
            leftStickAI.y = rightStickAI.y = 0.5f;
            nextDecisionLeftYTimer = nextDecisionRightYTimer = 100f;
        }
    }

    /// <summary>
    /// Rod tags are team + position + "Rod", e.g. "Blue" + "Goalie" + "Rod" gives BlueGoalieRod.
    /// </summary>
    static readonly string[] Positions = { "Goalie", "Defence", "Midfield", "Forwards" };

    // A table whose rods hold no decision yet.
    static void FreshTable()
    {
        Table();
        foreach (string team in new[] { "Blue", "Red" })
            foreach (string position in Positions)
            {
                // Zero sticks and a zero target mean that any nonzero value seen after
                // ProcessInput was set by the AI.
                Rod(team + position + "Rod").SetSticks(0f, 0f);
                Rod(team + position + "Rod").SetRodTargetTrans(0f);
            }
    }

    /// <summary>
    /// Defaults to the rotation speed scale; pass "moveSpeedScale" to read the slide speed instead.
    /// </summary>
    static float Scale(string tag, string field = "rotateSpeedScale") => Get<float>(Rod(tag), field);

    [Fact]
    public void MonacoSendsRandomSticksToRodPairs()
    {
        FreshTable();
        // An AI made with false drives the blue rods, and the pairing checked below is goalie with
        // midfield and defence with forwards.
        new MonacoAI(false).ProcessInput(0.02f);
        Assert.True(Rod("BlueGoalieRod").StickControlled && Rod("BlueForwardsRod").StickControlled);
        Assert.Equal(Stick("BlueGoalieRod"), Stick("BlueMidfieldRod"));
        Assert.Equal(Stick("BlueDefenceRod"), Stick("BlueForwardsRod"));
        Assert.NotEqual(Stick("BlueGoalieRod"), Stick("BlueDefenceRod"));
        Between(-1f, 1f, Get<float>(Rod("BlueGoalieRod"), "stickY"));
    }

    [Fact]
    public void SanMarinoStrikesWithRodsWhoseZoneHoldsTheBall()
    {
        FreshTable();
        // With the ball where Table leaves it, midfield and goalie strike (stick 0.7 to 1) while
        // defence stays below the strike range.
        new SanMarinoAI(false).ProcessInput(0.02f);
        Between(0.7f, 1f, Stick("BlueMidfieldRod"));
        Between(0.7f, 1f, Stick("BlueGoalieRod"));
        Between(-0.7f, 0.3f, Stick("BlueDefenceRod"));
    }

    [Fact]
    public void CairoPicksRandomTargetsAndSpeeds()
    {
        FreshTable();
        // Cairo only slides, so StickControlled stays false and its random choices show up in the
        // target and both speed scales.
        new CairoAI(false).ProcessInput(0.02f);
        Assert.False(Rod("BlueGoalieRod").StickControlled);
        Assert.Equal(Target("BlueGoalieRod"), Target("BlueMidfieldRod"));
        Between(-0.7f, 0.7f, Target("BlueGoalieRod"));
        Assert.NotEqual(0f, Target("BlueDefenceRod"));
        Between(0.2f, 0.7f, Scale("BlueGoalieRod"));
        Between(0.2f, 0.7f, Scale("BlueForwardsRod", "moveSpeedScale"));
    }

    [Fact]
    public void ThebesStrikesAndSlidesWithTheNearerRodOnly()
    {
        FreshTable();
        // Goalie and defence must keep the zeros FreshTable gave them, which shows that only
        // midfield and forwards acted.
        new ThebesAI(false).ProcessInput(0.02f);
        Between(0.7f, 1f, Stick("BlueMidfieldRod"));
        Between(0.7f, 1f, Scale("BlueMidfieldRod"));
        Between(-0.7f, 0.7f, Stick("BlueForwardsRod"));
        Assert.NotEqual(0f, Target("BlueMidfieldRod"));
        Assert.Equal((0f, 0f, 0f, 0f), (Stick("BlueGoalieRod"), Stick("BlueDefenceRod"), Target("BlueGoalieRod"), Target("BlueDefenceRod")));
    }

    [Fact]
    public void StrikeZonesAreMirroredForRedAndEndWhereTheySay()
    {
        FreshTable();
        // Red plays with x mirrored, so its strike shows as a stick from -1 to -0.7, where blue's
        // would be 0.7 to 1.
        Place(new Vector3(-0.4f, 1f, 0f), Vector3.zero);
        new ThebesAI(true).ProcessInput(0.02f);
        Between(-1f, -0.7f, Stick("RedMidfieldRod"));
        Between(0.7f, 1f, Scale("RedMidfieldRod"));
        // Clearing red midfield first means the strike checked below comes from San Marino alone.
        Rod("RedMidfieldRod").SetSticks(0f, 0f);
        Place(new Vector3(-0.8f, 1f, 0f), Vector3.zero);
        HeldYSanMarino sanMarino = new HeldYSanMarino(true);
        sanMarino.ProcessInput(0.02f);
        Between(-1f, -0.7f, Stick("RedMidfieldRod"));
        // A red AI must leave the blue rods at zero.
        Assert.Equal(0f, Stick("BlueMidfieldRod"));
        // Red mirrors x alone: the held y reaches both stick pairs unchanged, decision after decision.
        for (int decision = 0; decision < 2; decision++, sanMarino.ProcessInput(1f))
            Assert.Equal((0.5f, 0.5f), (Get<float>(Rod("RedMidfieldRod"), "stickY"), Get<float>(Rod("RedDefenceRod"), "stickY")));
        // Blue midfield's zone runs from -0.3 to 0.5: -0.29 and 0.49 fall inside and strike, while
        // -0.31 and 0.51 fall outside.
        foreach ((float x, bool strike) in new[] { (-0.31f, false), (-0.29f, true), (0.49f, true), (0.51f, false) })
        {
            Place(new Vector3(x, 1f, 0f), Vector3.zero);
            new ThebesAI(false).ProcessInput(0.02f);
            Assert.Equal(strike, Scale("BlueMidfieldRod") >= 0.7f);
        }
        // Each case uses a new KladnoAI, so no zone carries over; x speed -20 gives 1.5 to 5,
        // while 3 gives the narrow 0.5 to 0.5.
        foreach ((float velocityX, float near, float far) in new[] { (-20f, 1.5f, 5f), (3f, 0.5f, 0.5f) })
        {
            Place(Vector3.zero, new Vector3(velocityX, 0f, 0f));
            KladnoAI kladno = new KladnoAI(false);
            kladno.ProcessInput(0.02f);
            Assert.Equal((near, far), (Get<float>(kladno, "strikeZoneMin"), Get<float>(kladno, "strikeZoneMax")));
        }
    }

    [Fact]
    public void NeapolisSlidesThePlayerNearestTheInterceptThere()
    {
        FreshTable();
        // Midfield and forwards both get -0.7833, while goalie keeps the zero from FreshTable.
        Place(new Vector3(-0.5f, 1f, 0f), new Vector3(2f, 0f, 1f));
        new ExactNeapolis(false).ProcessInput(0.02f);
        Near(-0.7833f, Target("BlueMidfieldRod"));
        Near(-0.7833f, Target("BlueForwardsRod"));
        Assert.Equal(0f, Target("BlueGoalieRod"));
    }

    [Fact]
    public void NeapolisMirrorsRedFallsBackOffTheTableAndWaitsForSpeed()
    {
        FreshTable();
        // Negating x and z of both position and velocity for red gives the negated target, 0.7833.
        Place(new Vector3(0.5f, 1f, 0f), new Vector3(-2f, 0f, -1f));
        new ExactNeapolis(true).ProcessInput(0.02f);
        Near(0.7833f, Target("RedMidfieldRod"));
        // With x speed only 0.1 against z speed 2, the intercept lands far off the table at
        // 10.9167, and that value reaches the target unchanged.
        Place(new Vector3(-0.5f, 1f, 0f), new Vector3(0.1f, 0f, 2f));
        new ExactNeapolis(false).ProcessInput(0.02f);
        Near(10.9167f, Target("BlueMidfieldRod"));
        // A ball moving toward negative x and a ball with no x speed both leave the target at
        // 0.25.
        Place(new Vector3(-0.5f, 1f, 0f), new Vector3(-2f, 0f, 1f));
        new ExactNeapolis(false).ProcessInput(0.02f);
        Near(0.25f, Target("BlueMidfieldRod"));
        Place(new Vector3(-0.5f, 1f, 0f), new Vector3(0f, 0f, 1f));
        new ExactNeapolis(false).ProcessInput(0.02f);
        Near(0.25f, Target("BlueMidfieldRod"));
    }

    [Fact]
    public void MilanTracksWithItsOwnZoneErrorAndSpeed()
    {
        FreshTable();
        Place(new Vector3(-0.5f, 1f, 0f), new Vector3(2f, 0f, 1f));
        new MilanAI(false).ProcessInput(0.02f);
        // The range allows for Milan's zone error around the intercept that ExactNeapolis puts at
        // -0.7833 for the same ball.
        Between(-1.36f, -0.35f, Target("BlueMidfieldRod"));
        Between(0.8f, 1f, Scale("BlueMidfieldRod", "moveSpeedScale"));
        Between(0.9f, 1f, Stick("BlueMidfieldRod"));
    }

    [Fact]
    public void KladnoWidensItsStrikeZoneWithTheBallsSpeed()
    {
        // The same ball in each team's own frame: red's is blue's mirrored.
        foreach ((bool red, float side, string rod) in new[] { (false, 1f, "BlueMidfieldRod"), (true, -1f, "RedMidfieldRod") })
        {
            FreshTable();
            Place(new Vector3(0.9f * side, 1f, 0f), new Vector3(-5.25f * side, 0f, 0f));
            KladnoAI kladno = new KladnoAI(red);
            kladno.ProcessInput(0.02f);
            // Speed 5.25 gives the zone 1 to 2.75 in either team's frame.
            Assert.Equal((1f, 2.75f), (Get<float>(kladno, "strikeZoneMin"), Get<float>(kladno, "strikeZoneMax")));
            // A second call with a 1 second step brings the strike, which shows as a stick of 0.9
            // to 1 once multiplied by side.
            kladno.ProcessInput(1f);
            Between(0.9f, 1f, side * Stick(rod));
        }
    }
}
