/*
 * Base component for objects that other code finds by GameObject name. Create makes a GameObject
 * that survives scene loads and adds the derived component T. Awake then renames the object to T's
 * GAME_OBJECT_NAME and stores the type name, which Log uses to tag editor-only messages.
 */
using System.Diagnostics;
using UnityEngine;


public abstract class AndroidCallBackListenerBase<T> : MonoBehaviour where T : AndroidCallBackListenerBase<T>
{
    private string typeName;


    public static T Create()
    {
        GameObject go = new GameObject("AndroidCallBackListenerBase");

        // Keeps the listener alive across scene loads.
        DontDestroyOnLoad(go);

        return go.AddComponent<T>();
    }


    protected virtual void Awake()
    {
        typeName = typeof(T).Name;

        // The temporary name set in Create is replaced here, so the object can be found only by
        // the subclass's name.
        gameObject.name = GAME_OBJECT_NAME;
    }


    /// <summary>
    /// Because of Conditional, calls to Log, including building their arguments, are compiled out
    /// wherever UNITY_EDITOR is not defined.
    /// </summary>
    [Conditional("UNITY_EDITOR")]
    protected virtual void Log(string msg)
    {
        UnityEngine.Debug.Log(System.DateTime.Now.ToString() + " [" + typeName + "] - " + msg);
    }


    public abstract string GAME_OBJECT_NAME { get; }
}
