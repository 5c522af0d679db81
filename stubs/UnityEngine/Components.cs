// Stand-in for UnityEngine's built-in components (audio, camera, canvas, renderers, colliders, mesh filter,
// animator) and WWW/WWWForm. They keep their state and draw/play nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
    public static class AudioListener { public static float volume { get; set; } = 1f; }

    public class AudioSource : Behaviour
    {
        float endTime = -1f;
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        // playing until the clip's length has passed (looping clips until stopped)
        public bool isPlaying => endTime >= 0 && (loop || Time.time < endTime);
        public void Play() { endTime = Time.time + (clip != null ? clip.length : 0f); if (clip == null) endTime = -1f; }
        public void PlayOneShot(AudioClip c) => PlayOneShot(c, 1f);
        public void PlayOneShot(AudioClip c, float volumeScale) { if (c != null) endTime = Math.Max(endTime, Time.time + c.length); }
        public void Stop() => endTime = -1f;
    }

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
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float aspect { get => _aspect ?? (float)Screen.width / Screen.height; set => _aspect = value; }
        float? _aspect;
    }

    public sealed class Canvas : Behaviour { }

    public class Renderer : Component
    {
        public string sortingLayerName { get; set; } = "Default";
        // nothing gives a renderer a material here: both stay null
        public Material sharedMaterial { get; }
        public Material material { get; }
    }
    public class SpriteRenderer : Renderer { }
    public class MeshRenderer : Renderer { }

    public class MeshFilter : Component
    {
        Mesh _mesh;
        public Mesh mesh { get => _mesh ??= new Mesh(); set => _mesh = value; }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
    }
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
    }

    // keeps what the game sets: the state played, parameters, speed and controller; plays nothing
    public class Animator : Behaviour
    {
        // runtime state, not part of the asset: a clone starts with its own, empty
        [NonSerialized] Dictionary<int, object> _parameters;
        Dictionary<int, object> parameters => _parameters ??= new Dictionary<int, object>();
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        public List<string> played { get; } = new List<string>();
        public static int StringToHash(string name) => name == null ? 0 : name.GetHashCode(StringComparison.Ordinal);
        public void Play(string stateName) => Play(stateName, -1, float.NegativeInfinity);
        public void Play(string stateName, int layer, float normalizedTime) => played.Add(stateName);
        public void SetBool(string name, bool value) => parameters[StringToHash(name)] = value;
        public bool GetBool(string name) => parameters.TryGetValue(StringToHash(name), out var v) && v is bool b && b;
        public void SetInteger(string name, int value) => parameters[StringToHash(name)] = value;
    }

    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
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
        public WWW(string url) : this(url, (WWWForm)null) { }
        public WWW(string url, WWWForm form)
        {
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
        public override bool keepWaiting { get { Wait(); return false; } }
        public string error { get { Check(); return err; } }
        public string text { get { Wait(); return data == null ? "" : System.Text.Encoding.UTF8.GetString(data); } }
        void Wait() { if (!finished) { try { task?.Wait(); } catch (AggregateException) { } Check(); } }
        public void Dispose() { }
    }
}
