// Stand-in for Unity's Object (UnityEngine): names, Unity's null rules, Instantiate, Destroy, DontDestroyOnLoad.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool m_Destroyed;
        [NonSerialized] internal bool m_DestroyQueued;
        [NonSerialized] string m_Name = "";
        [NonSerialized] internal readonly int m_Id = ++s_NextId;
        static int s_NextId;

        public virtual string name { get => m_Name; set => m_Name = value ?? ""; }

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object exists) => !IsNull(exists);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => m_Id;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static T Instantiate<T>(T original) where T : Object
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject go) return Cloner.CloneGameObject(go) as T;
            if (original is Component c)
            {
                var map = new Dictionary<object, object>();
                Cloner.CloneGameObject(c.gameObject, map);
                return map[c] as T;
            }
            // Unity's Instantiate deep-copies serialized data and gives the copy a new instance
            // ID. Here MemberwiseClone shares every reference-type field with the original and
            // keeps its m_Id, so the copy's GetHashCode equals the original's.
            var copy = (T)original.MemberwiseClone();
            copy.m_Name = original.name + "(Clone)";
            return copy;
        }

        public static void Destroy(Object obj)
        {
            if (IsNull(obj) || obj.m_DestroyQueued) return;
            obj.m_DestroyQueued = true;
            PlayerLoop.s_DestroyQueue.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (IsNull(go)) return;
            go.transform.root.gameObject.m_DontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var root in GameObject.roots.ToArray())
                foreach (var go in root.Walk(false))
                {
                    if (!go.activeInHierarchy) continue;
                    if (go is T t) return t;
                    foreach (var c in go.components)
                        if (c is T tc) return tc;
                }
            return null;
        }
    }
}
