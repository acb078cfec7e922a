/*
 * Checks three ways of getting boats on the merge page: the shop's gold purchase, the reward for a
 * newly reached level, and the timed auto buff. Each starts fresh and reads the results from the
 * page's slots, the boat model and the currencies.
 */
using System.Linq;
using GameHost;
using UnityEngine;
using Xunit;

public class BoostTests
{
    [Fact]
    public void TheShopSellsALevelForItsPrice()
    {
        if (Fresh.Elsewhere(this)) return;
        // Saved before the page loads, so level 2 is already unlocked when the shop opens.
        PlayerPrefs.SetInt("megre-unlockLv_I", 2);
        var c = Play.MergePage();
        Assert.Null(Host.Tap("megreMemu/shopBtn"));
        Host.Wait(1);
        var gold = Game.Instance.data.gold.Value;
        var price = MegreMode.Mgr.Instance.model.lvs[2].price.Value;
        // The first item's buy button spends exactly the level-2 price read beforehand, and the
        // boat lands in slot 1.
        Assert.Null(Host.Tap("item(Clone)/buyBtn#0"));
        Assert.Equal(gold - price, Game.Instance.data.gold.Value);
        Assert.Equal(2, c.items[1].data.lv);
    }

    [Fact]
    public void ANewLevelUnlocksItsSkinAndItsRewardPaysDiamonds()
    {
        if (Fresh.Elsewhere(this)) return;
        var c = Play.MergePage();
        c.BuyRecommend();
        c.Drop(0, 1);
        Host.Wait(0.5f);
        Assert.True(Model.boat.unlockSkins["2"]);
        Assert.Null(Host.Tap("rewardBtn"));
        Host.Wait(0.5f);
        // Diamonds start at zero in a fresh start, so the level-2 reward comes to exactly 48.
        Assert.Equal(48, (int)Game.Instance.data.diam.Value);
        Assert.DoesNotContain("UnlockBoatPanel", Host.Tree());
    }

    [Fact]
    public void AutoBuysAndMergesOnItsOwnAfterItsVideo()
    {
        if (Fresh.Elsewhere(this)) return;
        var c = Play.MergePage();
        Assert.Null(Host.Tap("autoBtn"));
        Host.Wait(10);
        Assert.Contains(Enumerable.Range(0, c.items.Length).Select(i => c.items[i]), i => i != null && i.data.lv >= 2);
        // Ten seconds into the buff, the tree holds a txt node whose text begins with 02:5, and
        // the buff reports itself valid.
        Assert.Contains("txt \"02:5", Host.Tree());
        Assert.True(Game.Instance.data.lsBuff.megreAuto.isValid);
    }
}
