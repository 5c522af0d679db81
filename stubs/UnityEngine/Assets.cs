// Stand-in for UnityEngine's asset types (textures, sprites, materials, fonts, clips, text, meshes,
// curves, animator controllers) and Resources, which asks the host and falls back to blank placeholders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }
    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public TextureWrapMode wrapMode { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { this.width = width; this.height = height; }
        // a PNG's header gives the new size
        public bool LoadImage(byte[] data) => LoadImage(data, false);
        /// <summary>
        /// Only a PNG's size is read and no pixel is decoded. Any non-empty data gives true, even
        /// data that is no image, while Unity's LoadImage returns false when it cannot decode the
        /// data.
        /// </summary>
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            if (data == null || data.Length == 0) return false;
            if (data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
                height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            }
            return true;
        }
        public void ReadPixels(Rect source, int destX, int destY) { }   // nothing is rendered, so nothing to read
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect => rect;
        public Vector2 textureRectOffset => Vector2.zero;
        /// <summary>
        /// The pivot and pixelsPerUnit arguments are dropped here, while a Unity sprite keeps them.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) =>
            new Sprite { texture = texture, rect = rect, name = texture?.name ?? "" };
    }

    public class Material : Object
    {
        public Shader shader { get; set; }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; name = source.name; }
        // nothing is drawn, so a material keeps no properties
        public void SetFloat(string name, float value) { }
        public void SetVector(string name, Vector4 value) { }
    }

    public class Shader : Object { }

    public class Font : Object
    {
        public Font() { }
    }

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = System.Text.Encoding.UTF8.GetBytes(text ?? ""); }
        public TextAsset(byte[] bytes) { data = bytes ?? new byte[0]; }
        public byte[] bytes => data;
        public string text => System.Text.Encoding.UTF8.GetString(data);
        public override string ToString() => text;
    }

    public class Mesh : Object { }

    public class RuntimeAnimatorController : Object { }
    public class ScriptableObject : Object { }

    [Serializable]
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0; }
    }

    // evaluated linearly between keys
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys = new Keyframe[0];
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
        /// <summary>
        /// inTangent and outTangent are ignored here, while Unity evaluates the curve between keys
        /// as a Hermite spline through them.
        /// </summary>
        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    return b.time == a.time ? b.value : a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
                }
            return keys[keys.Length - 1].value;
        }
    }

    public static class Resources
    {
        static readonly Dictionary<Type, Func<string, Object>> makers = new Dictionary<Type, Func<string, Object>>
        {
            [typeof(Sprite)] = n => Sprite.Create(new Texture2D(4, 4) { name = n }, new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f)),
            [typeof(Texture2D)] = n => new Texture2D(4, 4),
            [typeof(Texture)] = n => new Texture2D(4, 4),
            [typeof(AudioClip)] = n => new AudioClip(),
            [typeof(TextAsset)] = n => new TextAsset(""),
            [typeof(Font)] = n => new Font(),
            [typeof(Material)] = n => new Material((Shader)null),
            [typeof(Shader)] = n => new Shader(),
            [typeof(Mesh)] = n => new Mesh(),
            [typeof(RuntimeAnimatorController)] = n => new RuntimeAnimatorController(),
        };
        static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();


        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (cache.TryGetValue((path, systemTypeInstance), out var hit) && hit) return hit;
            Object o = EngineHost.ResourceProvider?.Invoke(path, systemTypeInstance);
            if (o is GameObject g && typeof(Component).IsAssignableFrom(systemTypeInstance)) o = g.GetComponent(systemTypeInstance);
            else if (o is Component c && systemTypeInstance == typeof(GameObject)) o = c.gameObject;
            if (o != null && !systemTypeInstance.IsInstanceOfType(o)) o = null;
            // A path the host doesn't know still yields a blank asset of any type the placeholders
            // cover, where Unity's Resources.Load returns null.
            if (o == null) o = Placeholder(systemTypeInstance, path);
            if (o != null && string.IsNullOrEmpty(o.name)) o.name = path.Substring(path.LastIndexOf('/') + 1);
            if (o != null) cache[(path, systemTypeInstance)] = o;
            return o;
        }
        // a blank asset of the asked type; prefabs (GameObject, components) and untyped loads get none
        static Object Placeholder(Type t, string path)
        {
            if (makers.TryGetValue(t, out var make)) { var p = make(path); p.name = path.Substring(path.LastIndexOf('/') + 1); return p; }
            if (t.IsAbstract || t == typeof(Object) || t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)) return null;
            try { return (Object)Activator.CreateInstance(t, true); } catch (MissingMethodException) { return null; }
        }
        public static void UnloadAsset(Object assetToUnload) { foreach (var k in new List<(string, Type)>(cache.Keys)) if (ReferenceEquals(cache[k], assetToUnload)) cache.Remove(k); }
        /// <summary>
        /// Completes at once and frees nothing, where Unity's operation runs over later frames.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Complete(); return op; }
        internal static void Reset() => cache.Clear();
    }
}
