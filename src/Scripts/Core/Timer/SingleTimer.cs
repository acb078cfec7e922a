/*
 * Keeps at most one pending Timer timeout. OnEnd clears the id and the callback before calling it,
 * so isFree is already true inside the callback and a Run made there is not undone.
 */
using System;

/// <summary>
/// 单个计时 : 再次 Run 会取消上一次
/// </summary>
public class SingleTimer
{
    Action _onEnd;
    int _timer = -1;

    public bool isFree { get { return _timer == -1; } }

    public void Run(Action onEnd, float time)
    {
        Dispose();
        _onEnd = onEnd;
        _timer = Timer.SetTimeOut(OnEnd, time);
    }

    void OnEnd()
    {
        var onEnd = _onEnd;
        _timer = -1;
        _onEnd = null;
        onEnd?.Invoke();
    }

    public void Dispose()
    {
        Timer.ClearTimeOut(_timer);
        _timer = -1;
        _onEnd = null;
    }
}
