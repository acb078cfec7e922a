using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using Xunit;

// The tests share the process's environment (the PlayerPrefs file's path), so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A game test runs in its own load of the engine, the game and the host, as a new start of the program:
// no static state carries over from another test. PlayerPrefs go to a file of the test's own.
static class Fresh
{
    class Context : AssemblyLoadContext
    {
        readonly string _dir;
        public Context(string dir) : base(true) { _dir = dir; }

        protected override Assembly Load(AssemblyName name)
        {
            // xunit is resolved from the runner's load so Assert and its exceptions are the
            // runner's own types.
            if (name.Name.StartsWith("xunit")) return null;
            var path = Path.Combine(_dir, name.Name + ".dll");
            // Every other assembly beside the tests is loaded anew; any not found there falls back
            // to the runner's load.
            return File.Exists(path) ? LoadFromAssemblyPath(path) : null;
        }
    }

    // True when the caller is in the runner's load: the test method has then run in a fresh one.
    public static bool Elsewhere(object test, [CallerMemberName] string method = null)
    {
        var type = test.GetType();
        // Inside the fresh load the caller goes on with the test body.
        if (AssemblyLoadContext.GetLoadContext(type.Assembly) != AssemblyLoadContext.Default) return false;
        // A new PlayerPrefs file per test, so no saved state carries over.
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json"));
        Environment.SetEnvironmentVariable("UNITY_LOG", "off");
        Run(type, method);
        return true;
    }

    // The player quits and starts the program again: the test goes on in that method, in a new load that keeps the
    // PlayerPrefs file.
    public static void Restart(object test, string method)
    {
        // The environment is left as is, so the new load reads the same PlayerPrefs file.
        UnityEngine.PlayerLoop.Quit();
        Run(test.GetType(), method);
    }

    static void Run(Type type, string method)
    {
        var ctx = new Context(Path.GetDirectoryName(type.Assembly.Location));
        try
        {
            var copy = ctx.LoadFromAssemblyPath(type.Assembly.Location).GetType(type.FullName);
            copy.GetMethod(method).Invoke(Activator.CreateInstance(copy), null);
        }
        catch (TargetInvocationException e)
        {
            // Rethrows the test's own exception with its stack, so xunit reports the failed
            // assert, not the reflection wrapper.
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
        finally
        {
            // The load is collectible, so it is unloaded even when the test fails.
            ctx.Unload();
        }
    }
}
