using System;
using System.IO;
using hdoplatform.domain;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the example's start with its own PlayerPrefs file, and plays typed commands.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string prefsPath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
    protected readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefsPath);
    }

    /// <summary>Starts as a player who has seen the first level's tutorials, unless tutorials is set.</summary>
    protected void Start(bool tutorials = false)
    {
        Player.Start();
        // Unity seeds Random anew each run; the tests fix the seed so every run plays the same.
        UnityEngine.Random.InitState(1);
        if (tutorials) return;
        foreach (string key in new[] { "HintInfoPanelShown", "zoomInfoPanelWasShown", "mapInfoPanelShown" })
            PlayerPrefs.SetInt(key, 1);
    }

    protected void Play(params string[] commands)
    {
        foreach (string command in commands) Player.Run(command, output);
    }

    /// <summary>Plays the commands and returns what the stand-ins printed ([Ad], [OpenURL], [Quit]).</summary>
    protected string Printed(params string[] commands)
    {
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        try { Play(commands); }
        finally { Console.SetOut(console); }
        return printed.ToString();
    }

    protected int Scene { get { return SceneManager.GetActiveScene().buildIndex; } }

    public void Dispose()
    {
        File.Delete(prefsPath);
    }
}
