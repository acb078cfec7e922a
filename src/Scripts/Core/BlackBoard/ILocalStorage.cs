/*
 * Value contracts: IBBCache<T> and ILocalStorage<T> expose a settable Value, IBBCache also takes a
 * handler through On, and the other two declare no members.
 */
using System;

public interface IBBCache<T>
{
    T Value { get; set; }
    void On(Action<object, object> handler);
}

public interface ILocalStorage
{
}

public interface ILocalStorage<T>
{
    T Value { get; set; }
}

public interface ILocalStorageDict<T>
{
}
