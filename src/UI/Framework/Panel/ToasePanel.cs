/*
 * Short message that hides itself after VO.time. Showing it again while visible replaces the text
 * and restarts the countdown, because the pending timeout is cleared first. Hiding for any reason
 * clears the timeout, so it cannot fire later.
 */
using UnityEngine;
using UnityEngine.UI;


public class ToasePanel : UIPanelBase
{
    public class VO
    {
        public string msg;
        public float time;


        public VO(string msg, float time)
        {
            this.msg = msg;
            this.time = time;
        }
    }


    public Text msgTxt;

    protected override bool useMask => false;

    /// <summary>
    /// -1 means no timeout is pending.
    /// </summary>
    private int timer = -1;


    protected override void OnInit()
    {
        msgTxt.text = "";
    }


    protected override void OnShow(UISwitchEvent e)
    {
        var vo = e.data as VO;

        msgTxt.text = vo.msg;

        // Clears the pending timeout so a repeated toast gets its full time.
        if (timer != -1)
        {
            Timer.ClearTimeOut(timer);
        }
        timer = Timer.SetTimeOut(HideSelf, vo.time);
    }


    protected override void OnHide(UISwitchEvent e)
    {
        Timer.ClearTimeOut(timer);
        timer = -1;
    }
}
