/*
 * Checks the data layer: the config tables, level rolling from experience, the play-count unlock
 * map, currency rewards derived from the merge profit, and listeners that edit their own listener
 * lists. The first two facts run in the runner's load without the game. The rest start the game
 * fresh.
 */
using System;
using System.IO;
using GameHost;
using UnityEngine;
using Xunit;

public class DataTests
{
    [Fact]
    public void ConfigDataReadsEveryFile()
    {
        var cfg = new ConfigData();
        Assert.True(cfg.names.Length > 1);
        Assert.Equal(30, cfg.boatSkin.Length);
        Assert.Equal(29, cfg.boatSkin[29].index);
        Assert.NotEmpty(cfg.item);
        Assert.NotEmpty(cfg.obstacle);
        Assert.NotEmpty(cfg.unlockJO);
        // The exp table is indexed by level, so slot 0 is empty and slot 1 holds level 1.
        Assert.Null(cfg.exp[0]);
        Assert.Equal(1, cfg.exp[1].Level);
        Assert.All(cfg.humanSkinEx, ex => Assert.Contains(cfg.humanSkin, h => h.name == ex.name));
        Assert.All(cfg.mapJO, m => Assert.Contains(cfg.stage, s => s.name == m.name));
        Assert.True(cfg.stage.Length >= 2);
    }

    [Fact]
    public void LvCtrlerRollsLevelsFromExp()
    {
        // No fresh load here, so PlayerPrefs are pointed at a new temp file for this test alone.
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json"));
        var lv = new LvCtrler { exp = new LocalStorageBBInt(new BlackBoard(), "exp", 250), config = new ConfigData().exp };
        lv.Init();
        // Starting from 250 exp gives level 2 with next at 50.
        Assert.Equal(2, lv.lv);
        Assert.Equal(50, lv.next);
        // Adding 60 more reaches level 3, and AddExp returns true.
        Assert.True(lv.AddExp(60));
        Assert.Equal(3, lv.lv);
    }

    [Fact]
    public void UnlockCtrlerMapsThePlayCountToMapAndPointAndUnlocksAtItsValue()
    {
        if (Fresh.Elsewhere(this)) return;
        Host.Start();
        var data = Game.Instance.data;
        var unlock = data.unlock;
        Assert.Equal(7, Game.Instance.cfg.humanSkin.Length);
        Assert.Equal(1, unlock.item.dict["Speed"].unlockValue);
        Assert.False(unlock.datas[8].isUnlock);
        // Eight valid plays move the unlock map to map index 1 and point index 2 on Stage2. They
        // unlock entry 8 but not entry 9, and they set isCptUp.
        for (int i = 0; i < 8; i++) unlock.ValidPlay();
        Assert.Equal(1, unlock.curMapIndex);
        Assert.Equal(2, unlock.curPointIndex);
        Assert.Equal("Stage2", unlock.curMapJo.name);
        Assert.True(unlock.datas[8].isUnlock);
        Assert.False(unlock.datas[9].isUnlock);
        Assert.True(data.isCptUp.Value);
    }

    [Fact]
    public void CurrencyModelRewardsScaleWithTheMergeProfit()
    {
        if (Fresh.Elsewhere(this)) return;
        Host.Start();
        Host.Wait(2);
        var cu = Game.Instance.data.currency;
        // profit is the live value, so reads after the purchase below see the new total.
        var profit = MegreMode.Mgr.Instance.model.totleProfit;
        var before = cu.GetStageTotleRankGold(0);
        Assert.Equal(profit.Value, before);
        MegreMode.Mgr.Instance.ctrler.BuyRecommend();
        // The purchase doubles the rank-0 reward. The other rewards are fixed multiples of the
        // profit: 1, 0.5, 0.8 and 1.5 × 0.8 = 1.2.
        Assert.Equal(before * 2, cu.GetStageTotleRankGold(0));
        Assert.Equal(profit.Value, cu.GetStageBigCoinValue());
        Assert.Equal(profit.Value * 0.5f, cu.GetStageSmallCoinValue());
        Assert.Equal(profit.Value * 0.8f, cu.GetStageTotleRankGold(1));
        Assert.Equal(profit.Value * (1.5f * 0.8f), cu.GetStageKillRankGold(1));
        // The chest's gold falls between 2.25 and 2.75 profits.
        Assert.InRange((double)cu.GetChestOpenGold(), (double)profit.Value * 2.25, (double)profit.Value * 2.75);
        Assert.NotEqual(profit.Value * 2, cu.GetChestOpenGold());
    }

    [Fact]
    public void AListenerThatAddsOrDropsAnotherWhileItRunsRunsOncePerChange()
    {
        if (Fresh.Elsewhere(this)) return;
        var c = Play.MergePage();
        var ec = Game.Instance.ec;
        var gold = Game.Instance.data.gold;
        int ecCalls = 0, goldCalls = 0, itemCalls = 0;
        Action<object> later = _ => { };
        // This listener removes later during the same emit, and the emit still calls it once.
        ec.On(GameEvent.AdVideoCall, _ => { ecCalls++; ec.Off(GameEvent.AdVideoCall, later); });
        ec.On(GameEvent.AdVideoCall, later);
        ec.Emit(GameEvent.AdVideoCall);
        Assert.Equal(1, ecCalls);

        // A gold listener that adds another listener on its first run is itself called once for a
        // single change.
        gold.On((nv, ov) => { if (++goldCalls == 1) gold.On((a, b) => { }); });
        gold.Value += (CurrencyNs.Currency)1;
        Assert.Equal(1, goldCalls);

        // The same holds for a listener on the merge slots when BuyRecommend fills one.
        c.items.On((pos, nv, ov) => { if (++itemCalls == 1) c.items.On((p, n, o) => { }); });
        c.BuyRecommend();
        Assert.Equal(1, itemCalls);
    }
}
