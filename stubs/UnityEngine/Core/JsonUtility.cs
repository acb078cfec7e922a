// Stand-in for Unity's JsonUtility (UnityEngine) on System.Text.Json, with Unity's field rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        /// <summary>
        /// Unity makes FromJson(string, Type) public; here it is internal, so outside callers have
        /// only the generic FromJson&lt;T&gt;.
        /// </summary>
        internal static object FromJson(string json, Type type)
        {
            var obj = Serializer.New(type);
            FromJsonOverwrite(json, obj);
            return obj;
        }

        /// <summary>
        /// Unity makes FromJsonOverwrite public; here it is internal.
        /// </summary>
        internal static void FromJsonOverwrite(string json, object target)
        {
            if (string.IsNullOrEmpty(json)) return;
            using var doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
            Fill(target, doc.RootElement);
            Serializer.FillDefaults(target, 0);
        }

        static void Fill(object target, JsonElement e)
        {
            if (e.ValueKind != JsonValueKind.Object) return;
            foreach (var f in Serializer.Fields(target.GetType()))
                if (e.TryGetProperty(f.Name, out var v))
                {
                    if (typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                    f.SetValue(target, Read(v, f.FieldType, f.GetValue(target)));
                }
        }

        static object Read(JsonElement e, Type t, object existing)
        {
            if (e.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            if (t == typeof(bool)) return e.ValueKind == JsonValueKind.True || e.ValueKind == JsonValueKind.Number && e.GetDouble() != 0;
            if (t.IsEnum)
                return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString()) : Enum.ToObject(t, (long)e.GetDouble());
            if (t.IsPrimitive || t == typeof(decimal))
            {
                double d = e.ValueKind == JsonValueKind.String ? double.Parse(e.GetString(), CultureInfo.InvariantCulture) : e.GetDouble();
                if (t == typeof(float) || t == typeof(double) || t == typeof(decimal)) return Convert.ChangeType(d, t, CultureInfo.InvariantCulture);
                return Convert.ChangeType(Math.Truncate(d), t, CultureInfo.InvariantCulture);
            }
            if (typeof(Object).IsAssignableFrom(t)) return existing;
            if (t.IsArray)
            {
                var et = t.GetElementType();
                if (e.ValueKind != JsonValueKind.Array) return Array.CreateInstance(et, 0);
                var arr = Array.CreateInstance(et, e.GetArrayLength());
                int i = 0;
                foreach (var item in e.EnumerateArray()) arr.SetValue(Read(item, et, null), i++);
                return arr;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var et = t.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(t);
                if (e.ValueKind == JsonValueKind.Array)
                    foreach (var item in e.EnumerateArray()) list.Add(Read(item, et, null));
                return list;
            }
            if (!Serializer.IsSerializable(t, true)) return existing;
            var obj = existing ?? Serializer.New(t);
            Fill(obj, e);
            return obj;
        }

        /// <summary>
        /// Unity also offers ToJson(obj, prettyPrint); this stub has only the one-argument form,
        /// whose output is compact as in Unity.
        /// </summary>
        public static string ToJson(object obj)
        {
            if (obj == null) return "";
            var ms = new MemoryStream();
            using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                Write(w, obj, obj.GetType(), 0);
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        static void Write(Utf8JsonWriter w, object v, Type t, int depth)
        {
            if (v is Object o) { w.WriteStartObject(); w.WriteNumber("instanceID", o ? o.m_Id : 0); w.WriteEndObject(); return; }
            if (v == null)
            {
                if (t == typeof(string)) w.WriteStringValue("");
                else if (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) { w.WriteStartArray(); w.WriteEndArray(); }
                else if (typeof(Object).IsAssignableFrom(t)) { w.WriteStartObject(); w.WriteNumber("instanceID", 0); w.WriteEndObject(); }
                else { w.WriteStartObject(); w.WriteEndObject(); }
                return;
            }
            switch (v)
            {
                case string s: w.WriteStringValue(s); return;
                case bool b: w.WriteBooleanValue(b); return;
                case float f: w.WriteNumberValue(f); return;
                case double d: w.WriteNumberValue(d); return;
                case decimal m: w.WriteNumberValue(m); return;
                case Enum _: w.WriteNumberValue(Convert.ToInt64(v)); return;
            }
            if (t.IsPrimitive) { w.WriteNumberValue(Convert.ToInt64(v)); return; }
            if (v is IList list && (t.IsArray || t.IsGenericType))
            {
                var et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                w.WriteStartArray();
                foreach (var item in list) Write(w, item, et, depth + 1);
                w.WriteEndArray();
                return;
            }
            w.WriteStartObject();
            if (depth < 10)
                foreach (var f in Serializer.Fields(v.GetType()))
                {
                    w.WritePropertyName(f.Name);
                    Write(w, f.GetValue(v), f.FieldType, depth + 1);
                }
            w.WriteEndObject();
        }
    }
}
