/*
 * Runs one match from the command line: Match.Start loads the menu, picks both teams, the level
 * and the minutes, and waits for the table. Each argument after the fourth then scores one goal
 * through Match.Score. After that, frames run until the game-over screen shows, printing the clock
 * along the way.
 */
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;

/// <summary>
/// The start: dotnet run --project example -- BLUE RED LEVEL MINUTES [GOAL ...]
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length < 4)
        {
            Console.Error.WriteLine("usage: BLUE RED LEVEL MINUTES [red|blue ...], e.g. Player Thebes \"Wild West\" 1 red red blue");
            // The exit code is 2 for bad usage, 1 when no table loads and 0 after the game is
            // over.
            return 2;
        }
        if (!Match.Start(args[0], args[1], args[2], float.Parse(args[3], CultureInfo.InvariantCulture)))
        {
            Console.WriteLine("No match was started.");
            return 1;
        }
        ClassicTableManager manager = Match.Find<ClassicTableManager>("TableManager");
        ClassicScoreboard scoreboard = Match.Find<ClassicScoreboard>("Scoreboard");
        Console.WriteLine("Clock " + Clock(scoreboard));
        // The ready screen's start is pressed here only when "Player" is the blue team.
        if (args[0] == "Player")
        {
            Console.WriteLine("Pressing the ready screen's start.");
            manager.StartGame();
        }
        foreach (string goal in args.Skip(4))
        {
            Match.Score(goal);
            Console.WriteLine("Ball into the " + goal + " goal. Scoreboard (red over blue): " + scoreboard.scoreRight.text.Replace("\n", " / ") + ", clock " + Clock(scoreboard));
        }
        string shown = null;
        Match.RunUntil(() =>
        {
            string clock = Clock(scoreboard);
            // This prints only when the clock text changed and its seconds are a multiple of 30,
            // so 2:30 prints once and 2:29 never; shown is set every frame so a repeat doesn't
            // print.
            if (clock != shown && int.Parse(clock.Split(':')[1]) % 30 == 0)
                Console.WriteLine("Clock " + clock);
            shown = clock;
            return manager.gameoverScreen.activeSelf;
        }, 1000000);
        Console.WriteLine("Game over: " + manager.resutText.text);
        return 0;
    }

    static string Clock(ClassicScoreboard scoreboard) => scoreboard.timeRightMins.text + ":" + scoreboard.timeRightSecs.text;
}
