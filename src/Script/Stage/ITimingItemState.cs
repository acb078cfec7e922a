using System;

/// <summary>
/// 限时 buff 的状态和剩余时间
/// </summary>
public interface ITimingItemState : IDisposable
{
    bool isOn { get; }
    event Action<bool> onValueChange;
    event Action<float> onTimeChange;
    void PreSet();
    void Set(float time);
}
