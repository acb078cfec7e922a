/*
 * Checks the moves between scenes and modules: Privacy into index, the Tycoon round trip with its
 * handed-over values, a quit while in Tycoon, the debug flag that ends a stage, and the stage's
 * rank list.
 */
using System.Linq;
using GameHost;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ModuleTests
{
    [Fact]
    public void EveryStartPassesThePrivacySceneIntoIndex()
    {
        if (Fresh.Elsewhere(this)) return;
        Host.Start();
        // The game opens on Privacy and is on index with the merge page three seconds later.
        Assert.Equal("Privacy", SceneManager.GetActiveScene().name);
        Host.Wait(3);
        Assert.Equal("index", SceneManager.GetActiveScene().name);
        Assert.IsType<MegrePage>(Game.Instance.ui.curPage);
    }

    [Fact]
    public void TheTycoonRoundTripHandsTheValuesOverAndBackToTheHomePage()
    {
        if (Fresh.Elsewhere(this)) return;
        int people = Play.Tycoon();
        var data = Game.Instance.data;
        // Going to Tycoon hands over gold as Coins, the player count, the UID and the sound flag.
        Assert.Equal((ulong)data.gold.Value, TranslateManager.Coins);
        Assert.Equal(people, OfParty.HumanCountOnFeiji);
        Assert.Equal(data.UID.Value, OfParty.UserID);
        Assert.True(OfParty.isSound);

        TranslateManager.Coins = 12345;
        // Coins changed in Tycoon come back as gold when index loads again, and isLeavingToTycoon
        // is cleared.
        SceneManager.LoadScene("index");
        Host.Wait(2);
        Assert.IsType<HomePage>(Game.Instance.ui.curPage);
        Assert.Equal(12345, (int)data.gold.Value);
        Assert.False(data.isLeavingToTycoon.Value);
    }

    [Fact]
    public void QuittingInTycoonKeepsTheMoneyItHoldsForTheNextStart()
    {
        if (Fresh.Elsewhere(this)) return;
        Play.Tycoon();
        TranslateManager.Coins = 7543;
        TranslateManager.Diamonds = 294;
        // Quits while still in Tycoon; StartAfterQuittingInTycoon continues in a new load with the
        // same PlayerPrefs.
        Fresh.Restart(this, nameof(StartAfterQuittingInTycoon));
    }

    /// <summary>
    /// Run only by Fresh.Restart. The next start takes over the 7543 coins and 294 diamonds held in
    /// Tycoon.
    /// </summary>
    public void StartAfterQuittingInTycoon()
    {
        Host.Start();
        Host.Wait(3);
        Assert.Equal(7543, (int)Game.Instance.data.gold.Value);
        Assert.Equal(294, (int)Game.Instance.data.diam.Value);
    }

    [Fact]
    public void TheAutoEndDebugFlagEndsAStageWithItsType()
    {
        if (Fresh.Elsewhere(this)) return;
        // The debug flags are set before the stage starts.
        Config.Debug.autoEndStage = true;
        Config.Debug.autoEndStageType = StageEndContext.Type.Win;
        Play.Stage();
        StageEndContext end = null;
        Stage.Listen(true, Stage.Event.End, e => end = (StageEndContext)e);
        Assert.Null(Host.Tap("maskBtn"));
        Host.Wait(3.5f);
        // With the flags set, the stage ends within 3.5 s as a Win and counts as a valid play.
        Assert.Equal(StageEndContext.Type.Win, end.type);
        Assert.True(end.isValidPlay);
    }

    [Fact]
    public void TheStageRankListFollowsTheBoatsHumans()
    {
        if (Fresh.Elsewhere(this)) return;
        Play.Stage();
        Assert.Null(Host.Tap("maskBtn"));
        Host.Wait(2);
        var stage = Stage.Instance;
        var player = stage.player;
        foreach (var h in stage.humans.Where(h => h.state == Human.State.Flowing).Take(3).ToList())
            stage.OnBoatHitHuman(player, h);
        Host.Frame();
        // The player's rank row, found by name, shows the player's human count after the three
        // pickups.
        var row = Object.FindObjectOfType<PlayPage>().GetComponentsInChildren<RankItem>().First(r => r.nameTxt.text == player.data.name);
        Assert.Equal(player.humanCount.ToString(), row.scoreTxt.text);
    }
}
