/*
 * Plays the merge page: buying, merging by drag, swapping, recycling, the timers that pay for time
 * away, the level-three offer and the floating bonus. Time away is simulated by pausing PlayerLoop
 * and moving the saved timestamps back an hour, or by quitting and restarting with Fresh.Restart.
 */
using GameHost;
using UnityEngine;
using Xunit;

public class MergePageTests
{
    [Fact]
    public void APlayerBuysTwoBoatsAndMergesThemByDrag()
    {
        if (Fresh.Elsewhere(this)) return;
        var c = Play.MergePage();
        var gold = Game.Instance.data.gold.Value;
        for (int i = 0; i < 2; i++)
        {
            // The expected gold is lowered by the recommended price before each tap, because each
            // purchase raises that price.
            gold -= c.price.recommendLvPrice.Value;
            Assert.Null(Host.Tap("buyBtn"));
            Host.Wait(0.5f);
        }
        Assert.Equal(gold, Game.Instance.data.gold.Value);
        var lv1 = MegreMode.Mgr.Instance.model.lvs[1];
        // After two level-1 purchases, the level-1 price is unitPrice × coef², for example 100 ×
        // 1.1² = 121.
        Assert.Equal(lv1.config.unitPrice * System.Math.Pow(lv1.config.unitPriceIncCoef, 2), lv1.price.Value);
        Assert.Contains("msgTxt \"购买成功\"", Host.Tree());
        Assert.Equal(1, c.items[2].data.lv);

        // Dragging slot 0 onto the level-1 boat in slot 2 empties slot 0 and makes level 2 in slot
        // 2. Slot 1 stays at level 1, and the profit becomes the sum of those two levels.
        Assert.Null(Host.Drag("item(Clone)#0", "item(Clone)#2"));
        Host.Wait(0.5f);
        Assert.Null(c.items[0]);
        Assert.Equal(1, c.items[1].data.lv);
        Assert.Equal(2, c.items[2].data.lv);
        var model = MegreMode.Mgr.Instance.model;
        Assert.Equal(2, model.unlockLv.Value);
        Assert.Equal(model.configs[1].profit + model.configs[2].profit, model.totleProfit.Value);
        var tree = Host.Tree();
        Assert.Contains("lvTxt \"2\"", tree);
        Assert.Contains("UnlockBoatPanel", tree);

        Assert.Null(Host.Tap("UnlockBoatPanel(Clone)/rewardBtn"));
        Host.Wait(0.5f);
        // Boats of different levels swap slots instead of merging: 1 and 2 become 2 and 1.
        Assert.Null(Host.Drag("item(Clone)#1", "item(Clone)#2"));
        Assert.Equal(2, c.items[1].data.lv);
        Assert.Equal(1, c.items[2].data.lv);
    }

    [Fact]
    public void BuyingToastsWhenTheBoardIsFullOrGoldIsShortAndRecyclingFreesASlot()
    {
        if (Fresh.Elsewhere(this)) return;
        var c = Play.MergePage();
        Game.Instance.data.gold.Value = 100000;
        // Some of the twelve taps fail once the board is full, so their results are not asserted.
        for (int i = 0; i < 12; i++) Host.Tap("buyBtn");
        Host.Frame();
        Assert.Contains("msgTxt \"没有更多位置\"", Host.Tree());

        // Dropping a boat on deleteArea empties its slot. A later failed buy for lack of gold
        // leaves that slot empty.
        Assert.Null(Host.Drag("item(Clone)#5", "deleteArea"));
        Assert.Null(c.items[5]);
        Game.Instance.data.gold.Value = 10;
        Host.Tap("buyBtn");
        Host.Frame();
        Assert.Contains("msgTxt \"金币不足\"", Host.Tree());
        Assert.Null(c.items[5]);
    }

    [Fact]
    public void NothingRunsWhileThePlayerIsAwayAndTheMergePagesNextShowPaysTheTimeAway()
    {
        if (Fresh.Elsewhere(this)) return;
        Play.MergePage();
        var gold = Game.Instance.data.gold.Value;
        PlayerLoop.Pause(true);
        // Ten paused seconds pay nothing.
        Host.Wait(10);
        var leave = (ILocalStorage<int>)JsRef.field[Game.Instance.megre, "leaveTimestamp"];
        leave.Value -= 3600;
        PlayerLoop.Pause(false);
        // Resuming after moving the leave time back an hour clears the saved timestamp to -1 and
        // shows no welcome.
        Assert.Equal(gold, Game.Instance.data.gold.Value);
        Assert.Equal(-1, PlayerPrefs.GetInt("megre-leaveTimestamp_I"));
        Assert.DoesNotContain("欢迎回来", Host.Tree());

        Assert.Null(Host.Tap("playBtn"));
        Host.Wait(1);
        Assert.Null(Host.Tap("MapPanel(Clone)/mapItemPfb(Clone)/playBtn#0"));
        Host.Wait(3);
        Game.Instance.GotoMain();
        Host.Wait(3);
        // The hour is paid only when the merge page shows again after a stage.
        Assert.Contains("欢迎回来", Host.Tree());
    }

