/*
 * Follows the first-run guide through buying, merging and buying again. After each step it checks
 * the guide text on screen and the step name saved under guideStep_S.
 */
using GameHost;
using UnityEngine;
using Xunit;

public class GuideTests
{
    [Fact]
    public void AFreshStartShowsTheGuideWhichAdvancesOnBuyAndMergeAndIsSaved()
    {
        if (Fresh.Elsewhere(this)) return;
        Host.Start();
        // A fresh start shows the guide panel with its buy prompt and has already saved the
        // BuyBoat step.
        Host.Wait(3);
        var tree = Host.Tree();
        Assert.Contains("MegreGuidePanel", tree);
        Assert.Contains("点击购买船只", tree);
        Assert.Equal("BuyBoat", PlayerPrefs.GetString("guideStep_S"));

        Assert.Null(Host.Tap("buyBtn"));
        Host.Wait(1);
        Assert.Contains("拖动相同船只合成新船只", Host.Tree());
        Assert.Equal("MegreBoat", PlayerPrefs.GetString("guideStep_S"));

        // Merging the two bought boats and collecting the reward moves the guide to BuyBoatAgain.
        Assert.Null(Host.Drag("item(Clone)#0", "item(Clone)#1"));
        Host.Wait(1);
        Assert.Null(Host.Tap("rewardBtn"));
        Host.Wait(1);
        Assert.Contains("再次购买船只", Host.Tree());
        Assert.Equal("BuyBoatAgain", PlayerPrefs.GetString("guideStep_S"));
    }
}
