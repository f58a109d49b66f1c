/*
 * Checks the match clock on the scoreboard and how a match ends, by a goal or by time. Clock joins
 * the minute and second texts as m:ss. Over waits up to 10000 frames, which is 200 seconds at 0.02
 * s a frame, for the game-over screen.
 */
using UnityEngine;
using Xunit;
using static Game;

public class ClockTests
{
    static ClassicTableManager Manager => Match.Find<ClassicTableManager>("TableManager");

    static string Clock()
    {
        ClassicScoreboard board = Match.Find<ClassicScoreboard>("Scoreboard");
        return board.timeRightMins.text + ":" + board.timeRightSecs.text;
    }

    static bool Over() => Match.RunUntil(() => Manager.gameoverScreen.activeSelf, 10000);

    [Fact]
    public void ClockRunsOnlyInPlayAndAWinEndsTheGame()
    {
        Table("Player", "Monaco", 1f);
        // With a player on blue the clock holds at 1:00 until StartGame is called; after the
        // serve, 1.5 s of play shows 0:58.
        Seconds(2f);
        Assert.Equal("1:00", Clock());
        Manager.StartGame();
        Assert.True(Match.RunUntil(() => Ball.currentState == ClassicBall.ballState.inPlay, 100));
        Seconds(1.5f);
        Assert.Equal("0:58", Clock());
        // On this table one red goal ends the game as a win for blue.
        Match.IntoGoal(Ball, "red");
        Assert.True(Over());
        Assert.Equal("YOU WIN!", Manager.resutText.text);
        Assert.Equal(Manager.winSound, Assert.Single(Manager.GetComponent<AudioSource>().playedOneShots));
        Assert.Contains("OpponentLost", Match.Find<Animator>("Opponent").triggers);
        Assert.False(Match.Find<PauseController>("PauseMenu").pauseable);
        Assert.Equal(ClassicBall.ballState.postgame, Ball.currentState);
    }

    [Fact]
    public void ResultIsReadFromBluesSideAndSecondsShowTwoDigits()
    {
        // Runs the table twice: once with a blue goal, and once with no goal, so that time runs
        // out on a level score.
        foreach ((string goal, string text, string trigger) in new[] { ("blue", "YOU LOSE", "OpponentWon"), ("", "DRAW...", "OpponentLost") })
        {
            Table("Cairo", "Monaco", 0.1f);
            Assert.True(Match.RunUntil(() => Ball.currentState == ClassicBall.ballState.inPlay, 100));
            Seconds(1.5f);
            // A limit of 0.1 minutes is 6 seconds, and the seconds still show two digits, as in
            // 0:04.
            Assert.Equal("0:04", Clock());
            if (goal != "")
                Match.IntoGoal(Ball, goal);
            Assert.True(Over());
            Assert.Equal(text, Manager.resutText.text);
            // A loss and a draw both play the defeat sound.
            Assert.Equal(Manager.defeatSound, Assert.Single(Manager.GetComponent<AudioSource>().playedOneShots));
            Assert.Contains(trigger, Match.Find<Animator>("Opponent").triggers);
        }
    }
}
