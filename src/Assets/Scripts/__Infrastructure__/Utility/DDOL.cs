using UnityEngine;

/// <summary>
/// Owns one scene-persistent GameObject named "ddol". The private constructor, reached through
/// Singleton's reflection, reuses an existing object with that name or creates one, then marks it
/// DontDestroyOnLoad. SetDDOL parents objects under its transform so they persist with it.
/// </summary>
public class DDOL : Singleton<DDOL>
{
    public GameObject go;
    public Transform root;

    private DDOL()
    {
        go = GameObject.Find("ddol");
        if (go == null) go = new GameObject("ddol");

        root = go.transform;
        GameObject.DontDestroyOnLoad(go);
    }

    public void SetDDOL(MonoBehaviour mono)
    {
        mono.transform.SetParent(root);
    }

    public void SetDDOL(GameObject go)
    {
        go.transform.SetParent(root);
    }

    public void SetDDOL(Transform tsf)
    {
        tsf.SetParent(root);
    }
}
