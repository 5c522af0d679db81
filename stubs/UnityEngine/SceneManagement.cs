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
        public bool IsValid() => id != 0;
        public override bool Equals(object o) => o is Scene s && s.id == id;
        public override int GetHashCode() => id;
    }

    public static class SceneManager
    {
        static int nextId;
        static Scene active;
        static readonly List<(string name, AsyncOperation op)> queue = new List<(string, AsyncOperation)>();
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        internal static bool Loading => queue.Count > 0;

        public static Scene GetActiveScene() => active;
        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        /// <summary>
        /// The mode argument is ignored in this stub: every queued load, Additive included, clears
        /// the root objects that are not kept and reports LoadSceneMode.Single to sceneLoaded.
        /// Unity's Additive mode instead keeps the open scenes and reports Additive.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) => queue.Add((sceneName, null));
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            queue.Add((sceneName, op));
            return op;
        }

        internal static void Reset() { queue.Clear(); active = default; nextId = 0; sceneLoaded = null; }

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
            foreach (var g in Engine.objects.ToArray())
                if (g.InScene && g.tr.parent == null && !g.dontDestroy) Engine.DestroyNow(g);
            active = new Scene { id = ++nextId, name = name, buildIndex = EngineHost.BuildScenes.IndexOf(name) };
            EngineHost.ScenesLoaded.Add(name);
            bool known = false;
            Engine.Deferred(() => known = EngineHost.SceneBuilder != null && EngineHost.SceneBuilder(name));
            if (!known) Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }
    }
}
