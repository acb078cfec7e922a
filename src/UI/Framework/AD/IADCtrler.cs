/*
 * The platform ad player contract: preload, show and hide an ad by ADType and slot id. Outcomes
 * come back through an ADResult callback, and ShowAd also takes onShow.
 */
using System;

/// <summary>
/// 平台广告播放器
/// </summary>
public interface IADCtrler
{
    void PreLoadAd(ADType type, string slot, Action<ADResult> onResult);

    void ShowAd(ADType type, string slot, Action<ADResult> onResult, Action onShow);

    void HideAd(ADType type, string slot);
}
