using GameHost;
using UnityEngine;
using Xunit;

// How the tests reach the places a player reaches, through the host.
static class Play
{
    // A save past the first-time guide, started up to the merge page; returns the merge board's controller.
    public static MegreMode.Crtlers.Crtler MergePage()
    {
        // This is written before Host.Start so the save read at start is already past the guide.
        PlayerPrefs.SetString("guideStep_S", GuideCtrler.STEP_CPL);
        Host.Start();
        Host.Wait(3);
        return MegreMode.Mgr.Instance.ctrler;
    }

    // From the merge page's play button to the current chapter's stage, waiting for the tap that starts it; onMergePage
    // runs on the merge page before the play button is tapped.
    public static PlayPage Stage(System.Action onMergePage = null)
    {
        MergePage();
        onMergePage?.Invoke();
        Assert.Null(Host.Tap("playBtn"));
        Host.Wait(1);
        Assert.Null(Host.Tap("MapPanel(Clone)/mapItemPfb(Clone)/playBtn#0"));
        Host.Wait(3);
        return Assert.IsType<PlayPage>(Game.Instance.ui.curPage);
    }

    // A VIP level bought in the shop, which opens the outfit trial's map.
    public static void TrialMap()
    {
        // The save starts at VIP level 1, so the shop purchase takes it above 1.
        PlayerPrefs.SetInt("vipLv_I", 1);
        MergePage();
        Assert.Null(Host.Tap("coinBtn"));
        Host.Wait(0.5f);
        Assert.Null(Host.Tap("siPost"));
        Host.Wait(2);
    }

    // A stage played to the end of a short countdown by a shielded player who picks up the most people, up to its end
    // page and the first popup there.
    public static void EndPage()
    {
        var page = Stage();
        // A three-second countdown; the shield keeps the player afloat until it runs out.
        page.stageTime = 3;
        var stage = global::Stage.Instance;
        stage.ctx.player.buffs.Add(StageItemType.Shield);
        Assert.Null(Host.Tap("maskBtn"));
        Host.Wait(1);
        // Five floating humans are picked up so the player ranks first.
        foreach (var h in stage.humans.FindAll(h => h.state == Human.State.Flowing).GetRange(0, 5)) stage.OnBoatHitHuman(stage.player, h);
        // Fourteen seconds covers the countdown and the end sequence up to the first popup.
        Host.Wait(14);
    }

    // From a stage played to the end of its countdown, the end page's helicopter that flies the boat's people to the
    // Tycoon module; returns how many people the helicopter takes: the boat's people and its captain.
    public static int Tycoon()
    {
        EndPage();
        Assert.Null(Host.Tap("UnlockItemPanel(Clone)/closeBtn"));
        Host.Wait(1);
        // This is counted before the helicopter leaves: the boat's humans plus one for the
        // captain.
        int people = global::Stage.Instance.player.humanCount + 1;
        Assert.Null(Host.Tap("jumpToTycoonBtn"));
        Host.Wait(8);
        Assert.Equal("PoolTycoon", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        return people;
    }
}
