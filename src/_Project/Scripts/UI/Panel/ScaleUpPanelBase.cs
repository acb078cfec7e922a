/*
 * Base for panels that pop open by scaling panelRoot from zero with an overshoot, then call
 * OnShowAnimeEnd. A System.Action passed as show data is stored and run once when the panel starts
 * hiding.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ScaleUpPanelBase : BannerPanel
{
    public RectTransform panelRoot;
    public UIButton closeBtn;

    protected System.Action onHide;

    protected virtual float scaleTime => 0.3f;
    protected override void OnPreInit()
    {
        base.OnPreInit();
        closeBtn?.AddClick(On_closeBtn_Tap);
    }

    protected virtual void On_closeBtn_Tap()
    {
        HideSelf();
    }

    protected override void OnPreHide(UISwitchEvent e)
    {
        base.OnPreHide(e);
        onHide?.Invoke();
        onHide = null;
    }
    protected override void OnPreShow(UISwitchEvent e)
    {
        base.OnPreShow(e);
        ShowAnime();
        // Only an Action payload is kept; other payloads are left for subclasses to read.
        if (e.data != null && e.data is System.Action)
        {
            onHide = e.data as System.Action;
        }
    }

    protected virtual void ShowAnime()
    {
        // Resetting to zero each show makes the pop replay even if the previous tween was cut
        // short.
        panelRoot.localScale = Vector3.zero;
        panelRoot.DOScale(Vector3.one, scaleTime).SetEase(Ease.OutBack).onComplete = OnShowAnimeEnd;
    }

    protected virtual void OnShowAnimeEnd() { }
}
