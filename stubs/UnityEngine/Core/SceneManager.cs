// Stand-in for Unity's SceneManager (UnityEngine.SceneManagement): a scene load destroys the roots not kept on load, then raises sceneLoaded for the host to build the scene.
using System;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal string m_Name;
        public string name => m_Name;
    }

    public static class SceneManager
    {
        static Scene s_Active;
        static string s_Pending;
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => s_Active;
        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        // As in Unity, the scene is loaded at the start of the next frame.
        public static void LoadScene(string sceneName, LoadSceneMode mode) => s_Pending = sceneName;

        internal static void LoadPending()
        {
            if (s_Pending == null) return;
            var name = s_Pending;
            s_Pending = null;
            foreach (var go in GameObject.roots.ToArray())
                if (!go.m_DontDestroy) Object.Destroy(go);
            PlayerLoop.FlushDestroyed();
            s_Active = new Scene { m_Name = name };
            sceneLoaded?.Invoke(s_Active, LoadSceneMode.Single);
        }
    }
}
