// Stand-in for Unity's serializer (UnityEngine): which fields are serialized, the defaults it fills in, placeholder binding, cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Serializer
    {
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
        static readonly Assembly s_Engine = typeof(Object).Assembly;

        // Public or [SerializeField] instance fields of a serializable type, not [NonSerialized] (the engine's own types keep all their state).
        internal static FieldInfo[] Fields(Type type)
        {
            if (s_Fields.TryGetValue(type, out var cached)) return cached;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(ValueType); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly || f.Name.Contains("k__BackingField") && !f.IsDefined(typeof(SerializeField))) continue;
                    bool engine = t.Assembly == s_Engine;
                    if (!engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                    if (!IsSerializable(f.FieldType, engine)) continue;
                    list.Add(f);
                }
            return s_Fields[type] = list.ToArray();
        }

        internal static bool IsSerializable(Type t, bool engine = false)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && IsSerializable(t.GetElementType(), engine);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0], engine);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsPointer) return false;
            if (engine && t.Assembly == s_Engine) return true;
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract;
        }

        static bool IsPlainClass(Type t) => t.IsClass && !t.IsArray && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && !t.IsAbstract && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>));

        internal static object New(Type t)
        {
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (t == typeof(string)) return "";
            return Activator.CreateInstance(t, true);
        }

        // As Unity's serializer leaves a fresh object: arrays and lists empty, strings "", [Serializable] classes new.
        internal static void FillDefaults(object obj, int depth)
        {
            // Objects deeper than level 7 are left unfilled, a lower limit than the depth of 10
            // that Unity's serializer reaches.
            if (depth > 7) return;
            foreach (var f in Fields(obj.GetType()))
            {
                var t = f.FieldType;
                var v = f.GetValue(obj);
                if (v == null)
                {
                    if (t.IsArray || t == typeof(string) || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(obj, New(t));
                    else if (IsPlainClass(t) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                    {
                        v = New(t);
                        FillDefaults(v, depth + 1);
                        f.SetValue(obj, v);
                    }
                }
                else if (IsPlainClass(t) && !t.IsValueType) FillDefaults(v, depth + 1);
            }
        }

        [ThreadStatic] static int s_BindDepth;

        // On a placeholder, a missing GameObject or component reference is the child named after the field (made if missing),
        // found among the object's own parts.
        internal static void BindPlaceholder(Component c)
        {
            if (s_BindDepth > 6 || c.GetType().Assembly == s_Engine) return;
            s_BindDepth++;
            try
            {
                foreach (var f in Fields(c.GetType()))
                {
                    var t = f.FieldType;
                    bool isGo = t == typeof(GameObject);
                    if (!isGo && (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract)) continue;
                    if (!Object.IsNull(f.GetValue(c) as Object)) continue;
                    if (!isGo && IsRunTimeLink(c, t)) continue;
                    // a component the view file puts on the object itself, or a part of its own
                    var own = !isGo && c.gameObject.m_View != null && c.gameObject.m_View.ContainsKey(t.Name) ? c.transform : null;
                    // Unity leaves an unassigned reference null; here the field gets the object
                    // itself, a descendant named after the field, or a new child with that name.
                    var child = own ?? FindDescendant(c.transform, f.Name) ?? c.transform.MakeChild(f.Name);
                    f.SetValue(c, isGo ? (object)child.gameObject : child.gameObject.GetComponent(t));
                }
            }
            finally { s_BindDepth--; }
        }

        // A field holding a script of the game that is not a part of the prefab but set at run time: one that points
        // back at its owner, or, outside the UI, one whose script itself holds scripts of the game (an entity, not a part).
        static bool IsRunTimeLink(Component owner, Type t)
        {
            if (t.Assembly == s_Engine) return false;
            var fields = Fields(t);
            if (Array.Exists(fields, g => g.FieldType.IsAssignableFrom(owner.GetType()))) return true;
            return !(owner.transform is RectTransform) && Array.Exists(fields, g => typeof(Component).IsAssignableFrom(g.FieldType) && g.FieldType.Assembly != s_Engine);
        }

        static Transform FindDescendant(Transform root, string name)
        {
            var queue = new Queue<Transform>();
            queue.Enqueue(root);
            while (queue.Count > 0)
            {
                var t = queue.Dequeue();
                foreach (var ch in t.m_Children)
                {
                    if (ch.name == name) return ch;
                    // a child holding a script of the game is a view of its own: its parts are not this one's
                    if (!ch.gameObject.components.Exists(c => c.GetType().Assembly != s_Engine)) queue.Enqueue(ch);
                }
            }
            return null;
        }

        // Unity's copy of serialized data: by value, with references to objects inside the copied hierarchy re-pointed.
        internal static object Copy(object v, Type t, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (t.IsValueType || v is string) return v;
            if (depth > 10) return null;
            if (v is Array arr)
            {
                var et = t.GetElementType();
                var copy = Array.CreateInstance(et, arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(Copy(arr.GetValue(i), et, map, depth + 1), i);
                return copy;
            }
            if (v is IList list && t.IsGenericType)
            {
                var et = t.GetGenericArguments()[0];
                var copy = (IList)Activator.CreateInstance(t);
                foreach (var e in list) copy.Add(Copy(e, et, map, depth + 1));
                return copy;
            }
            var result = t.IsValueType ? v : Activator.CreateInstance(v.GetType(), true);
            CopyFields(v, ref result, map, depth + 1);
            return result;
        }

        internal static void CopyFields(object from, ref object to, Dictionary<object, object> map, int depth)
        {
            foreach (var f in Fields(from.GetType()))
                f.SetValue(to, Copy(f.GetValue(from), f.FieldType, map, depth));
        }
    }

    internal static class Cloner
    {
        internal static GameObject CloneGameObject(GameObject original) => CloneGameObject(original, new Dictionary<object, object>());

        internal static GameObject CloneGameObject(GameObject original, Dictionary<object, object> map)
        {
            var pairs = new List<(Component, Component)>();
            var root = CloneTree(original, null, map, pairs);
            root.name = original.name + "(Clone)";
            foreach (var (from, to) in pairs)
            {
                object target = to;
                Serializer.CopyFields(from, ref target, map, 0);
            }
            GameObject.roots.Add(root);
            foreach (var (_, to) in pairs)
                if (to is MonoBehaviour mb) PlayerLoop.s_Behaviours.Add(mb);
            if (root.activeInHierarchy) Lifecycle.Activate(root);
            return root;
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name, true);
            go.m_IsAsset = false;
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.m_Placeholder = src.m_Placeholder;
            go.m_View = src.m_View;
            go.layer = src.layer;
            map[src] = go;
            if (src.transform is RectTransform) go.transform.ToRect();
            var t = go.transform;
            map[src.transform] = t;
            pairs.Add((src.transform, t));
            if (parent != null) { t.m_Parent = parent; parent.m_Children.Add(t); }
            foreach (var c in src.components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = go;
                go.components.Add(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (var ch in src.transform.m_Children)
                CloneTree(ch.gameObject, t, map, pairs);
            return go;
        }
    }
}
