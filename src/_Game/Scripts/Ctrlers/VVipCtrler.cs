/*
 * All three entry points lead to CheckAndShow, which raises one in-memory counter. Nothing saves
 * the counter, so a new instance starts from zero. onEnd, when given, is either called at once or
 * passed on to ShowFullScreenVideo.
 */
using System;

/// <summary>
/// 插屏广告控制器：关卡结束、结算页点“继续”、放弃试用都是检查点，
/// 每 INTERVAL 个检查点播一次可跳过的全屏视频（Game.ad.ShowFullScreenVideo）；
/// 结算页选择看激励视频时重新计数；VVIP（data.isVvip）不播插屏
/// </summary>
public class VVipCtrler
{
    private const int INTERVAL = 4;

    /// <summary>距上次插屏经过的检查点数（新手引导会清零）</summary>
    private int count;


    /// <summary>检查点：到次数就播插屏</summary>
    public void Check(AdSlot slot)
    {
        CheckAndShow(slot, null);
    }


    /// <summary>关卡结束，显示结算页之前的检查点：插屏播完（或失败）后才 onEnd</summary>
    public void CheckOnStageEnd(Action onEnd)
    {
        CheckAndShow(AdSlot.Unknow, onEnd);
    }


    /// <summary>结算页点击继续</summary>
    /// <param name="isAd">玩家选了看激励视频领金币：这次不插屏，重新计数</param>
    public void OnEndTap(bool isAd)
    {
        if (isAd)
        {
            count = 0;
            return;
        }
        CheckAndShow(AdSlot.Unknow, null);
    }


    private void CheckAndShow(AdSlot slot, Action onEnd)
    {
        // For a VVIP the check returns before ++count runs, so the count does not grow. Starting
        // from 0, checkpoints one to three only call onEnd; the fourth makes count 4, resets it to
        // 0 and shows the ad.
        if (Game.Instance.data.isVvip.Value || ++count < INTERVAL)
        {
            onEnd?.Invoke();
            return;
        }
        count = 0;
        Game.Instance.ad.ShowFullScreenVideo(slot, onEnd);
    }
}
