// Stand-in for Unity's Time, Debug, Application, SystemInfo, Handheld, LayerMask and the inspector attributes (UnityEngine).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("DOTween")]
[assembly: InternalsVisibleTo("Host")]
[assembly: InternalsVisibleTo("AndroidPlugins")]
[assembly: InternalsVisibleTo("Game.Tests")]

namespace UnityEngine
{
    public static class Time
    {
        static float s_DeltaTime, s_Time;
        static int s_FrameCount;
        internal static bool s_InFixed;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float deltaTime => s_InFixed ? fixedDeltaTime : s_DeltaTime;
        public static float time => s_Time;
        public static int frameCount => s_FrameCount;

        internal static void BeginFrame(float realDelta)
        {
            s_FrameCount++;
            s_DeltaTime = Math.Min(realDelta, 0.3333333f) * timeScale;
            s_Time += s_DeltaTime;
        }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        internal static void LogException(Exception e) => Write(LogType.Exception, e);

        static void Write(LogType type, object message)
        {
            string text = message is Exception e ? e.GetType().Name + ": " + e.Message : message == null ? "Null" : message.ToString();
            string trace = message is Exception ex ? ex.StackTrace ?? "" : "";
            if (Application.s_Echo)
                Console.WriteLine(type == LogType.Log ? text : "[" + type + "] " + text + (trace.Length > 0 ? "\n" + trace : ""));
            Application.logMessageReceived?.Invoke(text, trace, type);
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static LogCallback logMessageReceived;
        public static int targetFrameRate = -1;
        // The log goes to standard output unless UNITY_LOG is "off".
        internal static bool s_Echo = Environment.GetEnvironmentVariable("UNITY_LOG") != "off";
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                var hash = System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + Environment.UserName));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }

    public static class Handheld
    {
        internal static int s_Vibrations;
        /// <summary>
        /// Only counts the calls; no device vibrates, unlike Unity's Handheld.Vibrate.
        /// </summary>
        public static void Vibrate() => s_Vibrations++;
    }

    public struct LayerMask
    {
        // Unity's built-in layers; any other name gets the next user layer, as the project's settings would define it.
        static readonly Dictionary<string, int> s_Layers = new Dictionary<string, int>
        { { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 } };

        public static int NameToLayer(string layerName)
        {
            if (s_Layers.TryGetValue(layerName, out var l)) return l;
            // Unlike Unity, which gives -1 for a name the project does not define, a new name
            // takes the next user layer: with the five built-ins, the first new name gets 8 + 5 -
            // 5 = 8 and the next gets 9, and once 31 is taken (after 24 new names) any further
            // name gets -1.
            l = 8 + s_Layers.Count - 5;
            if (l > 31) return -1;
            s_Layers[layerName] = l;
            return l;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public readonly float min;
        public readonly float max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type m_Type;
        public RequireComponent(Type requiredComponent) { m_Type = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }
}

namespace UnityEngine.Video { internal static class VideoNamespace { } }
namespace UnityEngine.Rendering { internal static class RenderingNamespace { } }
namespace UnityEngine.Assertions { internal static class AssertionsNamespace { } }
