// Stand-in for the engine's player loop: object registry, lifecycle messages (found by name through
// reflection), Invoke, coroutines and yield instructions, end-of-frame destruction, and Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Every frame advances time by this fixed step, scaled by timeScale for deltaTime, however
        /// much real time has passed; Unity measures each frame's real duration.
        /// </summary>
        public const float FrameStep = 1f / 60f;
        static float _timeScale = 1f;
        public static float timeScale { get => _timeScale; set => _timeScale = Math.Max(0f, value); }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        /// <summary>
        /// This follows the stepped unscaled time, not the wall clock as in Unity.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        /// <summary>
        /// Only stored: this loop sends no FixedUpdate and runs no physics, whereas Unity calls
        /// FixedUpdate at this interval.
        /// </summary>
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; internal set; }
        internal static void Reset() { _timeScale = 1; deltaTime = unscaledDeltaTime = time = unscaledTime = 0; fixedDeltaTime = 0.02f; frameCount = 0; }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> p; public WaitUntil(Func<bool> predicate) { p = predicate; }
        public override bool keepWaiting => !p();
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        public bool isDone => done;
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        internal void Complete() { done = true; progress = 1f; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal IEnumerator Root;
        internal string method;
        internal bool done;
        internal object wait;        // the current yield value
        internal int frame;          // frame of the yield
        internal float until;        // WaitForSeconds end (scaled time)
    }

    internal sealed class InvokeEntry { public MonoBehaviour mb; public string method; public float due, repeat; }

    internal static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<(Object obj, float due)> pendingDestroy = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), List<MethodInfo>> methodCache = new Dictionary<(Type, string), List<MethodInfo>>();
        internal static bool inFrame;

        internal static void Reset()
        {
            foreach (var g in objects.ToArray()) if (g.tr.parent == null && g.InScene) DestroyNow(g);
            objects.RemoveAll(g => g.destroyed); behaviours.RemoveAll(b => b.destroyed); deferred.Clear(); deferDepth = 0; coroutines.Clear(); invokes.Clear(); pendingDestroy.Clear();
            Time.Reset();
        }

        internal static void Register(GameObject g) => objects.Add(g);
        internal static IEnumerable<GameObject> LiveObjects() { foreach (var g in objects.ToArray()) if (g.InScene) yield return g; }

        internal static List<Object> FindAll(Type type, bool first)
        {
            var l = new List<Object>();
            foreach (var g in objects.ToArray())
            {
                if (!g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) { l.Add(g); if (first) return l; }
                foreach (var c in g.comps.ToArray())
                    if (!c.destroyed && type.IsInstanceOfType(c))
                    { l.Add(c); if (first) return l; }
            }
            return l;
        }

        // ---- messages ----
        // the receiver the engine would pick: most derived class first; with an argument, a method taking it
        internal static MethodInfo FindMethod(Type type, string name, object arg, bool withArg)
        {
            if (!methodCache.TryGetValue((type, name), out var list))
            {
                list = new List<MethodInfo>();
                for (var t = type; t != null && list.Count == 0 && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (mi.Name == name && !mi.IsGenericMethodDefinition && mi.GetParameters().Length <= 1) list.Add(mi);
                methodCache[(type, name)] = list;
            }
            MethodInfo zero = list.Find(m => m.GetParameters().Length == 0);
            if (!withArg) return zero ?? list.Find(m => m.GetParameters()[0].HasDefaultValue) ?? (list.Count > 0 ? list[0] : null);
            return list.Find(m => m.GetParameters().Length == 1 && (arg == null ? !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(arg))) ?? zero;
        }

        internal static object CallMethod(Component c, string name, object arg, bool withArg)
        {
            var m = FindMethod(c.GetType(), name, arg, withArg);
            if (m == null) return null;
            return Invoke(c, m, arg);
        }
        static object Invoke(Component c, MethodInfo m, object arg)
        {
            try
            {
                var ps = m.GetParameters();
                object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) };
                return m.Invoke(c, args);
            }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
            catch (ArgumentException e) { LogException(e); }
            return null;
        }
        internal static void LogException(Exception e)
        {
            var lines = (e.StackTrace ?? "").Split('\n');
            var keep = Array.FindAll(lines, l => !l.Contains("System.Reflection.") && !l.Contains("UnityEngine.Engine."));
            Debug.LogError(e.GetType().FullName + ": " + e.Message + "\n" + string.Join("\n", keep));
        }

        // engine message to one behaviour (Start may be a coroutine)
        internal static void Message(MonoBehaviour mb, string name)
        {
            var m = FindMethod(mb.GetType(), name, null, false);
            if (m == null || m.GetParameters().Length != 0) return;
            if (Invoke(mb, m, null) is IEnumerator r && !mb.destroyed && mb.gameObject.activeInHierarchy) StartCoroutine(mb, r, null);
        }

        internal static bool Send(GameObject g, string name, object value)
        {
            bool any = false;
            if (!g.activeInHierarchy) return false;
            foreach (var c in g.comps.ToArray())
            {
                if (!(c is MonoBehaviour mb) || c.destroyed) continue;
                var m = FindMethod(c.GetType(), name, value, value != null);
                if (m == null) continue;
                any = true;
                if (Invoke(c, m, value) is IEnumerator r && g.activeInHierarchy) StartCoroutine(mb, r, null);
            }
            return any;
        }

        // ---- lifecycle ----
        internal static void ComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            behaviours.Add(mb);
            if (c.gameObject.activeInHierarchy) Activate(mb);
        }
        // while the host builds a scene, Awake/OnEnable wait until all objects and references are in place
        static int deferDepth;
        static readonly List<MonoBehaviour> deferred = new List<MonoBehaviour>();
        internal static void Deferred(Action build)
        {
            deferDepth++;
            try { build(); }
            finally
            {
                if (--deferDepth == 0)
                {
                    var l = deferred.ToArray();
                    deferred.Clear();
                    foreach (var mb in l) if (!mb.destroyed && mb.gameObject.activeInHierarchy) Activate(mb);
                }
            }
        }
        static void Activate(MonoBehaviour mb)
        {
            if (deferDepth > 0) { if (!deferred.Contains(mb)) deferred.Add(mb); return; }
            if (!mb.awoken) { mb.awoken = true; Message(mb, "Awake"); }
            if (mb.enabled && !mb.onEnabled && !mb.destroyed && mb.gameObject.activeInHierarchy) { mb.onEnabled = true; Message(mb, "OnEnable"); }
        }
        static void Deactivate(MonoBehaviour mb, bool stopCoroutines)
        {
            if (mb.onEnabled) { mb.onEnabled = false; Message(mb, "OnDisable"); }
            if (stopCoroutines) StopCoroutines(mb, c => true);
        }
        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || mb.destroyed || mb.go == null || !mb.go.activeInHierarchy) return;
            if (mb.enabled) Activate(mb); else Deactivate(mb, false);
        }
        internal static void ActivationChanged(GameObject g, bool was)
        {
            bool now = g.activeInHierarchy;
            if (was == now) return;
            void Walk(GameObject x)
            {
                if (!x.active && x != g) return;
                foreach (var c in x.comps.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed) { if (now) Activate(mb); else Deactivate(mb, true); }
                foreach (var ch in x.tr.children.ToArray()) Walk(ch.gameObject);
            }
            Walk(g);
        }

        internal static void ScheduleDestroy(Object o, float t)
        {
            // A zero-delay Destroy outside a frame takes effect at once for objects that are
            // neither GameObjects nor Components, whereas Unity always delays destruction until
            // after the current Update loop.
            if (t <= 0 && !inFrame && !(o is GameObject || o is Component)) { DestroyNow(o); return; }
            pendingDestroy.Add((o, Time.time + t));
        }
        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                bool was = g.activeInHierarchy;
                foreach (var ch in g.tr.children.ToArray()) DestroyNow(ch.gameObject);
                foreach (var c in g.comps.ToArray()) Destroying(c, was);
                foreach (var c in g.comps.ToArray()) Forget(c);
                g.tr._parent?.children.Remove(g.tr);
                g.tr._parent = null;
                g.destroyed = true;
                objects.Remove(g);
            }
            else if (o is Component c)
            {
                if (c is Transform) return;
                Destroying(c, c.gameObject.activeInHierarchy);
                Forget(c);
                c.gameObject.comps.Remove(c);
            }
            else o.destroyed = true;
        }
        // what a behaviour hears as it goes: OnDisable (if it was active), then OnDestroy (if it woke)
        static void Destroying(Component c, bool wasActive)
        {
            if (!(c is MonoBehaviour mb)) return;
            if (wasActive) Deactivate(mb, true);
            if (mb.awoken) Message(mb, "OnDestroy");
        }
        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                behaviours.Remove(mb);
                invokes.RemoveAll(i => ReferenceEquals(i.mb, mb));
                StopCoroutines(mb, x => true);
            }
        }

        // ---- invoke ----
        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat) =>
            invokes.Add(new InvokeEntry { mb = mb, method = method, due = Time.time + Math.Max(0, time), repeat = repeat });

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string method)
        {
            if (routine == null) return null;
            if (mb.destroyed || !mb.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = mb, Root = routine, method = method };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }
        internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> which)
        {
            foreach (var c in coroutines.ToArray())
                if (ReferenceEquals(c.owner, mb) && which(c)) { c.done = true; coroutines.Remove(c); }
        }
        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                if (co.stack.Count == 0) { Finish(co); return; }
                var top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { LogException(e); Finish(co); return; }
                if (co.done) return;   // stopped from inside
                if (!moved) { co.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator ie) { co.stack.Push(ie); continue; }
                co.wait = y; co.frame = Time.frameCount;
                if (y is WaitForSeconds w) co.until = Time.time + w.seconds;
                return;
            }
        }
        static void Finish(Coroutine co) { co.done = true; coroutines.Remove(co); }

        // phase: 0 = fixed, 1 = after Update, 2 = end of frame
        static void ResumeCoroutines(int phase)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { Finish(co); continue; }
                object w = co.wait;
                bool ready = phase switch
                {
                    0 => w is WaitForFixedUpdate && Time.frameCount > co.frame,
                    2 => w is WaitForEndOfFrame,
                    _ => w switch
                    {
                        WaitForFixedUpdate _ => false,
                        WaitForEndOfFrame _ => false,
                        WaitForSeconds _ => Time.time >= co.until - 1e-4f && Time.frameCount > co.frame,
                        Coroutine c => c.done,
                        AsyncOperation op => op.isDone,
                        _ => Time.frameCount > co.frame,
                    }
                };
                if (ready) Advance(co);
            }
        }

        // ---- one frame ----
        internal static void Step()
        {
            inFrame = true;
            try
            {
                Time.frameCount++;
                Time.unscaledDeltaTime = Time.FrameStep;
                Time.deltaTime = Time.FrameStep * Time.timeScale;
                Time.unscaledTime += Time.unscaledDeltaTime;
                Time.time += Time.deltaTime;
                SceneManagement.SceneManager.Process();
                // WaitForFixedUpdate coroutines resume here at most once per frame, before Start.
                // Unity resumes them after each fixed step, which can run zero or several times in
                // one frame.
                ResumeCoroutines(0);
                foreach (var mb in behaviours.ToArray())
                    if (!mb.started && Live(mb)) { mb.started = true; Message(mb, "Start"); }
                foreach (var mb in behaviours.ToArray())
                    if (mb.started && Live(mb)) Message(mb, "Update");
                RunInvokes();
                ResumeCoroutines(1);
                foreach (var mb in behaviours.ToArray())
                    if (mb.started && Live(mb)) Message(mb, "LateUpdate");
                // OnGUI is called exactly once per frame with no GUI event, while Unity can call
                // it several times per frame, once for each event such as layout and repaint.
                foreach (var mb in behaviours.ToArray())
                    if (mb.started && Live(mb)) Message(mb, "OnGUI");
                ResumeCoroutines(2);
                foreach (var p in pendingDestroy.ToArray())
                    if (p.due <= Time.time + 1e-4f) { pendingDestroy.Remove(p); DestroyNow(p.obj); }
                Input.EndFrame();
                SceneManagement.SceneManager.Process();
            }
            finally { inFrame = false; }
        }
        static bool Live(MonoBehaviour mb) => !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;

        static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (!invokes.Contains(i) || Time.time < i.due - 1e-4f || i.mb.destroyed || !i.mb.gameObject.activeInHierarchy) continue;
                if (i.repeat > 0) i.due += i.repeat; else invokes.Remove(i);
                CallMethod(i.mb, i.method, null, false);
            }
        }
    }
}
