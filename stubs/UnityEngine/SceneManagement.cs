// Stand-in for UnityEngine.SceneManagement: scenes are built by the host (EngineHost.SceneBuilder).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal int id;
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool isLoaded => id != 0 && id == SceneManager.activeId;
        public bool IsValid() => id != 0;
        public static bool operator ==(Scene a, Scene b) => a.id == b.id;
        public static bool operator !=(Scene a, Scene b) => a.id != b.id;
        public override bool Equals(object o) => o is Scene s && s.id == id;
        public override int GetHashCode() => id;
    }

    public static class SceneManager
    {
        internal static int activeId, nextId;
        static Scene active;
        static readonly List<(string name, AsyncOperation op)> queue = new List<(string, AsyncOperation)>();
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static int sceneCount => activeId == 0 ? 0 : 1;
        public static int sceneCountInBuildSettings => EngineHost.BuildScenes.Count;
        internal static bool Loading => queue.Count > 0;

        public static Scene GetActiveScene() => active;
        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => queue.Add((sceneName, null));
        public static void LoadScene(int sceneBuildIndex) => LoadScene(NameOf(sceneBuildIndex));
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            queue.Add((sceneName, op));
            return op;
        }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(NameOf(sceneBuildIndex));
        static string NameOf(int index) => index >= 0 && index < EngineHost.BuildScenes.Count ? EngineHost.BuildScenes[index] : "#" + index;

        internal static void Reset() { queue.Clear(); active = default; activeId = 0; nextId = 0; sceneLoaded = null; sceneUnloaded = null; }

        // called by the player loop at the start and end of each frame: loads queued scenes
        internal static void Process()
        {
            while (queue.Count > 0)
            {
                var (name, op) = queue[0];
                if (op != null && op.progress < 0.9f) { op.progress = 0.9f; return; }
                if (op != null && !op.allowSceneActivation) return;
                queue.RemoveAt(0);
                Load(name);
                op?.Complete();
            }
        }

        internal static void Load(string name)
        {
            var old = active;
            foreach (var g in Engine.objects.ToArray())
                if (g.InScene && g.tr.parent == null && !g.dontDestroy) Engine.DestroyNow(g);
            if (old.IsValid()) sceneUnloaded?.Invoke(old);
            active = new Scene { id = ++nextId, name = name, buildIndex = EngineHost.BuildScenes.IndexOf(name) };
            activeId = active.id;
            Time.levelLoadTime = Time.time;
            EngineHost.ScenesLoaded.Add(name);
            bool known = false;
            Engine.Deferred(() => known = EngineHost.SceneBuilder != null && EngineHost.SceneBuilder(name));
            if (!known) Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }
    }
}
