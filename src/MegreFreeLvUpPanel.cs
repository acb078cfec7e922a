/*
 * Shows a boat level-up offer from one level to another; after a rewarded video succeeds, it runs
 * the caller's callback and closes.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class MegreFreeLvUpPanel : UnlockPanelBase
{

    public class VO
    {
        public int lvF;
        public int lvT;
        public Sprite boatSpF;
        public Sprite boatSpT;
        public Action onAdSuccess;
    }

    public UIButton adBtn;

    public Image boatImgF;
    public Image boatImgT;

    public Text lvTxtF;
    public Text lvTxtT;

    private VO vo;

    protected override void OnInit()
    {
        base.OnInit();
        adBtn.AddClick(On_adBtn_Tap);
    }

    private void On_adBtn_Tap()
    {
        SingletonMono<Game>.Instance.ad.ShowRewardVideo(AdSlot.Unknow, OnAdSuccess);

    }

    private void OnAdSuccess()
    {
        if (vo != null)
        {
            if (vo.onAdSuccess != null)
                vo.onAdSuccess();
            // Clearing vo makes the callback fire at most once per show, even if success is
            // reported again.
            vo = null;
        }
        HideSelf();
    }

    protected override void OnShow(UISwitchEvent e)
    {
        vo = e.data as VO;
        boatImgF.sprite = vo.boatSpF;
        // SetNativeSize resizes each image to its new sprite, since the two boat sprites are set
        // separately.
        boatImgF.SetNativeSize();
        boatImgT.sprite = vo.boatSpT;
        boatImgT.SetNativeSize();

        lvTxtF.text = "Lv." + vo.lvF;
        lvTxtT.text = "Lv." + vo.lvT;
    }

    protected override void OnHide(UISwitchEvent e)
    {
    }


}
