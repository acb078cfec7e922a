/*
 * Drives single stages through the Play helpers and the host's taps and waits, then checks what
 * the game's data and UI tree show afterwards. Each test first returns early when
 * Fresh.Elsewhere(this) says so, and sets any PlayerPrefs before Play starts the host. Timing
 * rests on Host.Wait: a short stageTime followed by a longer wait lets the countdown run out.
 * Host.Tap returning null marks a tap that went through.
 */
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
        // An 8-second countdown with a 12-second wait leaves time for the stage to end on its
        // timer and for the end page to open; the Shield buff shields the player while it runs.
        page.stageTime = 8;
        Stage.Instance.ctx.player.buffs.Add(StageItemType.Shield);
        StageEndContext end = null;
        // Captures the End event's context so its end type, rank indexes and valid-play flag can
        // be checked after the wait.
        Stage.Listen(true, Stage.Event.End, e => end = (StageEndContext)e);
        var gold = Game.Instance.data.gold.Value;
        Assert.Null(Host.Tap("maskBtn"));
        Host.Wait(12);
        Assert.Equal(StageEndContext.Type.TimesUp, end.type);
        Assert.IsType<EndPage>(Game.Instance.ui.curPage);
        var cu = Game.Instance.data.currency;
        // A lower bound: gold must have grown by at least the total-rank gold plus the kill-rank
        // gold for the player's two rank indexes.
        Assert.True(Game.Instance.data.gold.Value >= gold + cu.GetStageTotleRankGold(end.playerTotleRankIndex) + cu.GetStageKillRankGold(end.playerKillRankIndex));
        // Expects playCount at 1 after a play that counts as valid and at 0 otherwise.
        Assert.Equal(end.isValidPlay ? 1 : 0, Game.Instance.data.playCount.Value);
        Assert.Contains("nameTxt \"玩家\"", Host.Tree());
    }

    [Fact]
    public void AStageWithFewerBoatsThanRankRowsStillFinishesItsEndPage()
    {
        if (Fresh.Elsewhere(this)) return;
        // The hook runs on the merge page, before the stage is built, so the first difficulty
        // entry asks for two enemies; with the player that makes the three boats checked below.
        var page = Play.Stage(() => Config.difficulty_Stage[0].enemyCount = 2);
        page.stageTime = 3;
        Stage.Instance.ctx.player.buffs.Add(StageItemType.Shield);
        Assert.Null(Host.Tap("maskBtn"));
        Host.Wait(20);
        Assert.Equal(3, Stage.Instance.boats.Count);
        // With only three boats ranked, the end page must still get past its unlock panel and
        // reach a tappable continue button.
        Assert.Null(Host.Tap("UnlockItemPanel(Clone)/closeBtn"));
        Host.Wait(8);
        Assert.Null(Host.Tap("continueBtn"));
    }

    [Fact]
    public void TheFirstSinkingOffersARevivalWhoseVideoBringsTheBoatBackShielded()
    {
        if (Fresh.Elsewhere(this)) return;
        Play.Stage();
        Assert.Null(Host.Tap("maskBtn"));
        Host.Wait(1);
        var player = Stage.Instance.player;
        // Kept to check that the revival adds five people to the player's starting count.
        int start = Stage.Instance.ctx.player.startHuman;
        // Dead() sinks the boat directly; this first sinking should open RevivePanel, whose tryBtn
        // plays the video.
        player.Dead();
        Host.Wait(1.5f);
        Assert.Contains("RevivePanel", Host.Tree());
        Assert.Null(Host.Tap("RevivePanel(Clone)/tryBtn"));
        Host.Wait(1.5f);
        // After the video the boat must have left the Dead state, gained five starting people and
        // have its shield on.
        Assert.NotEqual(BoatNS.FSM.State.Dead, player.fsmState);
        Assert.Equal(start + 5, Stage.Instance.ctx.player.startHuman);
        Assert.True(player.playState.shield.isOn);
    }

    [Fact]
    public void TheKeyThatFillsTheBarOpensTheChestsWhereAKeyPaysAPrize()
    {
        if (Fresh.Elsewhere(this)) return;
        // Two saved keys; the stage's end adds the key that fills the bar, so three are expected
        // on the end page.
        PlayerPrefs.SetInt("keyCount_I", 2);
        Play.EndPage();
        var data = Game.Instance.data;
        Assert.Equal(3, data.keyCount.Value);
        var gold = data.gold.Value;
        // Opening the first chest spends one key (3 → 2) and must pay either gold or one of the
        // four buffs checked below.
        Assert.Null(Host.Tap("itemRoot/itemPfb(Clone)#0"));
        Host.Wait(2);
        Assert.Equal(2, data.keyCount.Value);
        Assert.True(data.gold.Value > gold || data.lsBuff.itemSpeed.isValid || data.lsBuff.itemShield.isValid
            || data.lsBuff.humanUp.isValid || data.lsBuff.itemSuperHit.isValid);
    }

    [Fact]
    public void AnUnlockShownOnTheEndPagePaysItsVideoBonusThenTheButtonsShow()
    {
        if (Fresh.Elsewhere(this)) return;
        Play.EndPage();
        Assert.Contains("UnlockItemPanel", Host.Tree());
        var data = Game.Instance.data;
        var gold = data.gold.Value;
        // The bonus the video pays is taken at rank index 1 in both tables.
        var bonus = data.currency.GetStageTotleRankGold(1) + data.currency.GetStageKillRankGold(1);
        Assert.Null(Host.Tap("UnlockItemPanel(Clone)/adBtn"));
        Host.Wait(4);
        // bonus / 50 * 50 drops any remainder below 50 when the values are integers, e.g. 1234 →
        // 1200; gold must match it exactly.
        Assert.Equal(gold + bonus / 50 * 50, data.gold.Value);
        Assert.Null(Host.Tap("continueBtn"));
    }

    [Fact]
    public void AChapterReachedPaysItsDiamondsOnTheMapAndAgainForAVideo()
    {
        if (Fresh.Elsewhere(this)) return;
        // Six plays and a set chapter-up flag make the play button open UnlockCptPanel for a
        // reached chapter.
        PlayerPrefs.SetInt("playCount_I", 6);
        PlayerPrefs.SetInt("isCptUp_B", 1);
        Play.MergePage();
        var data = Game.Instance.data;
        var diam = data.diam.Value;
        Assert.Null(Host.Tap("playBtn"));
        Host.Wait(1);
        // 900 diamonds on the map, another 900 for the video (1800 in all), after which the
        // chapter-up flag is cleared.
        Assert.Equal(diam + 900, data.diam.Value);
        Assert.Null(Host.Tap("UnlockCptPanel(Clone)/adBtn"));
        Host.Wait(2);
        Assert.Equal(diam + 1800, data.diam.Value);
        Assert.False(data.isCptUp.Value);
    }

    [Fact]
    public void AnItemASunkBoatDropsGivesThePlayerWhoSailsOverItItsBuffAndTimer()
    {
        if (Fresh.Elsewhere(this)) return;
        var page = Play.Stage();
        Assert.Null(Host.Tap("maskBtn"));
        Host.Wait(1);
        // Forces the dropped item to be the speed item, so the buff and timer checked below are
        // known in advance.
        Config.Debug.itemType = StageItemType.Speed;
        var enemy = Stage.Instance.enemys[0];
        // Sinks the first enemy through the loss of all its people, which drops the item where it
        // sank.
        enemy.OnHumanAllDead();
        var player = Stage.Instance.player;
        Assert.False(player.playState.speed.isOn);
        // Moving the player onto the sunk boat's spot makes it sail over the item; half a second
        // is enough for the buff to turn on.
        player.transform.position = enemy.transform.position;
        Host.Wait(0.5f);
        Assert.True(player.playState.speed.isOn);
        // The speed timer must read whole seconds followed by s, such as 5s.
        Assert.Matches("^[0-9]+s$", page.speedBi.timeTxt.text);
    }

    [Fact]
    public void AnUnlockedBallStandsInThePoolAndABoatThatSailsIntoItKnocksItAway()
    {
        if (Fresh.Elsewhere(this)) return;
        // Five plays unlock the ball, so a ForceElastic_Each is already in the pool when the stage
        // loads.
        PlayerPrefs.SetInt("playCount_I", 5);
        Play.Stage();
        var ball = Object.FindObjectOfType<ForceElastic_Each>();
        Assert.NotNull(ball);
        Assert.Null(Host.Tap("maskBtn"));
        Host.Wait(1);
        var start = ball.transform.position;
        // Puts the boat 2 units along +x from the ball; a second later the ball must have moved
        // more than 10 units toward -x, away from the boat.
        Stage.Instance.player.transform.position = start + new Vector3(2, 0, 0);
        Host.Wait(1);
        Assert.True(ball.transform.position.x < start.x - 10);
    }

    [Fact]
    public void ALostStageShowsTheLoseTitleThenTheEndPageWhoseButtonsComeLast()
    {
        if (Fresh.Elsewhere(this)) return;
        PlayerPrefs.SetInt("playCount_I", 6);
        Play.Stage();
        Assert.Null(Host.Tap("maskBtn"));
        Host.Wait(1);
        var player = Stage.Instance.player;
        // Removing one person more than the boat carries sinks it and brings up RevivePanel;
        // giving up loses the stage.
        player.SubHuman(player.humanCount + 1);
        Host.Wait(1.5f);
        Assert.Null(Host.Tap("RevivePanel(Clone)/giveupBtn"));
        Host.Wait(0.5f);
        var tree = Host.Tree();
        // Only the lose title may show, not the win or times-up ones.
        Assert.Contains("loseTitle", tree);
        Assert.DoesNotContain("winTitle", tree);
        Assert.DoesNotContain("timesUpTitle", tree);
        Host.Wait(1);
        Assert.IsType<EndPage>(Game.Instance.ui.curPage);
        // One second after the end page opens, its continue button can't be tapped yet (Tap
        // returns non-null); six seconds later it can.
        Assert.NotNull(Host.Tap("continueBtn"));
        Host.Wait(6);
        Assert.Null(Host.Tap("continueBtn"));
    }
}
