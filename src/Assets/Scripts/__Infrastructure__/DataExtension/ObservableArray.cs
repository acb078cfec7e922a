/*
 * Holds a fixed-length array and notifies registered handlers with (index, new value, old value)
 * when an element changes. Writes through the indexer or Set raise events only when the new value
 * differs by Equals; QuiteSet writes without an event, and OnAndInit replays every current element
 * to a new handler. Handlers are kept in a list so Emit can keep iterating correctly when a
 * handler removes itself during notification. Each handler's exception is logged without stopping
 * the rest.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ObservableArray<T>
{
    public string name;
    private T[] _values;

    private List<Action<int, T, T>> _list = new List<Action<int, T, T>>();

    public ObservableArray(int length)
    {
        _values = new T[length];
    }

    public ObservableArray(int length, string name) : this(length)
    {
        this.name = name;
    }

    /// <summary>
    /// Keeps the caller's array itself, so writes made directly to it bypass change events.
    /// </summary>
    public ObservableArray(T[] data)
    {
        _values = data;
    }

    public ObservableArray(T[] data, string name) : this(data)
    {
        this.name = name;
    }

    public int Length
    {
        get { return _values.Length; }
    }


    public T this[int i]
    {
        get { return _values[i]; }
        set
        {
            T oldValue = _values[i];
            if (Equals(oldValue, value)) //防止设置相同值
                return;
            _values[i] = value;
            Emit(i, value, oldValue);
        }
    }


    /// <summary>
    /// 赋值
    /// </summary>
    /// <param name="i"></param>
    /// <param name="t"></param>
    public void Set(int i, T t)
    {
        // Unlike the indexer, this stores the value even when Equals reports it equal, which
        // replaces an equal but distinct instance without raising an event.
        T oldValue = _values[i];
        _values[i] = t;
        if (!Equals(t, oldValue))
        {
            Emit(i, t, oldValue);
        }
    }

    /// <summary>
    /// 赋值 无事件触发
    /// </summary>
    /// <param name="i"></param>
    /// <param name="t"></param>
    public void QuiteSet(int i, T t)
    {
        _values[i] = t;
    }


    /// <summary>
    /// 监听
    /// </summary>
    /// <param name="handler"></param>
    public void On(Action<int, T, T> handler)
    {
        // A handler already in the list is ignored, so it never receives the same event twice.
        if (_list.Contains(handler)) return;
        _list.Add(handler);
    }

    /// <summary>
    /// 监听并赋值
    /// </summary>
    /// <param name="handler"></param>
    public void OnAndInit(Action<int, T, T> handler)
    {
        On(handler);
        for (int i = 0; i < _values.Length; i++)
        {
            T t = _values[i];
            try
            {
                // New and old are both the current value, which marks an initial sync rather than
                // a change.
                handler.Invoke(i, t, t);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }
    }

    /// <summary>
    /// 解除监听
    /// </summary>
    /// <param name="handler"></param>
    public void Off(Action<int, T, T> handler)
    {
        _list.Remove(handler);
    }

    /// <summary>
    /// 监听
    /// </summary>
    /// <param name="isOn"></param>
    /// <param name="handler"></param>
    public void Listen(bool isOn, Action<int, T, T> handler)
    {
        if (isOn) On(handler);
        else Off(handler);
    }

    /// <summary>
    /// 监听赋值
    /// </summary>
    /// <param name="isOn"></param>
    /// <param name="handler"></param>
    public void ListenAndInit(bool isOn, Action<int, T, T> handler)
    {
        if (isOn) OnAndInit(handler);
        else Off(handler);
    }

    /// <summary>
    /// 刷新
    /// </summary>
    /// <param name="index"></param>
    /// <param name="value1"></param>
    /// <param name="value2"></param>
    protected void Emit(int index, T value1, T value2)
    {
        if (_list.Count == 0) return;
        int i = 0;
        // Count is read again on every pass, so handlers added during Emit are called in the same
        // pass.
        while (i < _list.Count)
        {
            var handler = _list[i];
            try
            {
                handler.Invoke(index, value1, value2);
            }
            catch (Exception e)
            {
                Debug.LogError("[ObservableArray] Emit error with name : " + name + ", " + index + " : " + value2 +
                               " -> " + value1);
                Debug.LogError(e);
            }

            // Example: with [A, B, C], if A calls Off(A) the list becomes [B, C]. _list[0] is now
            // B, not A, so i stays at 0 and B runs next instead of being skipped.
            if (i < _list.Count && _list[i] == handler) //自身被移除时，后一个已移到 i 处
                i++;
        }
    }
}
