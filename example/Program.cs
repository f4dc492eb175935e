using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: plays the game from an input script, one command a line ("#" starts a comment):
/// "SECONDS NAME VALUE" holds an axis or button until changed, "SECONDS key K" presses key K once,
/// "SECONDS click NAME" presses that UI button and "SECONDS quit" ends. Prints each log line, each
/// scene load and, once a second of game time, a status line.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length != 1)
        {
            Console.Error.WriteLine("usage: dotnet run --project example -- SCRIPT");
            return 2;
        }
        Game.Start();
        Run(File.ReadAllText(args[0]), Console.WriteLine);
        return 0;
    }

    // Steps the loop through the script, until "quit" or its last line.
    public static void Run(string script, Action<string> status)
    {
        List<(float time, string[] words)> commands = new List<(float, string[])>();
        foreach (string raw in script.Split('\n'))
        {
            string line = raw.Split('#')[0].Trim();
            if (line.Length > 0)
            {
                string[] words = line.Split((char[])null, 3, StringSplitOptions.RemoveEmptyEntries);
                commands.Add((float.Parse(words[0], CultureInfo.InvariantCulture), words.Skip(1).ToArray()));
            }
        }
        commands = commands.OrderBy(c => c.time).ToList();
        int next = 0;
        while (next < commands.Count)
        {
            for (; next < commands.Count && commands[next].time <= Time.time + 1e-4f; next++)
            {
                string[] words = commands[next].words;
                if (words[0] == "quit")
                    return;
                if (words[0] == "key")
                    Host.PressKey(words[1]);
                else if (words[0] == "click")
                    Host.Click(words[1]);
                else
                    Host.SetAxis(words[0], float.Parse(words[1], CultureInfo.InvariantCulture));
            }
            Host.Step();
            if (Mathf.Round(Time.time * 50f) % 50f == 0f && status != null)
                status(Status());
        }
    }

    public static string Status()
    {
        string head = string.Format(CultureInfo.InvariantCulture, "[{0:F2}] ", Time.time);
        GameMaster gameMaster = GameObject.Find("GameMaster").GetComponent<GameMaster>();
        if (GameObject.Find("MapCenter") == null)
        {
            MainMenu menu = GameObject.Find("Canvas").GetComponent<MainMenu>();
            return head + "menu | P1 \"" + menu.player1txt.text + "\" | P2 \"" + menu.player2txt.text + "\" | winner \"" + menu.winnerTxt.text
                + "\" | showcase " + Model(menu.showcase1) + ", " + Model(menu.showcase2);
        }
        string shown = string.Join(" ", new[] { "CR", "C3", "C2", "C1" }.Select(n => GameObject.Find(n).GetComponent<Text>()).Where(t => t.enabled).Select(t => t.text));
        string line = head + "Space | started " + gameMaster.gameStartedReal + " | countdown \"" + shown + "\"";
        Reticles reticles = GameObject.Find("Canvas").GetComponent<Reticles>();
        for (int player = 1; player <= 2; player++)
        {
            MonoBehaviour ship = Ship(player);
            if (ship == null)
                continue;
            Dictionary<string, float> bars = Bars(ship);
            line += string.Format(CultureInfo.InvariantCulture, " | P{0} type {1} at {2} speed {3:F1} bars special {4:F0} bullets {5:F0} hp {6:F0} speed {7:F0} marker {8} dist \"{9}\" warnings {10}",
                player, Array.IndexOf(Game.ShipTypes, ship.GetType()) + 1, ship.transform.position, (float)((dynamic)ship).speed,
                Bar(bars, "special"), Bar(bars, "bullets"), Bar(bars, "hp"), Bar(bars, "speed"),
                MarkerDrawn(ship) ? "yes" : "no", GameObject.FindWithTag("DisTxt" + player).GetComponent<Text>().text,
                (player == 1 ? reticles.warningT1 : reticles.warningB1).activeSelf ? "on" : "off");
        }
        return line + " | bullets " + UnityEngine.Object.FindObjectsOfType<Bala>().Length + " asteroids " + UnityEngine.Object.FindObjectsOfType<Asteroid>().Length;
    }

    // The controller of the ship a spawn point made, or null.
    public static MonoBehaviour Ship(int player)
    {
        GameObject spawn = GameObject.Find("SpawnP" + player);
        if (spawn == null || spawn.transform.childCount == 0)
            return null;
        GameObject ship = spawn.transform.GetChild(0).gameObject;
        return Game.ShipTypes.Select(t => ship.GetComponent(t)).OfType<MonoBehaviour>().FirstOrDefault();
    }

    // The widths of the HUD bars the ship's OnGUI drew this frame, by texture.
    public static Dictionary<string, float> Bars(MonoBehaviour ship)
    {
        Dictionary<string, float> bars = new Dictionary<string, float>();
        foreach (Draw draw in Host.Draws.Where(d => d.owner == ship))
        {
            string name = draw.texture == null || draw.texture.name.StartsWith("special") ? "special" : draw.texture.name;
            if (!name.StartsWith("crosshair"))
                bars[name] = draw.rect.width;
        }
        return bars;
    }

    static float Bar(Dictionary<string, float> bars, string name) { return bars.TryGetValue(name, out float width) ? width : float.NaN; }

    public static bool MarkerDrawn(MonoBehaviour ship)
    {
        return Host.Draws.Any(d => d.owner == ship && d.texture != null && d.texture.name == "crosshairEnemy");
    }

    static string Model(Transform showcase)
    {
        return string.Join("+", Enumerable.Range(0, showcase.childCount).Select(i => showcase.GetChild(i).name));
    }
}
