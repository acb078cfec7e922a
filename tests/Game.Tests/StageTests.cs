using GameHost;
using UnityEngine;
using Xunit;

public class StageTests
{
    [Fact]
    public void AStagePlayedToTheEndOfItsCountdownShowsItsResultsAndPays()
    {
        if (Fresh.Elsewhere(this)) return;
        var page = Play.Stage();
        page.stageTime = 8;
        Stage.Instance.ctx.player.buffs.Add(StageItemType.Shield);
        StageEndContext end = null;
        Stage.Listen(true, Stage.Event.End, e => end = (StageEndContext)e);
        var gold = Game.Instance.data.gold.Value;
        Assert.Null(Host.Tap("maskBtn"));
        Host.Wait(12);
        Assert.Equal(StageEndContext.Type.TimesUp, end.type);
        Assert.IsType<EndPage>(Game.Instance.ui.curPage);
        var cu = Game.Instance.data.currency;
        Assert.True(Game.Instance.data.gold.Value >= gold + cu.GetStageTotleRankGold(end.playerTotleRankIndex) + cu.GetStageKillRankGold(end.playerKillRankIndex));
        Assert.Equal(end.isValidPlay ? 1 : 0, Game.Instance.data.playCount.Value);
        Assert.Contains("nameTxt \"玩家\"", Host.Tree());
    }

    [Fact]
    public void TheFirstSinkingOffersARevivalWhoseVideoBringsTheBoatBackShielded()
    {
        if (Fresh.Elsewhere(this)) return;
        Play.Stage();
        Assert.Null(Host.Tap("maskBtn"));
        Host.Wait(1);
        var player = Stage.Instance.player;
        int start = Stage.Instance.ctx.player.startHuman;
        player.Dead();
        Host.Wait(1.5f);
        Assert.Contains("RevivePanel", Host.Tree());
        Assert.Null(Host.Tap("RevivePanel(Clone)/tryBtn"));
        Host.Wait(1.5f);
        Assert.NotEqual(BoatNS.FSM.State.Dead, player.fsmState);
        Assert.Equal(start + 5, Stage.Instance.ctx.player.startHuman);
        Assert.True(player.playState.shield.isOn);
    }

    [Fact]
    public void AKeyOpensAChestThatPaysItsPrize()
    {
        if (Fresh.Elsewhere(this)) return;
        PlayerPrefs.SetString("guideStep_S", GuideCtrler.STEP_CPL);
        PlayerPrefs.SetInt("keyCount_I", 3);
        Host.Start();
        Host.Wait(3);
        var data = Game.Instance.data;
        var gold = data.gold.Value;
        Game.Instance.ui.ShowPanel(UIName.ChestPanel);
        Host.Frame();
        Assert.Null(Host.Tap("itemPfb(Clone)#0"));
        Host.Wait(2);
        Assert.Equal(2, data.keyCount.Value);
        Assert.True(data.gold.Value > gold || data.lsBuff.itemSpeed.isValid || data.lsBuff.itemShield.isValid
            || data.lsBuff.humanUp.isValid || data.lsBuff.itemSuperHit.isValid);
    }
}
