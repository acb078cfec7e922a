// Stand-in for Unity's GameObject (UnityEngine): components, active state, placeholder prefab instances.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;
        internal bool m_DontDestroy;
        // A placeholder stands for a prefab whose real content is not here: it grows what the code asks of it.
        internal bool m_Placeholder;
        // Per-component view data (type name -> JSON) from a .prefab view file.
        internal Dictionary<string, string> m_View;
        int m_Layer;

        /// <summary>
        /// Any string is taken as a tag here; Unity throws a UnityException when the tag is not
        /// defined in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public GameObject(string name) : this(name, false) { }
        internal GameObject() : this("New Game Object", false) { }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            m_IsAsset = asset;
            var t = new Transform();
            t.m_GameObject = this;
            components.Add(t);
            if (!asset) roots.Add(this);
        }

        public GameObject gameObject => this;
        public Transform transform => (Transform)components[0];

        public int layer
        {
            get => m_Layer;
            set
            {
                if (value < 0 || value > 31) { Debug.LogError("A game object can only be in one layer. The layer needs to be in the range [0...31]"); return; }
                m_Layer = value;
            }
        }

        public bool activeSelf => m_ActiveSelf;

        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed) return false;
                var t = transform;
                while (t != null)
                {
                    var g = t.gameObject;
                    if (!g.m_ActiveSelf) return false;
                    if (t.m_Parent == null) return !g.m_IsAsset;
                    t = t.m_Parent;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            bool now = activeInHierarchy;
            if (!was && now) Lifecycle.Activate(this);
            else if (was && !now) Lifecycle.Deactivate(this);
        }

        public static GameObject Find(string name)
        {
            var parts = name.TrimStart('/').Split('/');
            foreach (var root in roots.ToArray())
            {
                if (!root.activeInHierarchy) continue;
                if (parts.Length > 1)
                {
                    if (root.name != parts[0]) continue;
                    var t = root.transform.FindExisting(string.Join("/", parts, 1, parts.Length - 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    continue;
                }
                foreach (var go in root.Walk(false))
                    if (go.name == name) return go;
            }
            return null;
        }

        // Depth-first walk of this object and its children (inactive ones too when asked).
        internal IEnumerable<GameObject> Walk(bool includeInactive, bool includeSelf = false)
        {
            if (!includeInactive && !includeSelf && !m_ActiveSelf) yield break;
            yield return this;
            var t = transform;
            for (int i = 0; i < t.m_Children.Count; i++)
                foreach (var g in t.m_Children[i].gameObject.Walk(includeInactive))
                    yield return g;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (componentType.IsAbstract || !typeof(Component).IsAssignableFrom(componentType))
            {
                Debug.LogError("AddComponent: cannot add " + componentType);
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform)) return transform.ToRect();
                return transform;
            }
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (rc.m_Type != null && GetComponent(rc.m_Type) == null) AddComponent(rc.m_Type);
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            components.Add(c);
            Serializer.FillDefaults(c, 0);
            if (m_View != null && (m_View.TryGetValue(componentType.Name, out var json) || m_View.TryGetValue(componentType.FullName, out json)))
                JsonUtility.FromJsonOverwrite(json, c);
            if (m_Placeholder) Serializer.BindPlaceholder(c);
            Lifecycle.OnAdded(c);
            return c;
        }

        internal Component FindComponent(Type type)
        {
            if (type == typeof(RectTransform)) return transform as RectTransform;
            foreach (var c in components)
                if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            return null;
        }

        // On a placeholder, asking for a concrete component that is missing adds it, as the real prefab would hold it.
        internal Component GrowComponent(Type type)
        {
            if (!m_Placeholder || type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type)) return null;
            var c = AddComponent(type);
            // a real prefab's button has its image, which takes the finger's raycasts
            if (c is UI.Selectable s && FindComponent(typeof(UI.Graphic)) == null) s.targetGraphic = (UI.Graphic)AddComponent(typeof(UI.Image));
            return c;
        }

        /// <summary>
        /// Where no matching component exists, Unity returns null; here a placeholder object
        /// instead adds the concrete component through GrowComponent, so a plain lookup can create
        /// a component and run its add-time setup.
        /// </summary>
        public Component GetComponent(Type type) => FindComponent(type) ?? GrowComponent(type);

        public T GetComponent<T>()
        {
            var c = GetComponent(typeof(T));
            return c is T t ? t : default;
        }

        public T GetComponentInChildren<T>() => transform.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => transform.GetComponentsInChildren<T>();
        public void GetComponentsInChildren<T>(List<T> results)
        {
            results.Clear();
            results.AddRange(transform.GetComponentsInChildren<T>());
        }
    }
}
