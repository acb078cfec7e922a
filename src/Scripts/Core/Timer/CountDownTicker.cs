/*
 * Runs a whole-second countdown on Timer.SetInterval. Run drops the fraction, so Run(2.9) starts
 * at 2, and it fires onTick once before the first second passes. Once s reaches 0 or less, the
 * interval is stopped before onTimeOut runs, so Run(0) still waits one second.
 */
using System;

/// <summary>
/// 倒计时 : 每秒 onTick，到 0 时 onTimeOut
/// </summary>
public class CountDownTicker
{
    public Action onTick;
    public Action onTimeOut;
    public int s;
    int _timer = -1;

    public void Run(float time)
    {
        Dispose();
        s = (int)time;
        onTick?.Invoke();
        _timer = Timer.SetInterval(OnSecond, 1);
    }

    void OnSecond()
    {
        s--;
        onTick?.Invoke();
        if (s > 0) return;
        Dispose();
        onTimeOut?.Invoke();
    }

    public string GetTimeTxt(string separator)
    {
        // With s at 125 and ":" as the separator, this gives 02:05.
        return (s / 60).ToString("00") + separator + (s % 60).ToString("00");
    }

    public void Dispose()
    {
        Timer.ClearInterval(_timer);
        _timer = -1;
    }
}