    [Fact]
    public void AnHourAwayWhileOnAStageIsPaidOnceAsOfflineEarnings()
    {
        if (Fresh.Elsewhere(this)) return;
        Play.Stage();
        var megre = Game.Instance.megre;
        PlayerLoop.Pause(true);
        var leave = (ILocalStorage<int>)JsRef.field[megre, "leaveTimestamp"];
        leave.Value -= 3600;
        // Both the leave and hide timestamps move back an hour while paused.
        JsRef.field[megre, "hideTimestamp"] = (int)JsRef.field[megre, "hideTimestamp"] - 3600;
        PlayerLoop.Pause(false);
        var gold = Game.Instance.data.gold.Value;
        var profit = MegreMode.Mgr.Instance.model.totleProfit.Value;
        Game.Instance.GotoMain();
        Host.Wait(3);
        Assert.Contains("欢迎回来", Host.Tree());
        // The welcome appears, and the payout stays below 600 profits.
        Assert.True(Game.Instance.data.gold.Value < gold + profit * 600);
    }

    [Fact]
    public void EveryFifthGoldPurchaseOfALevelThreeBoatOffersTwoLevelsMoreForAVideo()
    {
        if (Fresh.Elsewhere(this)) return;
        // Unlocking up to level 9 lets level-3 boats be bought for gold.
        PlayerPrefs.SetInt("megre-unlockLv_I", 9);
        var c = Play.MergePage();
        Game.Instance.data.gold.Value = 1e12;
        var lv3 = MegreMode.Mgr.Instance.model.lvs[3];
        for (int i = 0; i < 5; i++) c.Buy(lv3);
        Host.Wait(0.5f);
        Assert.Null(Host.Tap("MegreFreeLvUpPanel(Clone)/adBtn"));
        Host.Wait(2);
        // Five level-3 purchases bring the offer, and its video turns slot 5 into level 5, which
        // is 3 + 2.
        Assert.Equal(5, c.items[5].data.lv);
    }

    [Fact]
    public void TheFloatingBonusPaysItsCoinsForAVideo()
    {
        if (Fresh.Elsewhere(this)) return;
        Play.MergePage();
        var flow = Object.FindObjectOfType<MegreMode.Views.FlowItem>();
        // Waiting one second past waitTime makes the floating bonus tappable.
        Host.Wait(flow.waitTime + 1);
        var gold = Game.Instance.data.gold.Value;
        var bonus = flow.bonus;
        Assert.Null(Host.Tap("underItem/itemBtn"));
        Host.Wait(4);
        // The gold gained is at least bonus / 50 * 50.
        Assert.True(Game.Instance.data.gold.Value >= gold + bonus / 50 * 50);
    }

    [Fact]
    public void AnHourAwayAfterQuittingPaysOfflineEarningsAtTheNextStart()
    {
        if (Fresh.Elsewhere(this)) return;
        Play.MergePage();
        // The game quits here, and the test continues in StartAnHourLater in a new load that keeps
        // the PlayerPrefs file.
        Fresh.Restart(this, nameof(StartAnHourLater));
    }

    /// <summary>
    /// Not a fact; it runs only through Fresh.Restart, which is why it has no Elsewhere check.
    /// </summary>
    public void StartAnHourLater()
    {
        // Moves the saved leave time back an hour before the merge page starts.
        PlayerPrefs.SetInt("megre-leaveTimestamp_I", PlayerPrefs.GetInt("megre-leaveTimestamp_I") - 3600);
        Play.MergePage();
        Assert.Contains("欢迎回来", Host.Tree());
        // An hour away pays at least 0.2 × 3600 / 5 = 144 profits on top of 5000.
        var away = MegreMode.Mgr.Instance.model.totleProfit.Value * (0.2 * 3600 / 5);
        Assert.True(Game.Instance.data.gold.Value >= 5000 + away);
    }
}
