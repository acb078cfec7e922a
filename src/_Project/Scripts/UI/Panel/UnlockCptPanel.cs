/*
 * Shows a diamond reward and credits it as soon as the panel opens. The reward video adds the same
 * amount once more and closes the panel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UnlockCptPanel : UnlockPanel
{
    public new class VO
    {
        public CurrencyNs.Currency diam;
    }
    public Text diamTxt;
    VO vo;

    protected override void On_adBtn_Tap()
    {
        SingletonMono<Game>.Instance.ad.ShowRewardVideo(AdSlot.UnlockCpt, OnAdSuccess);
    }

    protected override void OnAdSuccess()
    {
        SingletonMono<Game>.Instance.AddDiam(vo.diam);
        HideSelf();
    }

    protected override void OnShow(UISwitchEvent e)
    {
        vo = e.data as VO;
        // With 20 diamonds, showing adds 20; a watched video adds another 20, for 40 in all.
        SingletonMono<Game>.Instance.data.diam.Value += vo.diam;
        diamTxt.text = "+" + vo.diam;
    }
}
