/*
 * Starts a fresh game and checks its first screens: LoadPage after 0.2 seconds, then the merge
 * page with 5000 gold shown as "5.000K" and one level-1 boat.
 */
using System.Linq;
using GameHost;
using Xunit;

public class StartTests
{
    [Fact]
    public void TheGameStartsOnTheMergePageWithTheStartingGoldAndOneLevelOneBoat()
    {
        if (Fresh.Elsewhere(this)) return;
        Host.Start();
        Host.Wait(0.2f);
        Assert.Contains("LoadPage", Host.Tree());
        Host.Wait(3);
        Assert.IsType<MegrePage>(Game.Instance.ui.curPage);
        Assert.Equal(5000, (int)Game.Instance.data.gold.Value);
        var items = MegreMode.Mgr.Instance.ctrler.items;
        // Empty board slots are null, so only filled ones count.
        var boats = Enumerable.Range(0, items.Length).Select(i => items[i]).Where(i => i != null).ToList();
        Assert.Single(boats);
        Assert.Equal(1, boats[0].data.lv);
        Assert.Contains("coinTxt \"5.000K\"", Host.Tree());
    }
}
