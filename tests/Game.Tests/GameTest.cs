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

    protected void Start()
    {
        Player.Start();
    }

    protected void Play(params string[] commands)
    {
        foreach (string command in commands) Player.Run(command, output);
    }

    protected int Scene { get { return SceneManager.GetActiveScene().buildIndex; } }

    public void Dispose()
    {
        File.Delete(prefsPath);
    }
}
