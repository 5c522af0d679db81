// The host's blank placeholders of the game's prefabs, which Resources.Load asks for by path.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Prefabs
{
    static readonly Dictionary<string, Object> made = new Dictionary<string, Object>();

    public static Object Load(string path, Type type)
    {
        if (!typeof(Component).IsAssignableFrom(type)) return null;
        if (made.TryGetValue(path + "|" + type.Name, out var hit) && hit) return hit;
        var prefab = Host.MakePrefab(type, path.Substring(path.LastIndexOf('/') + 1));
        made[path + "|" + type.Name] = prefab;
        return prefab;
    }
}
