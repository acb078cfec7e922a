/*
 * Shows a Currency in a UI Text and pulses it with DOTween when the amount grows. Roll writes the
 * target text at once; only when from is lower than to does it scale the text to 1.2 over 0.2
 * seconds and back to 1 over 0.2 seconds. Stop clears the stored timer id and resets it to -1.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace CurrencyNs
{
  public class Rollnum
  {
    private Text txt = null;
    private Action onEnd = null;
    private Currency value;
    private Currency target;
    private Currency increments;
    int timer=-1;
    // Settings
    SingleTweener st = new SingleTweener();

    public Rollnum(Text txt,Action onEnd=null){
      this.txt=txt;
      this.onEnd=onEnd;
    }
    public void Roll(Currency from,Currency to,float duration=1,float interval=0.024f){
      txt.text=to+"";
      if(from>=to)return;
      st.tween=txt.transform.DOScale(Vector3.one*1.2f,0.2f)
                  .OnComplete(OnScaleUpEnd);
    }
    void OnScaleUpEnd(){
      st.tween=txt.transform.DOScale(Vector3.one,0.2f);
    }
    void OnRollEnd(){
      txt.text=target+"";
      Stop();
      onEnd?.Invoke();
    }
    public void Stop(){
      Timer.ClearInterval(timer);
      timer=-1;
    }
  }
}
