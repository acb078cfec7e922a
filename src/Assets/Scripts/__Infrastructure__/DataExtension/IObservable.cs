using System;

/// <summary>
/// 可监听的值 (新值, 旧值)
/// </summary>
public interface IObservable<T>
{
    T Value { get; set; }
    void On(Action<T, T> handler);
}

public interface IObservableLS<T>
{
}
