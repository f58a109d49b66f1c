/*
 * Checks the main menu's start path, the mapping from level text to scene, and the way back to the
 * menu from a table. Levels load through a loading screen, so each test steps frames and waits a
 * few of them for the target scene's objects to appear.
 */
using UnityEngine;
using Xunit;
using static Game;

public class MenuTests
{
    [Fact]
    public void StartStoresTheChoicesAndLoadsTheLevelThroughTheLoadingScreen()
    {
        MainMenuController menu = Match.OpenMainMenu();
        Match.Pick(menu.blueTeamAIDropdown, "Cairo");
        Match.Pick(menu.redTeamAIDropdown, "Thebes");
        Match.Pick(menu.levelDropdown, "Skate Park");
        // The slider value counts minutes, so 2 is stored as 120 seconds.
        menu.timeSlider.value = 2f;
        menu.StartGame();
        Assert.Equal(("Cairo", "Thebes", 120f), (PlayerData.blueTeamAI, PlayerData.redTeamAI, PlayerData.timeLimitSecs));
        // One frame after StartGame the loading screen has replaced the menu, and the table
        // appears within five frames.
        UnityHost.Frame();
        Assert.NotNull(GameObject.Find("LoadScreen"));
        Assert.Null(GameObject.Find("MainMenu"));
        Assert.True(Match.RunUntil(() => GameObject.Find("TableManager") != null, 5));
    }

    [Fact]
    public void EachLevelTextLoadsItsSceneAndAnUnknownTextLoadsNothing()
    {
        foreach ((string level, string scene) in new[] { ("Lobby", "TouchTest1"), ("Wild West", "WildWestTB2"), ("Skate Park", "SkateTB2"), ("Viking Village", "VikingTB2") })
        {
            MainMenuController menu = Match.OpenMainMenu();
            // Each level registers a stub scene that makes a marker object, so finding the marker
            // proves that the right scene name was loaded.
            UnityHost.RegisterScene(scene, () => Scenes.Make("Loaded " + scene));
            Match.Pick(menu.levelDropdown, level);
            menu.StartGame();
            Assert.True(Match.RunUntil(() => GameObject.Find("Loaded " + scene) != null, 5), level);
        }
        MainMenuController unknown = Match.OpenMainMenu();
        Match.Pick(unknown.levelDropdown, "Moon");
        // An unknown level only prints a message: five frames later the menu is still up and no
        // loading screen has come.
        Assert.Contains("level not found", Output(unknown.StartGame));
        UnityHost.Frames(5);
        Assert.NotNull(GameObject.Find("MainMenu"));
        Assert.Null(GameObject.Find("LoadScreen"));
    }

    [Fact]
    public void QuitAndResetLoadTheMainMenuThroughTheLoadingScreenWithTimeRestored()
    {
        Table();
        PauseController pause = Match.Find<PauseController>("PauseMenu");
        pause.PauseGame();
        // Quitting from a paused game sets the time scale back to 1 at once, before the menu
        // loads.
        pause.QuitToMainMenu();
        Assert.Equal(1f, Time.timeScale);
        UnityHost.Frame();
        Assert.NotNull(GameObject.Find("LoadScreen"));
        Assert.True(Match.RunUntil(() => GameObject.Find("MainMenu") != null, 5));
        // ResetMainMenu reloads the menu scene: the menu is gone after one frame and back within
        // five.
        Match.Find<MainMenuController>("MainMenu").ResetMainMenu();
        UnityHost.Frame();
        Assert.Null(GameObject.Find("MainMenu"));
        Assert.True(Match.RunUntil(() => GameObject.Find("MainMenu") != null, 5));
    }
}
