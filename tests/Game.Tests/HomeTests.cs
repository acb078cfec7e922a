/*
 * Exercises the home page and the shop. Most facts reach the home page through a Tycoon round
 * trip, then tap named UI nodes and check saved data, PlayerPrefs and the page's selection state.
 */
using GameHost;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class HomeTests
{
    // The home page is reached through the Tycoon round trip: the end page's helicopter leaves, the module hands back.
    static HomePage ReachHomePage()
    {
        Play.Tycoon();
        // Loading index after Tycoon hands control back; two seconds later the current page must
        // be the HomePage, which is returned.
        SceneManager.LoadScene("index");
        Host.Wait(2);
        return Assert.IsType<HomePage>(Game.Instance.ui.curPage);
    }

    [Fact]
    public void TheShopRaisesVipForGoldPaysTheDailyCurrencyOnceAndToastsWhenMoneyIsShort()
    {
        if (Fresh.Elsewhere(this)) return;
        Play.MergePage();
        var data = Game.Instance.data;
        var gold = data.gold.Value;
        Assert.Null(Host.Tap("coinBtn"));
        Host.Wait(0.5f);
        Assert.Null(Host.Tap("siPost"));
        // The first post costs 800 gold, raises vipLv to 1 and opens the unlock panel, which is
        // closed before the next step.
        Assert.Equal(1, data.vipLv.Value);
        Assert.Equal(gold - 800, data.gold.Value);
        Host.Wait(0.5f);
        Assert.Contains("UnlockItemPanel", Host.Tree());
        Assert.Null(Host.Tap("UnlockItemPanel(Clone)/closeBtn"));
        Host.Wait(0.5f);

        gold = data.gold.Value;
        Assert.Null(Host.Tap("siDaily"));
        Assert.Null(Host.Tap("siDaily"));
        // The daily item pays 1000 gold once; the second tap adds nothing.
        Assert.Equal(gold + 1000, data.gold.Value);

        Assert.Null(Host.Tap("siBuff_Shield"));
        Host.Frame();
        // With no diamonds, the shield buff only toasts and stays invalid.
        Assert.Contains("钻石不足", Host.Tree());
        Assert.False(data.lsBuff.itemShield.isValid);
    }

    [Fact]
    public void TheStartBuffAddsFiveHumansToTheNextStage()
    {
        if (Fresh.Elsewhere(this)) return;
        ReachHomePage();
        Assert.Null(Host.Tap("humanBuffBtn"));
        Host.Wait(2);
        // After the two-second wait the humanUp buff is valid.
        Assert.True(Game.Instance.data.lsBuff.humanUp.isValid);
        Assert.Null(Host.Tap("playBtn"));
        Host.Wait(1);
        Assert.Null(Host.Tap("MapPanel(Clone)/mapItemPfb(Clone)/playBtn#0"));
        Host.Wait(3);
        // The next stage then starts with five more humans than Config.Stage.ownHuman.
        Assert.Equal(Config.Stage.ownHuman + 5, Stage.Instance.player.data.startHuman);
    }

    [Fact]
    public void ALockedBoatSkinIsBoughtByItsCurrencyOrSaysMergingGivesIt()
    {
        if (Fresh.Elsewhere(this)) return;
        ReachHomePage();
        var data = Game.Instance.data;
        data.gold.Value = 30000;
        Assert.False(Model.boat.unlockSkins["4"]);
        // The fourth boat item sells skin 4 for 20000 gold, taking 30000 down to 10000.
        Assert.Null(Host.Tap("boatItemPfb(Clone)#3"));
        Assert.True(Model.boat.unlockSkins["4"]);
        Assert.Equal(10000, (int)data.gold.Value);
        Host.Wait(1.5f);
        Assert.Null(Host.Tap("UnlockPanel(Clone)/closeBtn"));
        Host.Wait(0.5f);
        // The third item's skin 3 cannot be bought: the tap toasts and the skin stays locked.
        Assert.Null(Host.Tap("boatItemPfb(Clone)#2"));
        Host.Frame();
        Assert.Contains("通过合成可以获取", Host.Tree());
        Assert.False(Model.boat.unlockSkins["3"]);
    }

    [Fact]
    public void OptionsSwitchSoundAndVibrationAndKeepThem()
    {
        if (Fresh.Elsewhere(this)) return;
        ReachHomePage();
        Assert.Null(Host.Tap("optionBtn"));
        Host.Wait(0.5f);
        Assert.Null(Host.Tap("soundTgl"));
        Assert.Null(Host.Tap("vibrateTgl"));
        // Both switches turn off the live settings and also write 0 under isSound_B and
        // isVibrate_B.
        Assert.False(Game.Instance.data.isSound.Value);
        Assert.True(Game.Instance.audio.mute);
        Assert.False(PlatformTools.isVibrate);
        Assert.Equal(0, PlayerPrefs.GetInt("isSound_B"));
        Assert.Equal(0, PlayerPrefs.GetInt("isVibrate_B"));
    }

    [Fact]
    public void TheNameFieldKeepsAnEditedNameAndAnEmptyOneBecomesTheDefault()
    {
        if (Fresh.Elsewhere(this)) return;
        ReachHomePage();
        Assert.Null(Host.Type("nameIf", "Bob"));
        Assert.Equal("Bob", Game.Instance.data.name.Value);
        // An empty name is replaced by the default string.
        Assert.Null(Host.Type("nameIf", ""));
        Assert.Equal("玩家", Game.Instance.data.name.Value);
    }

    [Fact]
    public void ASkinDraggedToTheMiddleIsSelectedAndPlayedWith()
    {
        if (Fresh.Elsewhere(this)) return;
        // Set before the game starts; the test then drags the second human skin onto the first.
        PlayerPrefs.SetInt("playCount_I", 3);
        var page = ReachHomePage();
        Host.Wait(0.5f);
        Assert.Null(Host.Drag("humanItemPfb(Clone)#1", "humanItemPfb(Clone)#0"));
        Host.Wait(0.5f);
        Assert.Equal(1, page.humanSS.curIndex);
        // The drag selects index 1, and the context for the next stage carries skin 2.
        Assert.Equal("2", page.CollectForCtx().humanSkin.name);
    }
}
