/*
 * A cooldown buff button that reports its buff's start and stop through onStart and onStop. Show
 * refreshes the button, restarts the effect if the buff ls is still valid, and cancels any pending
 * stop. Hide disposes the button, stops the effect if the buff is valid, and schedules onStop
 * again on st with ls.remaindTime / 60.
 */
using DG.Tweening;
using DG.Tweening.Core;
using System;
using UnityEngine;
using UnityEngine.UI;

public class LSCDBtn : CDBuffBtn {
    public Action onStart;
    public Action onStop;
    SingleTimer st = new SingleTimer();
    

    public void SetCallBack(Action onStart, Action onStop)
    {
        this.onStart = onStart;
        this.onStop = onStop;
    }

    public void Show() {
        UpdateBtnState();

        if (ls.isValid)
        {
            onStart?.Invoke();
        }
        // Disposing st cancels the onStop that Hide scheduled.
        st.Dispose();
    }

    public void Hide() {
        Dispose();
        if (ls.isValid)
        {
            onStop?.Invoke();
            st.Run(onStop, ls.remaindTime / 60f);
        }
    }

    public void StartCD() {
        SetBuff();
        onStart?.Invoke();
    }

    protected override void OnCdEnd() {
        base.OnCdEnd();
        onStop?.Invoke();
    }
}
