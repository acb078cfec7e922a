using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class FrameworkTests
{
    static void Run(float seconds)
    {
        for (float t = 0; t < seconds - 1e-4f; t += 0.05f) PlayerLoop.RunFrame(0.05f);
    }

    [Fact]
    public void TimeoutRunsOnceAndIntervalRepeatsUntilClearedFollowingTimeScale()
    {
        Time.timeScale = 0.5f;
        try
        {
            int timeouts = 0, ticks = 0;
            Timer.SetTimeOut(() => timeouts++, 1f);
            int interval = Timer.SetInterval(() => ticks++, 0.5f);
            Run(1.9f);
            Assert.Equal(0, timeouts);
            Assert.Equal(1, ticks);
            Run(0.2f);
            Assert.Equal(1, timeouts);
            Assert.Equal(2, ticks);
            Timer.ClearInterval(interval);
            Run(3f);
            Assert.Equal(1, timeouts);
            Assert.Equal(2, ticks);
        }
        finally { Time.timeScale = 1f; }
    }

    [Fact]
    public void ObservableHandlersGetNewAndOldValuesAndQuiteSetIsSilent()
    {
        var o = new Observable<int>(1);
        var seen = new List<(int, int)>();
        o.OnAndInit((nv, ov) => seen.Add((nv, ov)));
        o.Value = 5;
        o.Value = 5;
        o.QuiteSet(9);
        o.Value = 7;
        Assert.Equal(new[] { (1, 1), (5, 1), (7, 9) }, seen);
    }

    [Fact]
    public void LSTimerIsValidUntilItsTimePassesAndSurvivesAReload()
    {
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json"));
        var timer = new LSTimer(new LocalStorageDictInt("timer"), "megreAuto", 2);
        Assert.False(timer.isValid);
        timer.Set();
        var reloaded = new LSTimer(new LocalStorageDictInt("timer"), "megreAuto", 2);
        Assert.True(reloaded.isValid);
        Assert.InRange(reloaded.remaindTime, 1, 2);
        Thread.Sleep(2100);
        Assert.False(reloaded.isValid);
        Assert.Equal(0, reloaded.remaindTime);
    }
}
