// Stand-in for Unity's PlayerPrefs (UnityEngine): kept in a JSON file beside the program, or where UNITY_PLAYERPREFS points.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> s_Values;
        static string s_Path;
        static bool s_Dirty;

        static PlayerPrefs() { AppDomain.CurrentDomain.ProcessExit += (s, e) => Flush(); }

        static string path => Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");

        static Dictionary<string, JsonElement> values
        {
            get
            {
                var p = path;
                if (s_Values != null && p == s_Path) return s_Values;
                Flush();
                s_Path = p;
                s_Values = File.Exists(p) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(p)) : new Dictionary<string, JsonElement>();
                return s_Values;
            }
        }

        static void Set(string key, object value)
        {
            values[key] = JsonSerializer.SerializeToElement(value);
            s_Dirty = true;
        }

        internal static void Flush()
        {
            if (!s_Dirty || s_Values == null) return;
            s_Dirty = false;
            File.WriteAllText(s_Path, JsonSerializer.Serialize(s_Values));
        }

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) { if (values.Remove(key)) s_Dirty = true; }

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, (double)value);
        public static void SetString(string key, string value) => Set(key, value ?? "");

        public static int GetInt(string key) => values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out var i) ? i : 0;
        public static float GetFloat(string key) => values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? (float)v.GetDouble() : 0f;
        public static string GetString(string key) => values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : "";
    }
}
