using System;
using UnityEngine;

/// <summary>
/// 监听 值变化
/// </summary>
/// <typeparam name="T"></typeparam>
public class Observable<T> : IObservable<T>
{
    /// <summary>
    /// 名字
    /// </summary>
    public string name;

    /// <summary>
    /// 值
    /// </summary>
    protected T _value;

    public Observable() { }

    /// <summary>
    /// 构造方法
    /// </summary>
    /// <param name="value"></param>  
    public Observable(T value)
    {
        _value = value;
    }

    /// <summary>
    /// 构造方法
    /// </summary>
    /// <param name="value"></param>
    /// <param name="name"></param>
    public Observable(T value, string name)
    {
        _value = value;
        this.name = name;
    }


    /// <summary>
    /// Value
    /// </summary>
    public virtual T Value
    {
        get { return _value; }
        set
        {
            T oldValue = _value;
            // Uses object.Equals, so value types compare by value and setting an equal value emits
            // nothing.
            if (Equals(oldValue, value)) return; //防止设置相同值
            _value = value;
            Emit(value, oldValue);
        }
    }

    /// <summary>
    /// 设值但不通知
    /// </summary>
    public void QuiteSet(T value)
    {
        // Writes without emitting, so handlers never see this change.
        _value = value;
    }

    /// <summary>
    /// 值变化事件 (新值, 旧值)
    /// </summary>
    private event Action<T, T> _event;


    /// <summary>
    /// 监听
    /// </summary>
    /// <param name="handler"></param>
    public void On(Action<T, T> handler)
    {
        // Removing first keeps each handler registered at most once, however often On is called.
        _event -= handler;
        _event += handler;
    }

    /// <summary>
    /// 监听并赋值
    /// </summary>
    /// <param name="handler"></param>
    public void OnAndInit(Action<T, T> handler)
    {
        On(handler);
        try
        {
            // Old and new are both the current value on this first call. A throwing handler is
            // logged but stays registered.
            handler.Invoke(_value, _value);
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }

    /// <summary>
    /// 解除监听
    /// </summary>
    /// <param name="handler"></param>
    public void Off(Action<T, T> handler)
    {
        _event -= handler;
    }

    /// <summary>
    /// 监听
    /// </summary>
    /// <param name="isOn"></param>
    /// <param name="handler"></param>
    public void Listen(bool isOn, Action<T, T> handler)
    {
        if (isOn) On(handler);
        else Off(handler);
    }

    /// <summary>
    /// 监听赋值
    /// </summary>
    /// <param name="isOn"></param>
    /// <param name="handler"></param>
    public void ListenAndInit(bool isOn, Action<T, T> handler)
    {
        if (isOn) OnAndInit(handler);
        else Off(handler);
    }

    /// <summary>
    /// 刷新
    /// </summary>
    /// <param name="value1"></param>
    /// <param name="value2"></param>
    protected void Emit(T value1, T value2)
    {
        if (_event == null) return;
        // Each handler is called on its own, so one throwing handler does not stop the rest.
        // DynamicInvoke wraps their exceptions in TargetInvocationException.
        Delegate[] fs = _event.GetInvocationList();
        for (int i = 0; i < fs.Length; i++)
        {
            try
            {
                fs[i].DynamicInvoke(value1, value2);
            }
            catch (Exception e)
            {
                // Logged in the order old -> new.
                Debug.LogError("[Observable] Emit error with name : " + name + ", " + value2 + " -> " + value1);
                Debug.LogError(e);
            }
        }
    }
}
