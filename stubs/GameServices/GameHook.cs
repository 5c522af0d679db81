// Stands in for the native side's way back into the game (UnitySendMessage and the game's static events):
// the service wrappers here cannot see the game's types, so they reach them by name, as the engine does.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

internal static class GameHook
{
    // Calls the game's static method type.method(args) and returns what it returns; skipped (null) when the type has a
    // static Instance that is not there.
    public static object Static(string typeName, string method, params object[] args)
    {
        Type t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).FirstOrDefault(x => x != null);
        if (t == null) return null;
        const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static;
        MemberInfo inst = (MemberInfo)t.GetField("Instance", all) ?? t.GetProperty("Instance", all);
        object i = inst is FieldInfo f ? f.GetValue(null) : (inst as PropertyInfo)?.GetValue(null);
        if (inst != null && (i == null || (i is UnityEngine.Object o && o == null))) return null;
        return t.GetMethod(method, all, args.Select(a => a.GetType()).ToArray())?.Invoke(null, args);
    }

    // UnitySendMessage: the named object gets the message; if it is gone, the first live behaviour that has the method.
    public static void Send(string objectName, string method, string arg)
    {
        GameObject go = string.IsNullOrEmpty(objectName) ? null : GameObject.Find(objectName);
        if (go == null)
        {
            MonoBehaviour mb = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>()
                .FirstOrDefault(b => b.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance) != null);
            go = mb == null ? null : mb.gameObject;
        }
        if (go == null) { Debug.LogWarning("No receiver for " + method); return; }
        go.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
    }
}
