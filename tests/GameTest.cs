using System;
using System.IO;
using UnityEngine;
using Xunit;

// The stand-in keeps one world in static state: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Gives each test fresh PlayerPrefs in a file of its own, starts the game the way the example
/// does, and fails a test whose game code threw inside a message.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly string prefs = Path.GetTempFileName();

    protected GameTest()
    {
        Debug.unityLogger.logEnabled = false;
        PlayerPrefs.FilePath = prefs;
        Engine.Reset();
    }

    protected static GameCtrl Ctrl
    {
        get { return GameCtrl.Instance; }
    }

    protected static void Boot()
    {
        Program.Boot();
    }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Run(command);
        }
    }

    /// <summary>Starts the game and plays level 1-1 from the menus, as a player would.</summary>
    protected static void PlayFirstLevel()
    {
        Boot();
        Run("click playButton", "click button 1", "click itemButton 1");
    }

    protected static T Find<T>(string name) where T : Component
    {
        return Program.Find(name).GetComponent<T>();
    }

    public void Dispose()
    {
        File.Delete(prefs);
        Assert.Empty(Engine.Errors);
    }
}
