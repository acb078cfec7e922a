/*
 * Caches one PlayerPrefs value in memory. Reads come from the cache, and Set writes to PlayerPrefs
 * only when the value changes. Subclasses supply the typed read and write and append a type suffix
 * to the key.
 */
using UnityEngine;

public abstract class LocalStorageT<T> : ILocalStorage,ILocalStorage<T>
{
    protected T _defaultValue;
    
    protected T _value;

    protected string _name;

    protected abstract T GetPrefs();
    
    protected abstract void SetPrefs(T value);

    public LocalStorageT(string name, T defaultValue)
    {
        _name = name;
        _defaultValue = defaultValue;

        // A missing key is written with the default first, so the read below returns that default
        // rather than the PlayerPrefs type default.
        if (!PlayerPrefs.HasKey(name))
        {
            SetPrefs(defaultValue);
        }
        
        _value = GetPrefs();
    }
    
    public string Name => _name;
    
    public T Value
    {
        get => _value;
        set => Set(value);
    }

    public T Get()
    {
        return _value;
    }

    public void Set(T value)
    {
        //如果和原来的值相等，就不重新保存
        if (Equals(_value, value)) return;
            
        _value = value;
        SetPrefs(value);
    }

    public void Save()
    {
        SetPrefs(_value);
    }

    public void Reload()
    {
        _value = GetPrefs();
    }

    public void Reset()
    {
        // This goes through Set, so nothing is written when the value already equals the default.
        Set(_defaultValue);
    }

    public void Clear()
    {
        // The key then stays absent until Save, or a Set with a value different from the default,
        // writes it again.
        PlayerPrefs.DeleteKey(_name);
        _value = _defaultValue;
    }
}
