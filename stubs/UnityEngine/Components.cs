// Stand-in for UnityEngine's built-in components (audio, camera, canvas, renderers, colliders, mesh filter,
// animator) and WWW/WWWForm. They keep their state and draw/play nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
    public static class AudioListener { public static float volume { get; set; } = 1f; public static bool pause { get; set; } }

    public class AudioSource : Behaviour
    {
        float endTime = -1f;
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public float time => isPlaying && clip != null ? clip.length - (endTime - Time.time) : 0f;
        // playing until the clip's length has passed (looping clips until stopped)
        public bool isPlaying => endTime >= 0 && (loop || Time.time < endTime);
        public void Play() { endTime = Time.time + (clip != null ? clip.length : 0f); if (clip == null) endTime = -1f; }
        public void Play(ulong delay) => Play();
        public void PlayOneShot(AudioClip c) => PlayOneShot(c, 1f);
        public void PlayOneShot(AudioClip c, float volumeScale) { if (c != null) endTime = Math.Max(endTime, Time.time + c.length); }
        public void Stop() => endTime = -1f;
        public void Pause() => endTime = -1f;
    }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
    public class Camera : Behaviour
    {
        static Camera _main;
        // the first enabled camera tagged MainCamera (or any camera when none is tagged)
        public static Camera main
        {
            get
            {
                if (_main && _main.isActiveAndEnabled) return _main;
                Camera any = null;
                foreach (Camera c in Object.FindObjectsOfType(typeof(Camera)))
                {
                    if (!c.enabled) continue;
                    if (c.CompareTag("MainCamera")) return _main = c;
                    any ??= c;
                }
                return _main = any;
            }
        }
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float aspect { get => _aspect ?? (float)Screen.width / Screen.height; set => _aspect = value; }
        float? _aspect;
        public Color backgroundColor { get; set; } = Color.black;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.SolidColor;
        public float depth { get; set; }
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public Vector3 WorldToScreenPoint(Vector3 p) => p;
        public Vector3 ScreenToWorldPoint(Vector3 p) => p;
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public float scaleFactor { get; set; } = 1f;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public bool overrideSorting { get; set; }
        public static void ForceUpdateCanvases() { }
    }

    public class Renderer : Component
    {
        Material _material, _shared;
        public bool enabled { get; set; } = true;
        public bool isVisible => enabled && gameObject.activeInHierarchy;
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
        public int sortingOrder { get; set; }
        public Material sharedMaterial { get => _shared; set { _shared = value; _material = null; } }
        // the first read makes this renderer's own copy of the shared material, as the engine does
        public Material material
        {
            get { if (_material == null && _shared != null) { _material = new Material(_shared) { name = _shared.name + " (Instance)" }; _shared = _material; } return _material; }
            set { _material = value; _shared = value; }
        }
        public Material[] sharedMaterials { get => _shared == null ? new Material[0] : new[] { _shared }; set => sharedMaterial = value.Length > 0 ? value[0] : null; }
        public Material[] materials { get => material == null ? new Material[0] : new[] { material }; set => material = value.Length > 0 ? value[0] : null; }
        public Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
    }
    public class MeshRenderer : Renderer { }

    public class MeshFilter : Component
    {
        Mesh _mesh;
        public Mesh sharedMesh { get => _mesh; set => _mesh = value; }
        public Mesh mesh { get => _mesh ??= new Mesh(); set => _mesh = value; }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
        public bool isTrigger { get; set; }
        public Bounds bounds => new Bounds(transform.position + (Vector3)offset, Vector3.zero);
    }
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
    }

    public struct AnimatorStateInfo
    {
        internal int hash; internal float time;
        public float normalizedTime => time;
        public bool IsName(string name) => hash == Animator.StringToHash(name);
        public int shortNameHash => hash;
        public int fullPathHash => hash;
    }

    // keeps what the game sets: the state played, parameters, speed and controller; plays nothing
    public class Animator : Behaviour
    {
        // runtime state, not part of the asset: a clone starts with its own, empty
        [NonSerialized] Dictionary<int, object> _parameters;
        Dictionary<int, object> parameters => _parameters ??= new Dictionary<int, object>();
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        public string currentState { get; private set; }
        public List<string> played { get; } = new List<string>();
        public static int StringToHash(string name) => name == null ? 0 : name.GetHashCode(StringComparison.Ordinal);
        public void Play(string stateName) => Play(stateName, -1, float.NegativeInfinity);
        public void Play(string stateName, int layer) => Play(stateName, layer, float.NegativeInfinity);
        public void Play(string stateName, int layer, float normalizedTime) { currentState = stateName; played.Add(stateName); }
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity) { currentState = "#" + stateNameHash; }
        public void CrossFade(string stateName, float duration) => Play(stateName);
        public void SetBool(string name, bool value) => parameters[StringToHash(name)] = value;
        public bool GetBool(string name) => parameters.TryGetValue(StringToHash(name), out var v) && v is bool b && b;
        public void SetInteger(string name, int value) => parameters[StringToHash(name)] = value;
        public int GetInteger(string name) => parameters.TryGetValue(StringToHash(name), out var v) && v is int i ? i : 0;
        public void SetFloat(string name, float value) => parameters[StringToHash(name)] = value;
        public float GetFloat(string name) => parameters.TryGetValue(StringToHash(name), out var v) && v is float f ? f : 0f;
        public void SetTrigger(string name) => parameters[StringToHash(name)] = true;
        public void ResetTrigger(string name) => parameters.Remove(StringToHash(name));
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { hash = StringToHash(currentState), time = 1f };
    }

    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
    }

    // real HTTP through System.Net.Http; yielded, the frame waits for the answer (bounded by the client's timeout),
    // so a run repeats exactly whatever the network's speed
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly System.Threading.Tasks.Task<HttpResponseMessage> task;
        byte[] data;
        string err;
        bool finished;
        public string url { get; }
        public WWW(string url) : this(url, (WWWForm)null) { }
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            try
            {
                task = form == null ? client.GetAsync(url) : client.PostAsync(url, new FormUrlEncodedContent(form.fields));
            }
            catch (Exception e) { err = e.Message; finished = true; }
        }
        void Check()
        {
            if (finished || !task.IsCompleted) return;
            finished = true;
            try
            {
                var r = task.Result;
                data = r.Content.ReadAsByteArrayAsync().Result;
                if (!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
            }
            catch (AggregateException e) { err = e.InnerException?.Message ?? e.Message; }
        }
        public bool isDone { get { Check(); return finished; } }
        public override bool keepWaiting { get { Wait(); return false; } }
        public string error { get { Check(); return err; } }
        public byte[] bytes { get { Wait(); return data ?? new byte[0]; } }
        public string text { get { Wait(); return data == null ? "" : System.Text.Encoding.UTF8.GetString(data); } }
        public float progress => isDone ? 1f : 0f;
        void Wait() { if (!finished) { try { task?.Wait(); } catch (AggregateException) { } Check(); } }
        public void Dispose() { }
    }
}
