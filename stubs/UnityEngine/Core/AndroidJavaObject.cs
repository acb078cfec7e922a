// Stand-in for Unity's Android Java bridge (UnityEngine.AndroidJavaObject, and UnityPlayer.UnitySendMessage back): a Java class with a stand-in answers there, any other throws, as off Android.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string m_ClassName;
        readonly Type m_Type;
        readonly object m_Instance;

        public AndroidJavaObject(string className, params object[] args)
        {
            m_ClassName = className;
            m_Type = JavaClassAttribute.Find(className) ?? throw new Exception("AndroidJavaObject: no Java class " + className + " off Android");
            m_Instance = m_Type.IsAbstract ? null : Activator.CreateInstance(m_Type, args);
        }

        /// <summary>
        /// A Java method is chosen here by its name and argument count only, and the first match is
        /// called; Unity's bridge also uses the argument types to build the method's signature, so
        /// overloads with the same count are told apart there.
        /// </summary>
        public void Call(string methodName, params object[] args) => Invoke(BindingFlags.Instance, m_Instance, methodName, args);
        public void CallStatic(string methodName, params object[] args) => Invoke(BindingFlags.Static, null, methodName, args);

        void Invoke(BindingFlags kind, object target, string methodName, object[] args)
        {
            args = args ?? new object[0];
            var m = Array.Find(m_Type.GetMethods(BindingFlags.Public | kind), x => x.Name == methodName && x.GetParameters().Length == args.Length);
            if (m == null) throw new Exception("AndroidJavaObject: java.lang.NoSuchMethodError: " + m_ClassName + "." + methodName);
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { throw e.InnerException ?? e; }
        }
    }

    // Marks the stand-in of a Java class. The stand-ins live in the AndroidPlugins assembly, loaded when first asked for.
    [AttributeUsage(AttributeTargets.Class)]
    internal sealed class JavaClassAttribute : Attribute
    {
        readonly string m_ClassName;
        public JavaClassAttribute(string className) { m_ClassName = className; }

        static readonly Dictionary<string, Type> s_Classes = new Dictionary<string, Type>();
        static readonly HashSet<Assembly> s_Scanned = new HashSet<Assembly>();
        static bool s_PluginsLoaded;
        // the player's assemblies: those loaded beside the engine
        static readonly System.Runtime.Loader.AssemblyLoadContext s_Player = System.Runtime.Loader.AssemblyLoadContext.GetLoadContext(typeof(Object).Assembly);

        internal static Type Find(string className)
        {
            if (!s_PluginsLoaded)
            {
                s_PluginsLoaded = true;
                try { s_Player.LoadFromAssemblyName(new AssemblyName("AndroidPlugins")); } catch (Exception) { }
            }
            foreach (var asm in s_Player.Assemblies)
            {
                if (!s_Scanned.Add(asm) || !Array.Exists(asm.GetReferencedAssemblies(), n => n.Name == "UnityEngine")) continue;
                Type[] types;
                try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (var t in types)
                    if (t != null && t.GetCustomAttribute<JavaClassAttribute>() is JavaClassAttribute a) s_Classes[a.m_ClassName] = t;
            }
            return s_Classes.TryGetValue(className, out var type) ? type : null;
        }
    }

    // Java's way back: UnitySendMessage(gameObjectName, methodName, message), delivered in a later frame of the player loop
    // (after `delay` seconds of game time) to every MonoBehaviour of the active GameObject of that name that has the method.
    internal static class UnityPlayer
    {
        struct Message { public string gameObject, method, arg; public float at; public int frame; }
        static readonly List<Message> s_Queue = new List<Message>();

        /// <summary>
        /// The delay parameter belongs only to this stub; Java's UnityPlayer.UnitySendMessage takes
        /// three strings: object name, method name and message.
        /// </summary>
        internal static void UnitySendMessage(string gameObjectName, string methodName, string message, float delay = 0f)
        {
            s_Queue.Add(new Message { gameObject = gameObjectName, method = methodName, arg = message ?? "", at = Time.time + delay, frame = Time.frameCount });
        }

        internal static void Deliver()
        {
            var due = s_Queue.FindAll(m => m.at <= Time.time && m.frame < Time.frameCount);
            s_Queue.RemoveAll(m => m.at <= Time.time && m.frame < Time.frameCount);
            foreach (var m in due) SendMessage(m.gameObject, m.method, m.arg);
        }

        internal static void SendMessage(string gameObjectName, string methodName, string arg)
        {
            var go = GameObject.Find(gameObjectName);
            if (go == null) { Debug.LogWarning("UnitySendMessage: object " + gameObjectName + " not found!"); return; }
            bool received = false;
            foreach (var c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.m_Destroyed) continue;
                var withArg = Lifecycle.Find(c.GetType(), methodName, new[] { typeof(string) });
                var method = withArg ?? Lifecycle.Find(c.GetType(), methodName, Type.EmptyTypes);
                if (method == null) continue;
                received = true;
                Lifecycle.Invoke(c, method, withArg != null ? new object[] { arg } : null);
            }
            if (!received) Debug.LogWarning("UnitySendMessage " + methodName + " has no receiver on " + gameObjectName + "!");
        }
    }
}
