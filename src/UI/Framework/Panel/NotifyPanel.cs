/*
 * Modal one-button message. OnShow copies the VO's title, message and button label into whichever
 * Text fields are assigned. The button runs onClose and then hides the panel. OnHide drops the VO,
 * so later presses invoke nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class NotifyPanel : UIPanelBase
{
    public class VO
    {
        public string title;
        public string msg;
        public string okBtnInfo;
        public Action onClose;
    }

    public Text titleTxt;
    public Text msgTxt;
    public Text okBtnTxt;

    public UIButton okBtn;

    private VO vo;

    /// <summary>
    /// Overrides the base so the mask does not hide this panel.
    /// </summary>
    protected override bool isHideByMask => false;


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

        if(okBtnTxt)
        {
            okBtnTxt.text = "";
        }

        okBtn?.AddClick(On_okBtn_Tap);
    }


    protected override void OnShow(UISwitchEvent e)
    {
        vo = e.data as VO;

        if(titleTxt)
        {
            titleTxt.text = vo.title;
        }

        if(msgTxt)
        {
            msgTxt.text = vo.msg;
        }

        if (okBtnTxt)
        {
            okBtnTxt.text = vo.okBtnInfo;
        }
    }

    protected void On_okBtn_Tap()
    {
        vo?.onClose?.Invoke();
        HideSelf();
    }


    protected override void OnHide(UISwitchEvent e)
    {
        vo = null;
    }
}
