/*
 * Base for UI panels that optionally play a sound and show the banner ad before showing, and hide
 * the banner before hiding; subclasses turn these on by overriding the flags.
 */
using UnityEngine;

public class PoolPanelBase : UIPanelBase {
    // virtual
    protected virtual bool isShowBanner => false;
    protected virtual bool isPlaySeOnShow => false;
    /// <summary>
    /// Played only when isPlaySeOnShow is overridden to true.
    /// </summary>
    protected virtual SE showingSe => SE.BoatHitBoat;

    // overrider
    protected override void OnPreShow(UISwitchEvent e) {
        base.OnPreShow(e);
        if (isPlaySeOnShow) {
            Game.Instance.audio.PlaySe(showingSe);
        }
        if (isShowBanner) {
            Game.Instance.ad.ShowBannerAd(AdSlot.Banner);
        }
    }
    protected override void OnPreHide(UISwitchEvent e) {
        base.OnPreHide(e);
        if (isShowBanner) {
            Game.Instance.ad.HideBannerAd(AdSlot.Banner);
        }
    }
}
