// Stand-in for Unity's Resources, TextAsset and the async operations (UnityEngine): data files from Resources/, placeholder prefabs built from .prefab view files, blank art.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string m_Text;
        internal TextAsset(string text) { m_Text = text; }
        public string text => m_Text;
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_Done;
        Action<AsyncOperation> m_Completed;
        public bool isDone => m_Done;
        public event Action<AsyncOperation> completed
        {
            add { if (m_Done) value(this); else m_Completed += value; }
            remove { m_Completed -= value; }
        }
        internal void Complete()
        {
            m_Done = true;
            var cb = m_Completed;
            m_Completed = null;
            cb?.Invoke(this);
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;
        public Object asset => m_Asset;
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        internal static string root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        internal static Object Load(string path, Type type)
        {
            if (typeof(Component).IsAssignableFrom(type))
                return LoadPrefab(path).GetComponent(type);
            if (type == typeof(GameObject) || type == typeof(Object)) return LoadPrefab(path);
            var key = type.FullName + ":" + path;
            if (s_Cache.TryGetValue(key, out var cached)) return cached;
            Object asset;
            if (type == typeof(TextAsset))
            {
                // Only these three extensions are looked up, and each is read as text, where Unity
                // also imports files such as .csv, .xml or .yaml as TextAssets.
                var file = new[] { ".json", ".txt", ".bytes" }.Select(e => Path.Combine(root, path + e)).FirstOrDefault(File.Exists);
                if (file == null) return null;
                asset = new TextAsset(File.ReadAllText(file));
            }
            else asset = (Object)Activator.CreateInstance(type, true);
            asset.name = Path.GetFileName(path);
            return s_Cache[key] = asset;
        }

        static GameObject LoadPrefab(string path)
        {
            var key = "prefab:" + path;
            if (s_Cache.TryGetValue(key, out var cached) && cached) return (GameObject)cached;
            // A prefab path always gives a GameObject here, with or without a .prefab view file,
            // where Unity returns null for a missing prefab.
            var go = new GameObject(Path.GetFileName(path), true) { m_Placeholder = true };
            // pages, panels and other UI prefabs stretch over their parent, as the real ones do
            if (path.StartsWith("Prefab/UI/"))
            {
                var rt = go.transform.ToRect();
                rt.m_AnchorMin = Vector2.zero;
                rt.m_AnchorMax = Vector2.one;
                rt.m_SizeDelta = Vector2.zero;
            }
            var file = Path.Combine(root, path + ".prefab");
            if (File.Exists(file))
            {
                using var doc = JsonDocument.Parse(File.ReadAllText(file));
                ApplyView(go, doc.RootElement);
            }
            s_Cache[key] = go;
            return go;
        }

        // A view file: { "components": { "Type": { fields } }, "children": { "a/b": { ... } } }.
        static void ApplyView(GameObject go, JsonElement view)
        {
            if (view.TryGetProperty("children", out var children))
                foreach (var ch in children.EnumerateObject())
                    ApplyView(go.transform.Find(ch.Name).gameObject, ch.Value);
            if (!view.TryGetProperty("components", out var comps)) return;
            go.m_View ??= new Dictionary<string, string>();
            foreach (var c in comps.EnumerateObject())
            {
                go.m_View[c.Name] = c.Value.GetRawText();
                var type = FindType(c.Name);
                if (type == null) { Debug.LogError("View file: no component type " + c.Name); continue; }
                var existing = go.FindComponent(type);
                if (existing != null) JsonUtility.FromJsonOverwrite(c.Value.GetRawText(), existing);
                else go.AddComponent(type);
            }
        }

        // A type of the player's assemblies (those loaded beside the engine).
        internal static Type FindType(string name)
        {
            var assemblies = System.Runtime.Loader.AssemblyLoadContext.GetLoadContext(typeof(Object).Assembly).Assemblies.ToArray();
            foreach (var asm in assemblies)
            {
                var t = asm.GetType(name);
                if (t != null) return t;
            }
            foreach (var asm in assemblies)
            {
                Type[] types;
                try { types = asm.GetTypes(); } catch { continue; }
                foreach (var t in types) if (t.Name == name && typeof(Component).IsAssignableFrom(t)) return t;
            }
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var dir = Path.Combine(root, path);
            if (!Directory.Exists(dir)) { var one = Load<T>(path); return one ? new[] { one } : new T[0]; }
            return Directory.GetFiles(dir).Select(f => Path.Combine(path, Path.GetFileNameWithoutExtension(f)))
                .Distinct().OrderBy(p => p, StringComparer.Ordinal).Select(Load<T>).Where(a => a).ToArray();
        }

        public static ResourceRequest LoadAsync(string path) => LoadAsync<Object>(path);

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            // The asset is loaded at once, while isDone and completed follow only at the start of
            // the next frame; Unity loads in the background, and reading asset before isDone
            // stalls until the load ends.
            var req = new ResourceRequest { m_Asset = Load<T>(path) };
            PlayerLoop.s_Operations.Add(req);
            return req;
        }
    }
}
