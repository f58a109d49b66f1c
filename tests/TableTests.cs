/*
 * Checks how ClassicTableManager starts a match and picks the controller for each team from its
 * name. The controllers are read from the manager's non-public fields through Get and compared by
 * their type names.
 */
using UnityEngine;
using Xunit;
using static Game;

public class TableTests
{
    static ClassicTableManager Manager => Match.Find<ClassicTableManager>("TableManager");

    [Fact]
    public void PlayerBlueWaitsForStartAndAnAiBlueStartsAtOnce()
    {
        Table("Player");
        PauseController pause = Match.Find<PauseController>("PauseMenu");
        // With a player on blue the ready screen waits and pausing is off until StartGame, which
        // serves the ball and triggers the opponent's game start; an AI on blue skips the wait.
        Assert.True(Manager.readyScreen.enabled);
        Assert.False(pause.pauseable);
        Assert.Equal(ClassicBall.ballState.pregame, Ball.currentState);
        Manager.StartGame();
        Assert.False(Manager.readyScreen.enabled);
        Assert.True(pause.pauseable);
        Assert.Equal(ClassicBall.ballState.resetting, Ball.currentState);
        Assert.Contains("gameStarted", Match.Find<Animator>("Opponent").triggers);

        Table("Cairo");
        Assert.False(Manager.readyScreen.enabled);
        Assert.Equal(ClassicBall.ballState.resetting, Ball.currentState);
    }

    [Fact]
    public void EachTeamNamePicksItsController()
    {
        // Each listed team name gets its own AI type, while Player and the unlisted name Anyone
        // get the VR handle controller.
        foreach ((string name, string controller) in new[] { ("Monaco", "MonacoAI"), ("San Marino", "SanMarinoAI"), ("Cairo", "CairoAI"), ("Thebes", "ThebesAI"),
            ("Neapolis", "NeapolisAI"), ("Milan", "MilanAI"), ("Kladno", "KladnoAI"), ("Player", "VrHandlesInputter"), ("Anyone", "VrHandlesInputter") })
        {
            Table(name);
            Assert.Equal(controller, Get<ControlInputter>(Manager, "blueController").GetType().Name);
        }
        Table("Player", "Milan");
        Assert.IsType<MilanAI>(Get<ControlInputter>(Manager, "redController"));
        Table("Cairo", "Player");
        // A Cairo blue against a player red runs for 0.1 s without printing any exception.
        Assert.DoesNotContain("Exception", Output(() => Seconds(0.1f)));
    }
}
