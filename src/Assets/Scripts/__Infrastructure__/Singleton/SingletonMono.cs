/*
 * Provides one MonoBehaviour component of type T on the shared object from DDOL, so the component
 * survives scene loads along with that object. On first access to Instance the component is found
 * or added, and OnInit runs once after it is stored.
 */
using UnityEngine;

public class SingletonMono<T> : MonoBehaviour where T : SingletonMono<T>
{
    protected static GameObject ddol;
    protected static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                if (ddol == null)
                {
                    ddol = Singleton<DDOL>.Instance.go;
                }
                //从ddol上取实例
                _instance = ddol.GetComponent<T>();
                // An existing component of type T on the object is reused; one is added only when
                // none is there.
                if (_instance == null)
                {
                    _instance = ddol.AddComponent<T>();
                }

                _instance.OnInit();
            }

            return _instance;
        }
    }

    /// <summary>
    /// 初始化 : 简单用于 Mgr
    /// </summary>
    protected virtual void OnInit()
    {
    }

    /// <summary>
    /// 释放
    /// </summary>
    public virtual void Dispose()
    {
        // Destroys only the component, not the shared object, and clears the field so the next
        // Instance access adds a fresh component.
        Destroy(_instance);
        _instance = null;
    }
}
