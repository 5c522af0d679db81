using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in is one per process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the engine afresh through the example's host, with its own save folder.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));

    protected GameTest() => Restart();

    /// <summary>A second start of the game on the same save, as a new process would make it.</summary>
    protected void Restart()
    {
        Host.Install(SaveFolder);
        EngineHost.LogSink = _ => { };
    }

    protected static bool RunUntil(Func<bool> cond, int frames = 3000) => EngineHost.RunUntil(cond, frames);

    protected static bool SceneIs(string name) => Host.ActiveScene == name;

    protected static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    /// <summary>A tap on the button: its click event raised.</summary>
    protected static void Click(GameObject button) => button.GetComponent<Button>().onClick.Invoke();

    /// <summary>A tap on the button named button among under's children (inactive ones too).</summary>
    protected static void Click(Component under, string button) => under.GetComponentsInChildren<Button>(true).First(b => b.name == button).onClick.Invoke();

    /// <summary>The key held down for one frame, then let go.</summary>
    protected static void PressKey(KeyCode key)
    {
        Input.SetKey(key, true);
        EngineHost.Step();
        Input.SetKey(key, false);
    }

    /// <summary>Calls target's method of that name (private ones too, declared on its type or a base type).</summary>
    protected static object Call(object target, string method, params object[] args)
    {
        for (var t = target.GetType(); ; t = t.BaseType)
            if (t.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly) is var m && m != null)
                return m.Invoke(target, args);
    }

    /// <summary>The map scene as the player reaches it, on a save with this many stages unlocked.</summary>
    protected static void OpenWorldMap(int stages, bool menu = true)
    {
        Inventory.StagesUnlocked = stages;
        TELROZOLevel.load_main_menu = menu;
        EngineHost.LoadScene("_1_WorldMap");
        EngineHost.Run(5);
    }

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

    // a finger on the battle board's tile [col,row]: pressed, moved over, lifted, a frame each

    protected static void Press(int col, int row)
    {
        Input.touchCount = 1;
        Input.SetMouseButton(0, true);
        EngineHost.SendMouse(TELROZOJewelsPanel.grid[col, row].gameObject, "OnMouseDown");
        EngineHost.Step();
    }

    protected static void Enter(int col, int row) { EngineHost.SendMouse(TELROZOJewelsPanel.grid[col, row].gameObject, "OnMouseEnter"); EngineHost.Step(); }

    protected static void Release()
    {
        Input.SetMouseButton(0, false);
        EngineHost.Step();
        Input.touchCount = 0;
    }

    /// <summary>Presses the first tile, drags over the others and lets go, as a finger does.</summary>
    protected static void Drag(params (int col, int row)[] path)
    {
        Press(path[0].col, path[0].row);
        foreach (var (c, r) in path.Skip(1)) Enter(c, r);
        Release();
    }

    public void Dispose()
    {
        EngineHost.Reset();
        try { Directory.Delete(SaveFolder, true); } catch (IOException) { }
    }
}
