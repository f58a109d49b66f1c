using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// What a person and the physics do: menu picks and presses, frames of 0.02 s, and the contacts that
/// send the ball into a goal.
/// </summary>
public static class Match
{
    // A fresh player with the scenes registered and the main menu loaded.
    public static MainMenuController OpenMainMenu()
    {
        UnityHost.Reset();
        Scenes.Register();
        SceneManager.LoadScene(Loader.Scene.MainMenu.ToString());
        UnityHost.Frame();
        return GameObject.Find("MainMenu").GetComponent<MainMenuController>();
    }

    // Picks the option with this text; a text the list lacks is added, as a scene could hold it.
    public static void Pick(Dropdown dropdown, string text)
    {
        dropdown.value = dropdown.options.FindIndex(option => option.text == text);
        if (dropdown.value < 0)
        {
            dropdown.options.Add(new Dropdown.OptionData(text));
            dropdown.value = dropdown.options.Count - 1;
        }
    }

    // Picks the teams, the level and the minutes, presses Start and runs frames until the level's
    // table has started. False when no table loads.
    public static bool Start(string blue, string red, string level, float minutes)
    {
        MainMenuController menu = OpenMainMenu();
        Pick(menu.blueTeamAIDropdown, blue);
        Pick(menu.redTeamAIDropdown, red);
        Pick(menu.levelDropdown, level);
        menu.timeSlider.value = minutes;
        menu.StartGame();
        if (!RunUntil(() => GameObject.Find("TableManager") != null, 50))
            return false;
        UnityHost.Frame();
        return true;
    }

    public static bool RunUntil(Func<bool> done, int maxFrames)
    {
        for (int i = 0; i < maxFrames && !done(); i++)
            UnityHost.Frame();
        return done();
    }

    public static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    // A player of the given team touches the ball.
    public static void Touch(ClassicBall ball, string team, float speed = 3f)
    {
        Collider player = GameObject.FindGameObjectsWithTag(team + "Player").First().GetComponent<Collider>();
        ball.gameObject.SendMessage("OnCollisionEnter", UnityHost.Contact(player, new Vector3(speed, 0f, 0f)));
    }

    public static void IntoGoal(ClassicBall ball, string goal) =>
        ball.gameObject.SendMessage("OnTriggerEnter", Find<Collider>(goal == "red" ? "GoalRed" : "GoalBlue"));

    // Once the ball is in play: touched by the team that scores, then sent into the goal.
    public static void Score(string goal)
    {
        ClassicBall ball = Find<ClassicBall>("MainBall");
        RunUntil(() => ball.currentState == ClassicBall.ballState.inPlay, 500);
        UnityHost.Frames(25);
        Touch(ball, goal == "red" ? "Blue" : "Red");
        UnityHost.Frame();
        IntoGoal(ball, goal);
    }
}
