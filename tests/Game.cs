using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one per process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the engine afresh through the example's host, with its own save folder.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Host.Install(SaveFolder);
        EngineHost.LogSink = _ => { };
    }

    /// <summary>A second start of the game on the same save, as a new process would make it.</summary>
    protected void Restart()
    {
        Host.Install(SaveFolder);
        EngineHost.LogSink = _ => { };
    }

    protected static bool RunUntil(Func<bool> cond, int frames = 3000) => EngineHost.RunUntil(cond, frames);

    protected static bool SceneIs(string name) => Host.ActiveScene == name;

    /// <summary>Leads into level's battle as the map does: the level chosen and parsed, then the loading scene.</summary>
    protected static void LoadLevel(int level)
    {
        Inventory.LoadInventory();
        TELROZOLevel.ClearLevelData();
        TELROZOLevel.selected_map = level;
        TELROZOLevel.ParseLevel();
        TELROZOLevelLoader.level_to_load = eTELROZOLevelNames._3_GameScene;
        EngineHost.LoadScene("_2_LoadScene");
    }

    public void Dispose()
    {
        EngineHost.Reset();
        try { Directory.Delete(SaveFolder, true); } catch (IOException) { }
    }
}
