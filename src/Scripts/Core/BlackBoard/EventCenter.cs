/*
 * Keeps an ordered list of handlers for each event name and calls them in registration order,
 * passing one argument of type T, when that name is emitted. The Enum overloads convert the member
 * with ToString, so an enum member and a string with the same text share one list. A handler is
 * stored only once per name, and a name's entry is removed when its last handler goes. A handler
 * that throws is logged without stopping the others.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 工具类，按名字注册监听并触发事件
/// </summary>
public class EventCenter<T>
{
    /// <summary>
    /// A name is a key here only while it has at least one handler.
    /// </summary>
    private Dictionary<string, List<Action<T>>> _dict = new Dictionary<string, List<Action<T>>>();
    
    /// <summary>
    /// 注册某个状态的监听
    /// </summary>
    /// <param name="name">状态名</param>
    /// <param name="handler">绑定的方法</param>
    public void On(Enum name, Action<T> handler)
    {
        On(name.ToString(),handler);
    }

    public void On(string name,Action<T> handler)
    {
        List<Action<T>> list;

        // A handler already in the list is ignored. Delegates compare by method and target, so two
        // equal delegates count as one registration.
        if (!_dict.TryGetValue(name, out list))
        {
            list = _dict[name] = new List<Action<T>>();
        }
        else if(list.Contains(handler)) return;
            
        list.Add(handler);
    }

    /// <summary>
    /// 拆除监听
    /// </summary>
    /// <param name="name"></param>
    /// <param name="handler"></param>
    public void Off(Enum name, Action<T> handler)
    {
        Off(name.ToString(),handler);
    }
    
    public void Off(string name, Action<T> handler)
    {
        List<Action<T>> list;

        if (!_dict.TryGetValue(name, out list))
        {
            return;
        }
        
        list.Remove(handler);
        
        // Dropping the empty list keeps names with no handlers out of the dictionary. Off for an
        // unknown name or handler does nothing.
        if (list.Count == 0) _dict.Remove(name);
    }
    
    
    /// <summary>
    /// 是否开启监听
    /// </summary>
    /// <param name="name"></param>
    /// <param name="handler"></param>
    public void Listen(bool isOn, Enum name, Action<T> handler)
    {
        Listen(isOn,name.ToString(),handler);
    }
    
    public void Listen(bool isOn,string name, Action<T> handler)
    {
        if (isOn)
        {
            On(name, handler);
        }
        else Off(name, handler);
    }

    /// <summary>
    /// 静默式触发特定状态，不会记录在日志
    /// </summary>
    /// <param name="name"></param>
    /// <param name="value"></param>
    public void EmitQuiet(Enum name, T value = default)
    {
        _Emit(name.ToString(), value,false);
    }
    
    public void EmitQuiet(string name, T value = default)
    {
        _Emit(name, value,false);
    }
    
    public void Emit(Enum name, T value = default)
    {
        _Emit(name.ToString(),value,true);
    }
    
    public void Emit(string name, T value = default)
    {
        _Emit(name,value,true);
    }


    private void _Emit(string name, T value,bool isLog)
    {
        List<Action<T>> list;
        if (!_dict.TryGetValue(name,out list))
        {
            return;
        }
        
        // The index advances only when the handler just called is still at slot i. If it removed
        // itself, the next handler has shifted into i and runs next: with [A, B, C], A calling
        // Off(A) leaves [B, C] with i still 0, so B runs. Handlers added during the loop are
        // appended and run in the same emit.
        int i = 0;
        
        for (; i < list.Count; )
        {
            var handler = list[i];
            // Each call is guarded, so a failing handler only logs the event name and the
            // exception, and later handlers still run.
            try
            {
                handler.Invoke(value);
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError("[EventCenter] Emit error with name : "+name);
                UnityEngine.Debug.LogError(e);
            }
        
            //如果自身仍在 i 处，就增加 i 
            if (i < list.Count && list[i] == handler)
            {
                ++i;
            }

            
        }
    }
    
    private List<Action<T>> _GetList(string name)
    {
        _dict.TryGetValue(name, out List<Action<T>> list);
        return list;
    }
}
