/*
 * Groups many persisted values of one type under a shared prefix. Each string key gets its own
 * LocalStorageT, created on first access with the name "prefix_key" and the dictionary's default.
 * The indexer, GetLocalStorage and GetILocalStorage all go through this same lazy creation. Reset
 * and enumeration cover only the keys already looked up in this instance. The four subclasses only
 * choose the store type and the default.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Here and in the int, float and string variants, the one-argument constructor defaults to false,
/// 0, 0 or the empty string.
/// </summary>
public class LocalStorageDictBool : LocalStorageDict<bool, LocalStorageBool>
{
    public LocalStorageDictBool(string name) : this(name,false) { }
    public LocalStorageDictBool(string name, bool defaultValue) : base(name, defaultValue) { }

    protected override LocalStorageBool CreateLS(string name, bool defaultValue)
    {
        return new LocalStorageBool(name,defaultValue);
    }
}

public class LocalStorageDictInt : LocalStorageDict<int, LocalStorageInt>
{
    public LocalStorageDictInt(string name) : this(name, 0) { }
    public LocalStorageDictInt(string name, int defaultValue) : base(name, defaultValue) { }
    
    protected override LocalStorageInt CreateLS(string name, int defaultValue)
    {
        return new LocalStorageInt(name,defaultValue);
    }
}

public class LocalStorageDictFloat : LocalStorageDict<float, LocalStorageFloat>
{
    public LocalStorageDictFloat(string name) : this(name, 0) { }
    public LocalStorageDictFloat(string name, float defaultValue) : base(name, defaultValue) { }
    
    protected override LocalStorageFloat CreateLS(string name, float defaultValue)
    {
        return new LocalStorageFloat(name,defaultValue);
    }
}

public class LocalStorageDictString : LocalStorageDict<string, LocalStorageString>
{
    public LocalStorageDictString(string name) : this(name, "") { }
    public LocalStorageDictString(string name, string defaultValue) : base(name, defaultValue) { }
    protected override LocalStorageString CreateLS(string name, string defaultValue)
    {
        return new LocalStorageString(name, defaultValue);
    }
}


public abstract class LocalStorageDict<T,T2> : ILocalStorageDict<T>, IEnumerable<T>, System.Collections.IEnumerable where T2:LocalStorageT<T>
{
    protected T _defaultValue;

    protected string _name;
    
    protected abstract T2 CreateLS(string name, T defaultValue);
    
    /// <summary>
    /// Holds only the stores created by earlier lookups. Keys saved in PlayerPrefs from an earlier
    /// run are missing here until they are looked up again.
    /// </summary>
    protected Dictionary<string, T2> _dict = new Dictionary<string, T2>();

    public LocalStorageDict(string name, T defaultValue)
    {
        _name = name;
        _defaultValue = defaultValue;
    }

    public T this[string key]
    {
        // Reading a key not seen before creates its store, which writes the default to PlayerPrefs
        // if that key was never stored.
        get => GetLocalStorage(key).Value;
        set => GetLocalStorage(key).Value = value;
    }

    /// <summary>
    /// 获得具体的 LocalStorage
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public T2 GetLocalStorage(string key)
    {
        T2 ls;
        if (!_dict.TryGetValue(key, out ls))
        {
            // The store appends its own type suffix. For example, prefix "level" with key "3" in
            // LocalStorageDictInt becomes the PlayerPrefs key "level_3_I".
            _dict[key] = ls = CreateLS(_name + "_" + key, _defaultValue);
        }
        
        return ls;
    }
    
    /// <summary>
    /// 获得接口类型的 LocalStorage
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public ILocalStorage<T> GetILocalStorage(string key)
    {
        return GetLocalStorage(key);
    }

    public void Reset()
    {
        // Each created store is reset to the dictionary default and written to PlayerPrefs; keys
        // never looked up keep their saved values.
        foreach (var kv in _dict)
        {
            kv.Value.Reset();
        }
    }
    
    /// <summary>
    /// 返回迭代器
    /// </summary>
    /// <returns></returns>
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
    
    public IEnumerator<T> GetEnumerator()
    {
        // Yields stored values, not keys, in the dictionary's order. Looking up a new key during a
        // foreach adds to _dict, and the Dictionary enumerator then throws
        // InvalidOperationException on its next MoveNext.
        return new Enumerator(_dict);
    }

    /// <summary>
    /// 为了避免发生 GC 优化，使用一个结构体进行遍历
    /// </summary>
    private struct Enumerator : IEnumerator<T>
    {
        private Dictionary<string, T2>.Enumerator _e;
        
        public Enumerator(Dictionary<string, T2> dict)
        {
            _e = dict.GetEnumerator();
        }
        
        /// <summary>
        /// Unwraps the key/value pair to the store, then the store to its cached value.
        /// </summary>
        public T Current => _e.Current.Value.Value;
        
        object System.Collections.IEnumerator.Current => _e.Current.Value.Value;

        public void Dispose()
        {
            _e.Dispose();
        }
        
        public bool MoveNext()
        {
            return _e.MoveNext();
        }
        
        public void Reset()
        {
            
        }
    }
}
