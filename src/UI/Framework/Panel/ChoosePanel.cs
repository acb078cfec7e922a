/*
 * Modal two-button dialog. Callers pass a VO as the show data with the title, message, button
 * labels and callbacks. OnShow copies the texts into whichever Text fields are assigned. Each
 * button runs its callback and then hides the panel. The VO is dropped on hide, so a press after
 * that invokes nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class ChoosePanel : UIPanelBase
{
    public class VO
    {
        public string title;
        public string msg;
        public string yesBtnInfo;
        public string noBtnInfo;
        public Action onYes;
        public Action onNo;
    }

    public Text titleTxt;
    public Text msgTxt;
    public Text yesBtnTxt;
    public Text noBtnTxt;

    public UIButton yesBtn;
    public UIButton noBtn;

    /// <summary>
    /// Overrides the base so the mask does not hide this panel; only a button press closes it.
    /// </summary>
    protected override bool isHideByMask => false;

    private VO vo;


    protected override void OnInit()
    {
        if (titleTxt)
        {
            titleTxt.text = "";
        }

        if (msgTxt)
        {
            msgTxt.text = "";
        }

        if(yesBtnTxt)
        {
            yesBtnTxt.text = "";
        }

        if(noBtnTxt)
        {
            noBtnTxt.text = "";
        }

        // Wired once at init, since UIButton ignores a second AddClick.
        yesBtn?.AddClick(On_yesBtn_Tap);
        noBtn?.AddClick(On_noBtn_Tap);
    }


    protected override void OnShow(UISwitchEvent e)
    {
        // The data must be a VO; anything else leaves vo null, and the reads below fail.
        vo = e.data as VO;

        if (titleTxt)
        {
            titleTxt.text = vo.title;
        }

        if (msgTxt)
        {
            msgTxt.text = vo.msg;
        }

        if(yesBtnTxt)
        {
            yesBtnTxt.text = vo.yesBtnInfo;
        }

        if(noBtnTxt)
        {
            noBtnTxt.text = vo.noBtnInfo;
        }
    }


    protected void On_yesBtn_Tap()
    {
        // The callback runs while the panel is still shown, before HideSelf.
        vo?.onYes?.Invoke();
        HideSelf();
    }


    protected void On_noBtn_Tap()
    {
        vo?.onNo?.Invoke();
        HideSelf();
    }


    protected override void OnHide(UISwitchEvent e)
    {
        vo = null;
    }
}
