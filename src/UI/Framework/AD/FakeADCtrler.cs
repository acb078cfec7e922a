/*
 * Simulates ads with the game's own panels instead of an ad SDK. A banner shows a toast, a
 * skippable video shows a two-button choice, and an unskippable video shows a one-button notice.
 * The caller's onResult runs only when the player presses a button, but onShow runs right after
 * the panel is requested. A counter pairs banner shows with hides, so only the first show and the
 * last hide display a toast.
 */
using System;

internal class FakeADCtrler : IADCtrler
{
    private UIMgr ui;
    private ADResult success = new ADResult
    {
        isSuccess = true,
        failReason = ADFailReason.None
    };
    private ADResult fail = new ADResult
    {
        isSuccess = false,
        failReason = ADFailReason.NotCpl
    };
    /// <summary>
    /// Number of outstanding banner shows; ShowAd raises it and HideAd lowers it.
    /// </summary>
    private int showBannerCount = 0;


    public FakeADCtrler(UIMgr ui)
    {
        this.ui = ui;
    }


    /// <summary>
    /// Does nothing and never calls onResult.
    /// </summary>
    public void PreLoadAd(ADType type, string slot, Action<ADResult> onResult)
    { }


    public void ShowAd(ADType type, string slot, Action<ADResult> onResult, Action onShow)
    {
        switch (type)
        {
            case ADType.Banner:
                // Post-increment compares the old value, so only the show that takes the count
                // from 0 to 1 shows a toast.
                if (showBannerCount++ == 0)
                {
                    ui.ShowToase("显示Banner广告", 1);
                }
                break;
            case ADType.VideoSkipable:
                ui.ShowChoose("可跳过的广告", "广告时间", () =>
                {
                    onResult?.Invoke(success);
                }, "完整观看", "提前关闭", () =>
                {
                    onResult?.Invoke(fail);
                });
                break;
            case ADType.Video:
                ui.ShowNotify("不可跳过广告", "广告时间","观看完毕", () =>
                {
                    onResult?.Invoke(success);
                });
                break;
        }
        // Runs for every type, including types not handled above, before the player has chosen
        // anything.
        onShow?.Invoke();
    }


    public void HideAd(ADType type, string slot)
    {
        switch (type)
        {
            case ADType.Banner:
                // Shows a toast only when this hide takes the count from 1 to 0; further hides
                // push the count below zero.
                if (showBannerCount-- == 1)
                {
                    ui.ShowToase("隐藏Banner广告", 1);
                }
                break;
            case ADType.Video:
                ui.ShowToase("隐藏视频广告", 1);
                break;
            case ADType.VideoSkipable:
                ui.ShowToase("隐藏插屏广告", 1);
                break;
        }
    }
}
