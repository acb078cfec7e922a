/*
 * Wait message panel whose text comes from an optional VO. Null data keeps the current text, and
 * the mask does not hide the panel, so it stays until code hides it.
 */
using UnityEngine;
using UnityEngine.UI;


public class WaitPanel : UIPanelBase
{
    public class VO
    {
        public string msg;


        public VO(string msg)
        {
            this.msg = msg;
        }
    }

    public Text msgTxt;

    protected override bool isHideByMask => false;


    protected override void OnInit()
    {
        if(msgTxt)
        {
            msgTxt.text = "";
        }
    }


    protected override void OnShow(UISwitchEvent e)
    {
        // Null data leaves whatever text is already shown.
        if(e.data == null)
        {
            return;
        }

        var vo = e.data as VO;

        if(msgTxt)
        {
            msgTxt.text = vo.msg;
        }
    }
}
