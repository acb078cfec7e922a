/*
 * Checks how new levels go on sale and how missions count and pay. It drives the merge controller
 * directly and checks the level states, slots, currencies and mission states it leaves behind.
 */
using System;
using GameHost;
using MegreMode.Models;
using UnityEngine;
using Xunit;

public class MergeTests
{
    [Fact]
    public void NewLevelsOpenForVideoAndDiamondsBeforeGoldAndTheRecommendationFollows()
    {
        if (Fresh.Elsewhere(this)) return;
        var c = Play.MergePage();
        var model = MegreMode.Mgr.Instance.model;
        // Six calls take unlockLv from 1 to 7.
        for (int i = 0; i < 6; i++) c.unlock.UnlockNewLv();
        Assert.Equal(7, model.unlockLv.Value);
        // The newest levels are sold in order as Curr1, Curr2, Ad and then NotForSale, while the
        // recommendation stays at level 1 or 2.
        Assert.Equal(Lv.State.Curr1, model.lvs[2].state.Value);
        Assert.Equal(Lv.State.Curr2, model.lvs[3].state.Value);
        Assert.Equal(Lv.State.Ad, model.lvs[4].state.Value);
        Assert.Equal(Lv.State.NotForSale, model.lvs[7].state.Value);
        Assert.InRange(c.price.recommendLv.Value, 1, 2);

        // Exactly lv3's unitPriceLv2 in diamonds buys one level-3 boat into slot 1 and leaves 0
        // diamonds.
        Game.Instance.data.diam.Value = model.configs[3].unitPriceLv2;
        c.Buy(model.lvs[3]);
        Assert.Equal(3, c.items[1].data.lv);
        Assert.Equal(0, (int)Game.Instance.data.diam.Value);
    }

    [Fact]
    public void AMissionCountsItsEventAndPaysOnce()
    {
        if (Fresh.Elsewhere(this)) return;
        var c = Play.MergePage();
        var mission = Game.Instance.mission.items[Mission.Type.UnlockBoat];
        Assert.Equal(Mission.Models.Item.State.NOT_CPL, mission.state.Value);
        c.BuyRecommend();
        c.Drop(0, 1);
        // One merge to a new level counts 1 and makes the mission complete but unrewarded.
        Assert.Equal(1, mission.cur.Value);
        Assert.Equal(Mission.Models.Item.State.CPLED_NOT_REWARD, mission.state.Value);

        // Panels opened by the merge are hidden before missionBtn is tapped.
        Game.Instance.ui.HideAllPanel();
        Assert.Null(Host.Tap("missionBtn"));
        Host.Frame();
        var item = Array.Find(UnityEngine.Object.FindObjectOfType<MissionPanel>().GetComponentsInChildren<MissionItem>(), i => i.infoTxt.text.StartsWith("解锁新等级船只"));
        var diam = Game.Instance.data.diam.Value;
        // Claiming twice pays 100 diamonds once and leaves the mission REWARDED.
        item.rewardBtn.onClick.Invoke();
        item.rewardBtn.onClick.Invoke();
        Assert.Equal(diam + 100, Game.Instance.data.diam.Value);
        Assert.Equal(Mission.Models.Item.State.REWARDED, mission.state.Value);
    }
}
