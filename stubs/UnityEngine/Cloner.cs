// Stand-in for the engine's Instantiate: clones a GameObject hierarchy (or an asset) and re-points
// references that lead inside the original hierarchy to their clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
#pragma warning disable SYSLIB0050   // [NonSerialized]/[Serializable] flags: obsolete for .NET's formatters, still what the engine reads

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        internal static Object Clone(Object original, Vector3? position = null, Quaternion? rotation = null)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                var copy = original is Material m ? new Material(m) : original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var root = CopyTree(src, map);
            root.name = src.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
            if (position.HasValue) root.tr.localPosition = position.Value;
            if (rotation.HasValue) root.tr.localEulerAngles = rotation.Value.eulerAngles;
            // the clone is now complete: wake it as the engine does (parents before children)
            Register(root);
            if (root.activeInHierarchy) Engine.ActivationChanged(root, false);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name, false) { tag = src.tag, layer = src.layer };
            g.active = src.active;
            map[src] = g;
            if (src.tr is RectTransform) g.tr.ReplaceWith(new RectTransform());
            map[src.tr] = g.tr;
            foreach (var c in src.comps)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = g;
                g.comps.Add(n);
                map[c] = n;
            }
            foreach (var ch in src.tr.children)
            {
                var cg = CopyTree(ch.gameObject, map);
                cg.tr._parent = g.tr;
                g.tr.children.Add(cg.tr);
            }
            return g;
        }

        static void Register(GameObject g)
        {
            foreach (var c in g.comps) if (c is MonoBehaviour mb) Engine.behaviours.Add(mb);
            foreach (var ch in g.tr.children) Register(ch.gameObject);
        }

        // fields to copy: engine types keep all their state; game types only what the engine serializes
        static List<FieldInfo> Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var l)) return l;
            l = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (var f in t.GetFields(All))
                {
                    if (f.IsNotSerialized || f.IsInitOnly && !engine || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (engine || (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType)) l.Add(f);
                }
            }
            return fieldCache[type] = l;
        }
        static bool Serializable(Type t)
        {
            // Every struct counts as serializable here, whether or not it is marked
            // [Serializable], unlike Unity, which copies only marked and built-in structs.
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            // A List of Lists, or an array of Lists, counts as serializable here and is copied,
            // while Unity's serializer skips nested collections.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsClass && (t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsAbstract && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t);
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (var f in Fields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
        }
        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var n) ? n : o;
                case string _: return v;
                case Array a:
                    var na = (Array)a.Clone();
                    if (!a.GetType().GetElementType().IsPrimitive)
                        for (int i = 0; i < na.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                    return na;
                case IList list when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in list) nl.Add(CopyValue(e, map, depth + 1));
                    return nl;
            }
            var t = v.GetType();
            // Past depth 7 a nested object is shared with the original instead of copied, while
            // Unity's serializer goes down to a depth limit of 10.
            if (t.IsValueType || depth > 7 || !Serializable(t)) return v;
            object copy;
            try { copy = Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }
    }
}
