// Not a Unity API: the host's side of the engine stand-in, used by example/ and tests/.
//   SceneBuilder(name)          builds a scene's objects when it loads (new GameObject/AddComponent); false = unknown scene
//   ResourceProvider(path,type) answers Resources.Load with a prefab template (CreatePrefab) or an asset; null = not known
//   CreatePrefab(name, parent)  a template GameObject outside any scene (under parent: a child of a template): never
//                               updated, no Awake/Start; Instantiate(template) gives a live copy whose Awake/OnEnable run
//   Build(action)               runs action with Awake/OnEnable of the objects it creates held until it returns, so that
//                               references can be set first (SceneBuilder is always called this way)
//   BuildScenes                 scene names in build order (Scene.buildIndex)
//   DataFolder                  folder of PlayerPrefs' file;  LogSink: where Debug output goes (default Console.WriteLine)
//   Step() / Run(n) / RunUntil(cond, max)   one frame (1/60 s x timeScale) / n frames / until cond() (true if reached)
//   LoadScene(name)             loads a scene at once (as the engine does with the first scene)
//   SendMouse(go, message)      OnMouseDown/OnMouseEnter/OnMouseUp/OnMouseExit... to every behaviour of go
//   Input.SetKey/SetMouseButton, Input.mousePosition/touchCount  input state (Down/Up last one frame)
//   Logs, ScenesLoaded, MoviesPlayed (LastMovie: its last), QuitRequested   what happened
//   Reset()                     destroys everything and clears time, input, PlayerPrefs (memory), scenes, logs
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static Func<string, bool> SceneBuilder;
        public static Func<string, Type, Object> ResourceProvider;
        public static string DataFolder = ".";
        public static Action<string> LogSink = Console.WriteLine;
        public static List<string> BuildScenes = new List<string>();
        public static List<string> Logs = new List<string>();
        public static List<string> ScenesLoaded = new List<string>();
        public static List<string> MoviesPlayed = new List<string>();
        public static string LastMovie => MoviesPlayed.Count > 0 ? MoviesPlayed[^1] : null;
        public static bool QuitRequested;

        public static GameObject CreatePrefab(string name, GameObject parent = null)
        {
            var g = new GameObject(name, true);
            if (parent != null) g.transform.SetParent(parent.transform, false);
            return g;
        }
        public static void Build(Action action) => Engine.Deferred(action);
        public static void Step() => Engine.Step();
        public static void Run(int frames) { for (int i = 0; i < frames; i++) Engine.Step(); }
        public static bool RunUntil(Func<bool> cond, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++) { if (cond()) return true; Engine.Step(); }
            return cond();
        }
        public static void LoadScene(string name) { SceneManager.LoadScene(name); SceneManager.Process(); }
        public static void SendMouse(GameObject go, string message) { if (go != null && go.activeInHierarchy) Engine.Send(go, message, null); }

        public static void Reset()
        {
            Engine.Reset();
            SceneManager.Reset();
            Input.Reset();
            PlayerPrefs.Reset();
            Resources.Reset();
            AudioListener.volume = 1f;
            Logs.Clear(); ScenesLoaded.Clear(); MoviesPlayed.Clear();
            QuitRequested = false;
            Random.InitState(0);
        }
    }
}
