/*
 * Plays world rounds and outfit trials by tapping through from the merge page and the trial map.
 * The tests check the stage context, the gold paid, and that the player's chosen outfit is
 * unchanged. PlayerPrefs and Config.Debug are set before the host starts.
 */
using GameHost;
using UnityEngine;
using Xunit;

public class WorldTests
{
    [Fact]
    public void ThreeWorldRoundsWonPayTheWorldGoldAndFinishTheChapter()
    {
        if (Fresh.Elsewhere(this)) return;
        PlayerPrefs.SetInt("playCount_I", 6);
        // autoEndStage with the Win type makes each round end as a win on its own, so the loop
        // needs only taps and waits.
        Config.Debug.autoEndStage = true;
        Config.Debug.autoEndStageType = StageEndContext.Type.Win;
        Play.MergePage();
        Assert.Null(Host.Tap("playBtn"));
        Host.Wait(1);
        Assert.Null(Host.Tap("worldPlayBtn"));
        Host.Wait(1);
        Assert.Null(Host.Tap("WorldProcessPanel(Clone)/playBtn"));
        for (int round = 0; round < 3; round++)
        {
            // The shield buff is set anew before each round, during the 5-second wait that loads
            // it.
            Game.Instance.data.lsBuff.itemShield.Set();
            Host.Wait(5);
            Assert.Equal(StageContext.Type.World, Stage.Instance.ctx.type);
            // worldMatchLv counts rounds from 0, so it must equal the loop index; nextBtn follows
            // only the first two rounds, and after the third the reward button is tapped.
            Assert.Equal(round, Stage.Instance.ctx.worldMatchLv);
            Assert.Null(Host.Tap("maskBtn"));
            Host.Wait(10);
            if (round < 2) Assert.Null(Host.Tap("WorldProcessPanel(Clone)/nextBtn"));
        }
        var gold = Game.Instance.data.gold.Value;
        var prize = Game.Instance.data.currency.GetWorldMatchWinGold();
        Assert.Null(Host.Tap("WorldProcessPanel(Clone)/rewardBtn"));
        // The prize is expected as prize / 50 * 50, a multiple of 50 for integer values, and
        // chapter "1" must be marked finished.
        Assert.Equal(gold + prize / 50 * 50, Game.Instance.data.gold.Value);
        Assert.True(Game.Instance.data.finishWorldMatchChapter["1"]);
    }

    [Fact]
    public void TheTrialPlaysOneStageInItsSkinWithTimedBuffsWithoutKeepingIt()
    {
        if (Fresh.Elsewhere(this)) return;
        Play.TrialMap();
        var data = Game.Instance.data;
        var using0 = data.usingHumanName.Value;
        // The trial map grants the player-count, speed and super-hit buffs before the stage
        // starts.
        Assert.True(data.lsBuff.humanUp.isValid && data.lsBuff.itemSpeed.isValid && data.lsBuff.itemSuperHit.isValid);
        Assert.Null(Host.Tap("MapPanel(Clone)/mapItemPfb(Clone)/playBtn#0"));
        Host.Wait(3);
        var ctx = Stage.Instance.ctx;
        Assert.True(ctx.isTrial);
        // The trial skin is one of two names and the player's boat uses it, while usingHumanName
        // keeps its earlier value.
        Assert.Contains(ctx.humanSkin.name, new[] { "13", "14" });
        Assert.Equal(ctx.humanSkin.name, Stage.Instance.player.data.humanSkinId);
        Assert.Equal(using0, data.usingHumanName.Value);
    }

    [Fact]
    public void AWorldRoundPlayedFromTheTrialMapKeepsItsOutfitATrial()
    {
        if (Fresh.Elsewhere(this)) return;
        PlayerPrefs.SetInt("playCount_I", 6);
        Play.TrialMap();
        var using0 = Game.Instance.data.usingHumanName.Value;
        Assert.Null(Host.Tap("worldPlayBtn"));
        Host.Wait(1);
        Assert.Null(Host.Tap("WorldProcessPanel(Clone)/playBtn"));
        Host.Wait(5);
        // A world round started from the trial map still counts as a trial and leaves
        // usingHumanName untouched.
        Assert.True(Stage.Instance.ctx.isTrial);
        Assert.Equal(using0, Game.Instance.data.usingHumanName.Value);
    }
}
