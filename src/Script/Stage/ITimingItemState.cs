using System;

/// <summary>
/// A buff that is on for a time (BoatNS.TimingItemState): its state, its changes and its remaining time.
/// </summary>
public interface ITimingItemState : IDisposable
{
    bool isOn { get; }
    event Action<bool> onValueChange;
    event Action<float> onTimeChange;
    void PreSet();
    void Set(float time);
}
