/*
 * Stores values by string key and calls per-key listeners with the new and previous value whenever
 * Set changes a value. Handlers are kept per key in the order they were added, and a key's list is
 * dropped when its last handler is removed. Emit tolerates handlers that add or remove listeners
 * for the same key while it runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 基于object的字典数据管理
/// </summary>
public class BlackBoard : BlackBoard<object> { }

/// <summary>
/// 采取字典方式来保存和接受数据的数据中心
/// </summary>
public class BlackBoard<T>
{
    /// <summary>
    /// Current values; a key appears only after a Set that changed its value, so setting default(T)
    /// on an unset key stores nothing.
    /// </summary>
    private Dictionary<string, T> _values = new Dictionary<string, T>();
    /// <summary>
    /// Listener lists per key; On keeps a handler at most once per key.
    /// </summary>
    private Dictionary<string, List<Action<T, T>>> _dict = new Dictionary<string, List<Action<T, T>>>();

    /// <summary>
    /// 注册监听数据(value1为最新值，value2为原始值)
    /// </summary>
    /// <param name="name">名字</param>
    /// <param name="handler">监听函数</param>
    public void On(string name, Action<T, T> handler)
    {
        List<Action<T, T>> handlerList;

        if (!_dict.TryGetValue(name, out handlerList))
        {
            handlerList = _dict[name] = new List<Action<T, T>>();
        }
        else if (handlerList.Contains(handler))
        {
            return;
        }

        handlerList.Add(handler);
    }

    /// <summary>
    /// 注册监听数据并初始化该数据
    /// </summary>
    /// <param name="name">名字</param>
    /// <param name="handler">监听函数</param>
    public void OnAndInit(string name, Action<T, T> handler)
    {
        // Registers first, then calls the handler once with the current value as both new and old,
        // default(T) for a key never set.
        On(name, handler);
        var value = Get(name);
        handler(value, value);
    }

    /// <summary>
    /// 移除监听数据(与监听函数的顺序可以不一致)
    /// </summary>
    /// <param name="name">名字</param>
    /// <param name="handler">监听函数</param>
    public void Off(string name, Action<T,T> handler)
    {
        List<Action<T,T>> handlerList;
        if (!_dict.TryGetValue(name, out handlerList))
        {
            return;
        }

        // Removes the first matching delegate; a handler that was never added changes nothing.
        handlerList.Remove(handler);
        if (handlerList.Count == 0)
        {
            _dict.Remove(name);
        }
    }

    /// <summary>
    /// 二合一 监听/解除监听
    /// </summary>
    /// <param name="isOn">监听/解除监听</param>
    /// <param name="name">名字</param>
    /// <param name="handler">监听函数</param>
    public void Listen(bool isOn, string name, Action<T,T> handler)
    {
        if (isOn)
            On(name, handler);
        else
            Off(name, handler);
    }

    /// <summary>
    /// 二合一 监听/解除监听(监听时会立即执行一次监听函数)
    /// </summary>
    /// <param name="isOn">监听/解除监听</param>
    /// <param name="name">名字</param>
    /// <param name="handler">监听函数</param>
    public void ListenAndInit(bool isOn, string name, Action<T,T> handler)
    {
        if (isOn)
            OnAndInit(name, handler);
        else
            Off(name, handler);
    }

    /// <summary>
    /// 向数据中心发送数据,与MessageCenter的SendMessage功能相同
    /// </summary>
    protected void Emit(string name, T value1, T value2)
    {
        List<Action<T,T>> handlerList;

        if (!_dict.TryGetValue(name, out handlerList))
        {
            return;
        }
        // An index loop instead of foreach lets handlers change this list during the call; a
        // handler added meanwhile is appended and runs in the same emit.
        int i = 0;
        while (i < handlerList.Count)
        {
            var handler = handlerList[i];
        	// A throwing handler is logged and the remaining handlers still run.
        	try 
            {
                handler(value1, value2);
            }
            catch (Exception e)
            {
                Debug.LogError("[BlackBoard] Emit error with name : " + name +", "+ value2 +" -> " + value1);
                Debug.LogError(e);
            }
            ///执行handlerList[i]监听函数时，可能增删自身事件列表的监听函数
            ///自身仍在i处才前进；自身被移除时，后一个已移到i处
            if (i < handlerList.Count && handlerList[i] == handler)
            {
                i++;
            }
        }
    }

    /// <summary>
    /// 根据名字获取数据中心中的最新值
    /// </summary>
    /// <param name="name">名字</param>
    public T Get(string name)
    {
        T value;
        _values.TryGetValue(name, out value);
        return value;
    }

    /// <summary>
    /// 根据名字在数据中心设置新值，同时发送通知
    /// </summary>
    /// <param name="name">名字</param>
    /// <param name="value">数据，当不等于原始值时传监听函数</param>
    public void Set(string name, T value)
    {
        var old = Get(name);
        // object.Equals handles nulls and value equality, so setting the same value again notifies
        // nobody.
        if (object.Equals(old, value))
        {
            return;
        }

        _values[name] = value;
        // Stored before emitting, so handlers that call Get already see the new value.
        Emit(name, value, old);
    }
}
