/*
 * Keeps a typed copy of one named blackboard entry, writes each changed value back into the
 * blackboard, and passes listener registration for that name to the blackboard. LocalStorageBB
 * adds a PlayerPrefs-backed LocalStorageT store. On construction the blackboard is first seeded
 * with the default and then overwritten with the stored value. Later writes go to both the store
 * and the blackboard. The bool, int, float and string subclasses only choose the store type and a
 * default.
 */
using System;
using UnityEngine;

/// <summary>
/// 缓存黑板的变量
/// </summary>
public class BBCache<T> : IBBCache<T>
{

    /// <summary>
    /// 黑板类
    /// </summary>
    protected BlackBoard _bb;

    /// <summary>
    /// 变量的名字
    /// </summary>
    protected string _name;

    /// <summary>
    /// 变量的值
    /// </summary>
    protected T _value;

    /// <summary>
    /// The short form seeds both the cache and the blackboard with default(T), for example 0 for
    /// int or null for a reference type.
    /// </summary>
    public BBCache(BlackBoard bb, string name) : this(bb, name, default){}
    
    public BBCache(BlackBoard bb, string name, T defaultValue)
    {
        _bb = bb;
        _name = name;
        _value = defaultValue;

        // The entry is written at construction, before any assignment, so it exists on the
        // blackboard from the start.
        bb.Set(name, defaultValue);
    }
    
    public void On(Action<object, object> handler)
    {
        _bb.On(_name, handler);
    }

    public void OnAndInit(Action<object, object> handler)
    {
        _bb.OnAndInit(_name,handler);
    }
    
    public void Off(Action<object, object> handler)
    {
        _bb.Off(_name, handler);
    }

    public void Listen(bool isOn,Action<object, object> handler)
    {
        _bb.Listen(isOn, _name, handler);
    }
    
    public void ListenAndInit(bool isOn,Action<object, object> handler)
    {
        _bb.ListenAndInit(isOn, _name,handler);
    }
    
    public virtual T Value
    {
        get => _value;
        set
        {
            // The static Equals also handles null on either side, and assigning the current value
            // writes nothing to the blackboard.
            if (Equals(_value, value)) return;
            _value = value;

            _bb.Set(_name, value);
        }
    }
}

public abstract class LocalStorageBB<T,T2> : BBCache<T>, IBBCache<T>,ILocalStorage<T>,ILocalStorage where T2 : LocalStorageT<T>
{
    protected T2 _ls;

    protected abstract T2 CreateLS(string name, T defaultValue);
    
    public LocalStorageBB(BlackBoard bb, string name, T defaultValue) : base(bb, name, defaultValue)
    {
        // CreateLS runs after the base constructor has already written defaultValue to the
        // blackboard. The store then reads PlayerPrefs, first writing defaultValue if the key is
        // absent.
        _ls = CreateLS(name, defaultValue);
        // This replaces the seeded default with the persisted value. For example, with default 0
        // and stored 5, both the blackboard and _value end at 5.
        bb.Set(name,_ls.Value);

        _value = _ls.Value;
    }

    public override T Value
    {
        get => _value;
        set
        {
            //如果和原来的值相等，就不重新保存
            if (Equals(_value, value)) return;
            
            _value = value;
            
            // The store, and through it PlayerPrefs, is updated before the blackboard entry.
            _ls.Set(value);
            _bb.Set(_name, value);
        }
    }

    public void Save()
    {
        _ls.Set(_ls.Get());
    }

    public void Reload()
    {
        // Reload reads PlayerPrefs into the store. Assigning Value then reaches the blackboard
        // only if the value differs from the cache; the store's own Set is skipped because it
        // already holds that value.
        _ls.Reload();
        Value = _ls.Value;
    }
    
    public void Reset()
    {
        // Reset writes the default into the store and PlayerPrefs, and the Value assignment then
        // carries it to the blackboard.
        _ls.Reset();
        Value = _ls.Value;
    }

    public void Clear()
    {
        // Clear touches only the store: _value and the blackboard entry keep their current value.
        _ls.Clear();
    }
}

/// <summary>
/// The two-argument constructors of the bool, int, float and string variants default to false, 0, 0
/// and the empty string.
/// </summary>
public class LocalStorageBBBool : LocalStorageBB<bool,LocalStorageBool>
{
    public LocalStorageBBBool(BlackBoard bb, string name) : this(bb,name,false)
    {
    }

    public LocalStorageBBBool(BlackBoard bb, string name, bool defaultValue) : base(bb, name, defaultValue)
    {
    }

    protected override LocalStorageBool CreateLS(string name,bool defaultValue)
    {
        return new LocalStorageBool(name,defaultValue);
    }
}


public class LocalStorageBBInt : LocalStorageBB<int, LocalStorageInt>
{
    public LocalStorageBBInt(BlackBoard bb, string name) : this(bb, name, 0){}
    public LocalStorageBBInt(BlackBoard bb, string name, int defaultValue) : base(bb, name, defaultValue){}

    protected override LocalStorageInt CreateLS(string name, int defaultValue)
    {
        return new LocalStorageInt(name, defaultValue);
    }
}

public class LocalStorageBBFloat : LocalStorageBB<float, LocalStorageFloat>
{
    public LocalStorageBBFloat(BlackBoard bb, string name) : this(bb, name, 0){}
    public LocalStorageBBFloat(BlackBoard bb, string name, float defaultValue) : base(bb, name, defaultValue){}

    protected override LocalStorageFloat CreateLS(string name, float defaultValue)
    {
        return new LocalStorageFloat(name, defaultValue);
    }
}

public class LocalStorageBBString : LocalStorageBB<string, LocalStorageString>
{
    public LocalStorageBBString(BlackBoard bb, string name) : this(bb, name, ""){}
    public LocalStorageBBString(BlackBoard bb, string name, string defaultValue) : base(bb, name, defaultValue) {}

    protected override LocalStorageString CreateLS(string name, string defaultValue)
    {
        return new LocalStorageString(name,defaultValue);
    }
}
