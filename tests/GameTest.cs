// Each test starts the example's game from a cleared world, a fresh save folder and a seeded Random.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "tower-test-" + Guid.NewGuid().ToString("N"));
    protected readonly List<string> Log = new List<string>();

    protected DataScript Data => DataScript.gameData;

    /// <summary>Launches the game from SplashScene and runs until SettingsMenu is up.</summary>
    protected void Launch(float seconds = 3f)
    {
        Host.Start(SaveFolder, Log.Add);
        UnityEngine.Random.InitState(7);
        Host.Wait(seconds);
    }

    /// <summary>The first tap opens a chest, the second takes its reward.</summary>
    protected static void OpenAndCollect()
    {
        Host.Tap(540, 960);
        Host.Wait(1f);
        Host.Tap(540, 960);
        Host.Wait(1f);
    }

    protected static T Find<T>(string objectName) where T : Component => Host.Find(objectName).GetComponent<T>();

    public void Dispose()
    {
        Assert.Empty(EngineLoop.Exceptions);
        foreach (string dir in new[] { SaveFolder, SaveFolder + "_cloud" })
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
    }
}
