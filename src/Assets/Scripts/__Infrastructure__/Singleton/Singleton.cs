/*
 * Creates one instance per closed type T on first access to Instance and calls OnInit once on it.
 * Creation uses reflection, so a private parameterless constructor is accepted. Dispose clears the
 * stored instance, so the next access builds and initializes a new one.
 */
using System.Reflection;
using UnityEngine;

public class Singleton<T> where T : Singleton<T>
{
    protected static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                // The instance is stored before OnInit runs, so OnInit can read Instance without
                // creating a second object.
                _instance = CreateInstance();
                _instance.OnInit();
            }

            return _instance;
        }
    }

    /// <summary>
    /// 通过无参构造方法(含非公开)创建实例
    /// </summary>
    private static T CreateInstance()
    {
        var constructorInfos = typeof(T).GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        foreach (var consInfo in constructorInfos)
        {
            var parameters = consInfo.GetParameters();
            if (parameters.Length == 0)
            {
                // The first constructor with no parameters is used; Invoke(null) passes it no
                // arguments.
                return consInfo.Invoke(null) as T;
            }
        }
        Debug.LogError($"[Singleton][CreateInstance] '{typeof(T).Name}' create fail. Cannot find nonparamters constructor in {constructorInfos.Length} constructors.");
        return default(T);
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
        _instance = null;
    }
}
