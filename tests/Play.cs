using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game as the start does: example/'s scenes, the stand-in's loop and input scripts.
/// </summary>
static class Play
{
    public static List<string> Log = new List<string>();

    // A new game in the menu, after its first frame.
    public static void Menu()
    {
        Log = new List<string>();
        Host.Output = Log.Add;
        Game.Start();
        Host.Step();
    }

    // A new game in "Space" with the chosen ships, run until the ships are let go.
    public static void Space(int ship1, int ship2)
    {
        Menu();
        Launch(ship1, ship2);
    }

    // From the menu: picks the ships, presses Play and runs until the ships are let go.
    public static void Launch(int ship1, int ship2)
    {
        Run("0 click P1 Ship " + ship1 + "\n0 click P2 Ship " + ship2 + "\n0.1 click Play");
        Until(() => Master.gameStartedReal, 20f);
    }

    // Runs an input script whose times count from now, until its last line.
    public static void Run(string script)
    {
        float now = Time.time;
        Program.Run(string.Join("\n", script.Split('\n').Select(line =>
        {
            string[] words = line.Trim().Split(' ', 2);
            return (float.Parse(words[0], CultureInfo.InvariantCulture) + now).ToString(CultureInfo.InvariantCulture) + " " + words[1];
        })), null);
    }

    // Steps until the condition holds, for at most the given seconds.
    public static void Until(System.Func<bool> condition, float seconds)
    {
        for (float end = Time.time + seconds; !condition() && Time.time < end;)
            Host.Step();
    }

    public static void Seconds(float seconds)
    {
        for (float end = Time.time + seconds - 1e-4f; Time.time < end;)
            Host.Step();
    }

    public static GameMaster Master { get { return GameObject.Find("GameMaster").GetComponent<GameMaster>(); } }
    public static MainMenu MainMenu { get { return GameObject.Find("Canvas").GetComponent<MainMenu>(); } }
    public static dynamic Ship(int player) { return Program.Ship(player); }
    public static GameObject Find(string name) { return GameObject.Find(name); }
    public static Text Label(string name) { return GameObject.Find(name).GetComponent<Text>(); }

    // The width of one of the player's HUD bars: special, bullets, hp or speed.
    public static float Bar(int player, string bar) { return Program.Bars(Program.Ship(player))[bar]; }
}
