/*
 * Drives the rewarded video and the interstitial through the running game. Each fact uses
 * Fresh.Elsewhere to restart the game in a fresh load, opens the merge page, then checks payouts
 * and toasts after fixed waits on the host clock.
 */
using GameHost;
using UnityEngine;
using Xunit;

public class AdTests
{
    /// <summary>
    /// Counts reward callbacks. Because it is static, it starts at zero in each fresh load, so the
    /// asserts see only this test's payouts.
    /// </summary>
    static int paid;

    [Fact]
    public void RewardedVideoPaysOnlyOnSuccessAndToastsOnFailureOrTimeout()
    {
        if (Fresh.Elsewhere(this)) return;
        Play.MergePage();
        var ad = Game.Instance.ad;

        ad.ShowRewardVideo(AdSlot.Lottery, () => paid++);
        Host.Wait(1);
        Assert.Equal(1, paid);

        ad.ShowRewardVideo(AdSlot.Lottery, () => paid++);
        // A load failure reported through the Android callback listener toasts on the next frame,
        // and the count stays at 1 even a second later.
        GameObject.Find("GameEntry").GetComponent<CSJAndroidAdCallBackListener>().AdLoadFailCallBack("");
        Host.Frame();
        Assert.Contains("不能获取视频，稍后再试", Host.Tree());
        Host.Wait(1);
        Assert.Equal(1, paid);

        Game.Instance.ec.Emit(GameEvent.OnProjectLeave);
        ad.ShowRewardVideo(AdSlot.Lottery, () => paid++);
        // After OnProjectLeave the video gets no answer. There is no toast at 44 s, but at 45.5 s
        // the toast shows with no payout, so the timeout falls between the two.
        Host.Wait(44);
        Assert.DoesNotContain("不能获取视频", Host.Tree());
        Host.Wait(1.5f);
        Assert.Equal(1, paid);
        Assert.Contains("不能获取视频，稍后再试", Host.Tree());

        // the ad plugin could not start: the video fails at once, not at the timeout
        Host.Wait(5);
        Assert.DoesNotContain("不能获取视频", Host.Tree());
        // Reads the private static adc of PlatformTools and sets its _ajc to null through JsRef
        // before the next video is asked for.
        var csj = typeof(PlatformTools).GetField("adc", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
        JsRef.field[csj, "_ajc"] = null;
        ad.ShowRewardVideo(AdSlot.Lottery, () => paid++);
        Host.Frame();
        Assert.Contains("不能获取视频，稍后再试", Host.Tree());
        Assert.Equal(1, paid);
    }

    [Fact]
    public void VVipShowsAnInterstitialEveryFourthCheckpointButNotForVvip()
    {
        if (Fresh.Elsewhere(this)) return;
        Play.MergePage();
        var vvip = Game.Instance.vvip;
        int ends = 0;
        // The first three checkpoints end at once. The fourth holds its callback until a second
        // later.
        for (int i = 0; i < 3; i++) vvip.CheckOnStageEnd(() => ends++);
        Assert.Equal(3, ends);
        vvip.CheckOnStageEnd(() => ends++);
        Assert.Equal(3, ends);
        Host.Wait(1);
        Assert.Equal(4, ends);

        // After these two OnEndTap calls, the next three checkpoints end at once again, taking the
        // count from 4 to 7.
        vvip.OnEndTap(false);
        vvip.OnEndTap(true);
        for (int i = 0; i < 3; i++) vvip.CheckOnStageEnd(() => ends++);
        Assert.Equal(7, ends);

        Game.Instance.data.isVvip.Value = true;
        // With isVvip set, four checkpoints in a row all end at once, so the count goes from 7 to
        // 11.
        for (int i = 0; i < 4; i++) vvip.CheckOnStageEnd(() => ends++);
        Assert.Equal(11, ends);
    }
}
