using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using hdoplatform.domain;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the example's start with its own PlayerPrefs file, and plays typed commands.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string prefsPath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
    protected readonly StringWriter output = new StringWriter();
    readonly List<string> settings = new List<string>();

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

    /// <summary>Starts as a player whose last played level is level: the intro goes to it.</summary>
    protected void StartAt(int level)
    {
        File.WriteAllText(prefsPath, "LastPlayedLevel\tint\t" + level + "\n");
        Start();
        Play("wait 16");
        Assert.Equal(level, Scene);
    }

    /// <summary>Sets a setting (an environment variable the README lists) until the test ends.</summary>
    protected void Setting(string variable, string value)
    {
        Environment.SetEnvironmentVariable(variable, value);
        settings.Add(variable);
    }

    /// <summary>The key=value lines Remote Config fetches from now on.</summary>
    protected void RemoteConfig(string lines)
    {
        File.WriteAllText(prefsPath + ".rc", lines);
        Setting("FIREBASE_REMOTE_CONFIG", prefsPath + ".rc");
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

    /// <summary>Taps the centre of the object.</summary>
    protected void Tap(GameObject go)
    {
        Vector3[] corners = new Vector3[4];
        go.GetComponent<RectTransform>().GetWorldCorners(corners);
        Vector3 centre = (corners[0] + corners[2]) / 2f;
        Play(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", centre.x, centre.y));
    }

    /// <summary>The TAG's value once it is the expected one (Remote Config fetches off the main
    /// thread), or after a second of frames.</summary>
    protected static string Tag(string key, string expected)
    {
        string value = null;
        for (int i = 0; i < 50 && value != expected; i++)
        {
            Host.Frame();
            Thread.Sleep(20);
            value = AppController.Instance.TAGsManager.getTAGsValue(key);
        }
        return value;
    }

    protected static string Text(string name)
    {
        return GameObject.Find(name).GetComponent<Text>().text;
    }

    protected int Scene { get { return SceneManager.GetActiveScene().buildIndex; } }

    public void Dispose()
    {
        foreach (string variable in settings) Environment.SetEnvironmentVariable(variable, null);
        File.Delete(prefsPath);
        File.Delete(prefsPath + ".rc");
    }
}
