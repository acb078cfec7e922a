/*
 * Covers the daily features of the merge page: sign-in, the lottery wheel, and achievements and
 * missions. Day changes are simulated by emitting OnDateChange on the event centre. Private
 * results are read through JsRef, and toasts are read from the host's tree dump.
 */
using System;
using System.Linq;
using GameHost;
using UnityEngine;
using Xunit;

public class DailyTests
{
    [Fact]
    public void SignInPaysDayOneAtOnceTheNextDaysAfterAVideoAndOnlyOncePerDay()
    {
        if (Fresh.Elsewhere(this)) return;
        Play.MergePage();
        var data = Game.Instance.data;
        var profit = MegreMode.Mgr.Instance.model.totleProfit.Value;
        var gold = data.gold.Value;
        Assert.Null(Host.Tap("signInBtn"));
        Host.Wait(0.5f);
        Assert.Null(Host.Tap("SignInPanel(Clone)/adBtn"));
        // Day one pays 60 times the merge profit at once, with no wait after the tap.
        Assert.Equal(gold + profit * 60, data.gold.Value);
        Assert.Null(Host.Tap("SignInPanel(Clone)/adBtn"));
        Host.Frame();
        // A second tap on the same day pays nothing and shows a toast instead.
        Assert.Contains("今天已签到，明天再来哦", Host.Tree());

        Game.Instance.ec.Emit(GameEvent.OnDateChange, 0);
        Game.Instance.ec.Emit(GameEvent.OnDateChange, 0);
        // Two date-change events leave passDay at 1.
        Assert.Equal(1, SignInPanel.passDay.Value);
        Assert.Null(Host.Tap("SignInPanel(Clone)/adBtn"));
        // On the next day the payout waits for the video: diamonds are still 0 right after the tap
        // and reach 20 a second later.
        Assert.Equal(0, (int)data.diam.Value);
        Host.Wait(1);
        Assert.Equal(20, (int)data.diam.Value);
    }

    [Fact]
    public void ASpinPaysWhatTheWheelLandsOnAndCountsDownTheDaysSpins()
    {
        if (Fresh.Elsewhere(this)) return;
        Play.MergePage();
        Assert.Null(Host.Tap("lotteryBtn"));
        Host.Wait(0.5f);
        var panel = UnityEngine.Object.FindObjectOfType<LotteryPanel>();
        var model = MegreMode.Mgr.Instance.model;
        var data = Game.Instance.data;
        for (int spin = 0; spin < 3; spin++)
        {
            var gold = data.gold.Value;
            var diam = data.diam.Value;
            var boats = Enumerable.Range(0, 12).Count(i => MegreMode.Mgr.Instance.ctrler.items[i] != null);
            Assert.Null(Host.Tap("LotteryPanel(Clone)/adBtn"));
            Host.Wait(spin == 2 ? 3 : 2.2f);
            // The spin counter reads 9, 8 and 7 after the three spins.
            Assert.Equal(9 - spin, LotteryPanel.count.Value);
            // The wheel's result sits in the private lotteryRsl, so the prize is checked against
            // the item the wheel actually landed on.
            var landed = ((LotteryItem)JsRef.field[panel, "lotteryRsl"]).type;
            var paid = data.gold.Value - gold;
            switch (landed)
            {
                // Coin prizes are 100 or 150 merge profits. Up to one more profit of gold is
                // allowed on top of that prize.
                case LotteryItem.Type.CoinS: Assert.InRange((int)(paid - model.totleProfit.Value * 100), 0, (int)model.totleProfit.Value); break;
                case LotteryItem.Type.CoinL: Assert.InRange((int)(paid - model.totleProfit.Value * 150), 0, (int)model.totleProfit.Value); break;
                case LotteryItem.Type.DiamS: Assert.Equal(diam + 300, data.diam.Value); break;
                case LotteryItem.Type.DiamL: Assert.Equal(diam + 500, data.diam.Value); break;
                case LotteryItem.Type.ChestS:
                // Either chest adds exactly one boat to the 12 merge slots.
                case LotteryItem.Type.ChestL: Assert.Equal(boats + 1, Enumerable.Range(0, 12).Count(i => MegreMode.Mgr.Instance.ctrler.items[i] != null)); break;
                default: Assert.Equal(diam, data.diam.Value); break;
            }
        }
        // With no spins left, the tap only toasts.
        LotteryPanel.count.Value = 0;
        Assert.Null(Host.Tap("LotteryPanel(Clone)/adBtn"));
        Host.Frame();
        Assert.Contains("抽奖次数已用完，明天再来哦", Host.Tree());
    }

    [Fact]
    public void MergingALevelTwoBoatMakesItsAchievementClaimableAndMissionsResetOnANewDay()
    {
        if (Fresh.Elsewhere(this)) return;
        Play.MergePage();
        var c = MegreMode.Mgr.Instance.ctrler;
        c.BuyRecommend();
        c.Drop(0, 1);
        Host.Wait(0.5f);
        Assert.Null(Host.Tap("rewardBtn"));
        Host.Wait(0.5f);
        var diam = Game.Instance.data.diam.Value;
        // Merging to level 2 makes one achievement claimable.
        Assert.Equal(1, Game.Instance.achieve.waitingRewardCount.Value);
        Assert.Null(Host.Tap("missionBtn"));
        Host.Wait(0.5f);
        // Switching to the achievement tab takes the mission scroll view out of the tree.
        Assert.Null(Host.Tap("achieveTgl"));
        Assert.DoesNotContain("missionSR", Host.Tree());
        // Picks the AchieveItem whose button text differs from the string in the lambda; claiming
        // it pays 48 diamonds and clears the waiting count.
        var item = Array.Find(UnityEngine.Object.FindObjectOfType<MissionPanel>().GetComponentsInChildren<AchieveItem>(), i => i.btnTxt.text != "未完成");
        item.rewardBtn.onClick.Invoke();
        Assert.Equal(diam + 48, Game.Instance.data.diam.Value);
        Assert.Equal(0, Game.Instance.achieve.waitingRewardCount.Value);

        var merges = Game.Instance.mission.items[Mission.Type.MergeBoat];
        Assert.Equal(1, merges.cur.Value);
        // The merge mission counted the one merge, and a single date change resets it to 0.
        Game.Instance.ec.Emit(GameEvent.OnDateChange, 0);
        Assert.Equal(0, merges.cur.Value);
    }
}
