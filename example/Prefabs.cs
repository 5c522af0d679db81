// The host's blank placeholders of the game's prefabs, which Resources.Load asks for by path: a
// template holding the asked-for component with its references filled, then shaped by the
// [Prefab("path")] methods (in Scenes/*.cs) that take that component, where a prefab needs more.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
public sealed class PrefabAttribute : Attribute
{
    public readonly string Path;
    public PrefabAttribute(string path) { Path = path; }
}

public static class Prefabs
{
    static readonly Dictionary<string, MethodInfo> shapers = Host.Marked<PrefabAttribute>().ToDictionary(p => p.mark.Path, p => p.method);

    static readonly Dictionary<string, Object> made = new Dictionary<string, Object>();

    public static void Clear() => made.Clear();

    public static Object Load(string path, Type type)
    {
        shapers.TryGetValue(path, out var shape);
        // an untyped load, or a load by another component of the prefab (its Transform, a base class), makes the shaper's type
        var shaped = shape?.GetParameters()[0].ParameterType;
        if (shaped != null && !shaped.IsAssignableFrom(type) || type == typeof(GameObject)) type = shaped ?? type;
        if (!typeof(Component).IsAssignableFrom(type)) return null;
        if (made.TryGetValue(path, out var hit) && hit && ((GameObject)hit).GetComponent(type)) return hit;
        var prefab = Host.MakePrefab(type, path.Substring(path.LastIndexOf('/') + 1));
        shape?.Invoke(null, new object[] { prefab });
        made[path] = prefab.gameObject;
        return prefab.gameObject;
    }
}
