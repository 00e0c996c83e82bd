/*
 * Runs one Player with the console redirected into a buffer, so each Type returns only the screen
 * those commands printed; Debug.Log output on standard error is discarded. The console, the engine
 * statics and the save file are shared, so tests run one at a time.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One run of the player, typed to as a person would, with the screen it prints.
public class Session
{
    readonly StringWriter screen = new StringWriter();
    readonly Player player;

    public Session()
    {
        Console.SetOut(screen);
        Console.SetError(TextWriter.Null);
        player = new Player();
    }

    /// <summary>
    /// Deletes the save file first, so only the given keys are saved.
    /// </summary>
    public static Session Saved(params (string key, int value)[] saves)
    {
        File.Delete("playerprefs.txt");
        foreach ((string key, int value) in saves)
        {
            PlayerPrefs.SetInt(key, value);
        }
        return new Session();
    }

    /// <summary>
    /// Each wait of 63 seconds, or 83 after stage 3, moves on to the next stage only if the stats
    /// pass the stage before it.
    /// </summary>
    public static Session AtStage(int stage, int eachStat)
    {
        Session session = Saved(("jjam", eachStat), ("vibe", eachStat), ("laugh", eachStat), ("confidence", eachStat));
        session.Type("click", "press Button_TurnEnd");
        for (int passed = 1; passed < stage; passed++)
        {
            session.Type(passed == 3 ? "wait 83" : "wait 63");
        }
        return session;
    }

    public string Type(params string[] lines)
    {
        screen.GetStringBuilder().Clear();
        foreach (string line in lines)
        {
            player.Type(line);
        }
        return screen.ToString();
    }

    /// <summary>
    /// Takes the last matching line, so the newest screen in a multi-command output wins.
    /// </summary>
    public static string Line(string screen, string name)
    {
        return screen.Split('\n').Last(line => line.StartsWith(name + ": ")).Trim();
    }

    public static float Fill(string screen)
    {
        return float.Parse(Regex.Match(Line(screen, "Image_Gaze"), "fill (\\S+)").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
    }
}
