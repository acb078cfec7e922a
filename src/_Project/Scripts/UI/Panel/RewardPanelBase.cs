/*
 * Base for reward panels. It wires the optional ad and close buttons, plays a reward video on the
 * overridable adSlot and hands success to OnAdSuccess, and runs onHide once per hide. When
 * isShowCloseBtnAnime is true, the close button pops in after showCloseBtnTime.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class RewardPanelBase : BannerPanel
{
    public Text titleTxt;
    public Text info1Txt, info2Txt;
    public UIButton closeBtn;

    protected System.Action onHide;

    public UIButton adBtn;
    public GameObject adIcon;
    public Text adBounsTxt;

    protected override bool isHideByMask => false;
    protected override float maskAlpha => 0.85f;
    protected virtual bool isShowCloseBtnAnime => false;
    protected virtual float showCloseBtnTime => 1;
    protected virtual AdSlot adSlot => AdSlot.UnlockCommon;

    protected override void OnPreInit()
    {
        base.OnPreInit();
        // Either button may be left unassigned in a subclass prefab.
        adBtn?.AddClick(On_adBtn_Tap);
        closeBtn?.AddClick(On_closeBtn_Tap);
    }

    protected virtual void On_adBtn_Tap()
    {
        SingletonMono<Game>.Instance.ad.ShowRewardVideo(adSlot, OnAdSuccess);
    }

    protected virtual void OnAdSuccess() { }

    protected virtual void On_closeBtn_Tap()
    {
        HideSelf();
    }

    protected override void OnPreHide(UISwitchEvent e)
    {
        base.OnPreHide(e);
        onHide?.Invoke();
        // Clearing after the invoke makes the hide action one-shot, so a stale action cannot run
        // on a later hide.
        onHide = null;
    }
    protected override void OnPreShow(UISwitchEvent e)
    {
        base.OnPreShow(e);
        if (isShowCloseBtnAnime)
        {
            ReadyShowCloseBtn();
        }
    }

    protected virtual void ReadyShowCloseBtn()
    {
        // The button starts invisible. After showCloseBtnTime seconds (default 1) it grows to full
        // size over 0.5 s with an overshoot. closeBtn must be assigned when the animation is
        // enabled.
        closeBtn.transform.localScale = Vector3.zero;
        Timer.SetTimeOut(ShowCloseBtn, showCloseBtnTime);
    }
    protected virtual void ShowCloseBtn()
    {
        closeBtn.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
    }
}
