/*
 * Binds an Observable value to a storage object of type T2 that each subclass builds through
 * CreateLS. The constructor loads the stored value as the starting value without raising an event.
 * Every later change passes through the overridden Value setter, which writes to storage before
 * notifying listeners. Reload, Reset and Clear act on storage first and then copy its value back
 * through the same setter. The four subclasses only choose the value type, the default value and
 * the storage class.
 */
using UnityEngine;

public abstract class ObservableLS<T, T2> : Observable<T>, IObservableLS<T> where T2 : LocalStorageT<T>
{
    protected T2 _ls;

    /// <summary>
    /// Called from the base constructor before a subclass constructor body runs, so an override
    /// must not depend on fields the subclass sets there.
    /// </summary>
    protected abstract T2 CreateLS(string name, T defaultValue);


    public ObservableLS(string name, T defaultValue) : base(defaultValue, name)
    {
        _ls = CreateLS(name, defaultValue);
        // Replaces the default passed to the base constructor with the stored value. It is
        // assigned to the field directly, so no listener is called.
        _value = _ls.Value;
    }

    public override T Value
    {
        set
        {
            if (Equals(_value, value))
                return;
            // Storage is written first, then base.Value stores the value and emits (new, old).
            // Equal values return before either step.
            _ls.Set(value);

            base.Value = value;
        }
    }

    public void Save()
    {
        _ls.Save();
    }

    ///重新读取
    public void Reload()
    {
        _ls.Reload();
        // Assigning through Value notifies listeners only when the reloaded value differs from the
        // cached one, and in that case also passes it back to _ls.Set.
        this.Value = _ls.Value;
    }

    ///将重置为 默认值
    public void Reset()
    {
        _ls.Reset();
        this.Value = _ls.Value;
    }

    public void Clear()
    {
        _ls.Clear();
        this.Value = _ls.Value;
    }
}

public class ObservableLSBool : ObservableLS<bool, LocalStorageBool>
{
    public ObservableLSBool(string name) : this(name, false)
    {
    }

    public ObservableLSBool(string name, bool defaultValue) : base(name, defaultValue)
    {
    }

    protected override LocalStorageBool CreateLS(string name, bool defaultValue)
    {
        return new LocalStorageBool(name, defaultValue);
    }
}

public class ObservableLSInt : ObservableLS<int, LocalStorageInt>
{
    public ObservableLSInt(string name) : this(name, 0)
    {
    }

    public ObservableLSInt(string name, int defaultValue) : base(name, defaultValue)
    {
    }

    protected override LocalStorageInt CreateLS(string name, int defaultValue)
    {
        return new LocalStorageInt(name, defaultValue);
    }
}

public class ObservableLSFloat : ObservableLS<float, LocalStorageFloat>
{
    public ObservableLSFloat(string name) : this(name, 0f)
    {
    }

    public ObservableLSFloat(string name, float defaultValue) : base(name, defaultValue)
    {
    }

    protected override LocalStorageFloat CreateLS(string name, float defaultValue)
    {
        return new LocalStorageFloat(name, defaultValue);
    }
}

public class ObservableLSString : ObservableLS<string, LocalStorageString>
{
    public ObservableLSString(string name) : this(name, "")
    {
    }

    public ObservableLSString(string name, string defaultValue) : base(name, defaultValue)
    {
    }

    protected override LocalStorageString CreateLS(string name, string defaultValue)
    {
        return new LocalStorageString(name, defaultValue);
    }
}
