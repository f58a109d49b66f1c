/*
 * Checks the ClassicBall life cycle on a Cairo table by stepping frames and reading the ball's
 * state, particle counts, scoreboard text, played sounds and animator triggers. Each test starts
 * from Table, which reseeds the random generator and starts a fresh match, so the timings it
 * asserts repeat from run to run. The tests cover the serve, the countdown for an untouched ball,
 * scoring, and the multiball burst that hard touches launch.
 */
using System;
using UnityEngine;
using Xunit;
using static Game;

public class BallTests
{
    /// <summary>
    /// Reads the particle count of a named effect; the tests treat it as a tally of how often that
    /// effect has played, so 0 means not yet and 2 means twice.
    /// </summary>
    static int Effect(string name) => Match.Find<ParticleSystem>(name).particleCount;

    /// <summary>
    /// Steps frames until the main ball is in play and fails the test if that takes more than 200
    /// frames, which is 4 seconds at 0.02 s a frame.
    /// </summary>
    static void InPlay() => Assert.True(Match.RunUntil(() => Ball.currentState == ClassicBall.ballState.inPlay, 200));

    [Fact]
    public void ServeWaitsThenLaunchesAcrossTheCentreAndAScoredBallServesAgain()
    {
        Table("Cairo");
        Rigidbody body = Ball.GetComponent<Rigidbody>();
        // Before the serve the ball hangs without gravity, and its spot lies in a band on either
        // side of the table, so only the sizes of x and z are bounded.
        Assert.False(body.useGravity);
        Between(1.7f, 2.3f, Math.Abs(body.position.x));
        Between(1.2f, 1.8f, Math.Abs(body.position.z));
        float servedX = body.position.x;
        // The ball is still resetting at 0.9 s and in play by 1.1 s, so the launch falls between
        // the two; it then heads for the other side, so a ball served at x = 2 must have a
        // negative x velocity.
        Seconds(0.9f);
        Assert.Equal(ClassicBall.ballState.resetting, Ball.currentState);
        Seconds(0.2f);
        Assert.Equal(ClassicBall.ballState.inPlay, Ball.currentState);
        Assert.True(body.useGravity);
        Assert.Equal(-Math.Sign(servedX), Math.Sign(body.velocity.x));

        Match.IntoGoal(Ball, "red");
        // After a goal the ball stays in the goal for about two seconds and then resets for about
        // a second before the next serve.
        Seconds(1.9f);
        Assert.Equal(ClassicBall.ballState.inGoal, Ball.currentState);
        Seconds(0.2f);
        Assert.Equal(ClassicBall.ballState.resetting, Ball.currentState);
        Seconds(1f);
        Assert.Equal(ClassicBall.ballState.inPlay, Ball.currentState);
    }

    [Fact]
    public void UntouchedBallFiresTheCountdownThenServesAgainAndATouchRestartsIt()
    {
        Table("Cairo");
        InPlay();
        // The first countdown effect fires about 3 s after the ball goes into play, and each later
        // one fires a second after the one before.
        Seconds(2.9f);
        Assert.Equal(0, Effect("BTO3"));
        Seconds(0.2f);
        Assert.Equal((1, 0), (Effect("BTO3"), Effect("BTO2")));
        Seconds(1f);
        Assert.Equal((1, 0), (Effect("BTO2"), Effect("BTO1")));
        Seconds(1f);
        Assert.Equal(1, Effect("BTO1"));
        Assert.Equal(ClassicBall.ballState.inPlay, Ball.currentState);
        // A second after the last countdown effect, the untouched ball is served again.
        Seconds(1f);
        Assert.Equal(ClassicBall.ballState.resetting, Ball.currentState);

        InPlay();
        Seconds(5f);
        // Two seconds after a touch the ball is still in play, and the first effect has fired
        // twice in all, once for each serve.
        Match.Touch(Ball, "Red");
        Seconds(2f);
        Assert.Equal(ClassicBall.ballState.inPlay, Ball.currentState);
        Assert.Equal(2, Effect("BTO3"));
    }

    [Fact]
    public void GoalsScoreForTheOtherTeamWithSoundParticlesAndTheOpponentsReaction()
    {
        Table("Cairo");
        TMPro.TextMeshProUGUI score = Match.Find<ClassicScoreboard>("Scoreboard").scoreRight;
        // A goal scored while the ball is not yet in play leaves the score text unset.
        Match.IntoGoal(Ball, "red");
        Assert.Null(score.text);
        InPlay();
        Match.IntoGoal(Ball, "red");
        Assert.Equal("0\n1", score.text);
        // The goal effect shows five particles, and exactly one sound plays, the goal sound.
        Assert.Equal(5, Effect("GoalEffect"));
        Assert.Equal(Ball.goalSound, Assert.Single(Ball.GetComponent<AudioSource>().playedOneShots));
        InPlay();
        Match.IntoGoal(Ball, "blue");
        Assert.Equal("1\n1", score.text);
        Assert.Equal(new[] { "gameStarted", "conceededGoal", "scoredGoal" }, Match.Find<Animator>("Opponent").triggers);
    }

    [Fact]
    public void HardTouchesLaunchTheChildBallsWhichScoreAndEndTheBurst()
    {
        Table("Cairo");
        InPlay();
        ClassicBall child1 = Ball.multiBall1.GetComponent<ClassicBall>();
        ClassicBall child2 = Ball.multiBall2.GetComponent<ClassicBall>();
        Assert.False(child1.gameObject.activeSelf);
        // A touch at 50 leaves multiball off and one at 80 turns it on, which plays the start
        // sound and shows both children; the second child is in play one frame later.
        Match.Touch(Ball, "Blue", 50f);
        Assert.False(Ball.multiBallActive);
        Match.Touch(Ball, "Blue", 80f);
        Assert.True(Ball.multiBallActive);
        Assert.Contains(Ball.multiBallStart, Ball.GetComponent<AudioSource>().playedOneShots);
        Assert.True(child1.gameObject.activeSelf && child2.gameObject.activeSelf);
        UnityHost.Frame();
        Assert.Equal(ClassicBall.ballState.inPlay, child2.currentState);

        TMPro.TextMeshProUGUI score = Match.Find<ClassicScoreboard>("Scoreboard").scoreRight;
        // A child that scores counts its goal and is hidden while the burst goes on; a goal by the
        // main ball ends the burst, hides the other child and zeroes the energy.
        Match.IntoGoal(child1, "red");
        Assert.Equal("0\n1", score.text);
        Assert.False(child1.gameObject.activeSelf);
        Assert.True(Ball.multiBallActive);

        Match.IntoGoal(Ball, "blue");
        Assert.Equal("1\n1", score.text);
        Assert.False(child2.gameObject.activeSelf);
        Assert.True(Ball.gameObject.activeSelf);
        Assert.False(Ball.multiBallActive);
        Assert.Equal(0f, Ball.multiBallEnergy);
    }
}
