/*
 * Countdown display for a timed skill buff. It follows a state object's events, showing itself and
 * counting down when a time arrives and hiding when the state turns off. Init must run first
 * because it creates the ticker that every other method uses.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using BoatNS;
public class SkillBuffItem : MonoBehaviour
{
    public Image iconImg;
    public Image fillImg;
    public Text timeTxt;
    public Text infoTxt;
    float time;
    CountDownTicker ticker;

    public void Init(string info, Sprite sp)
    {
        infoTxt.text = info;
        iconImg.sprite = sp;
        ticker = new CountDownTicker();
        ticker.onTick = OnTick;
    }

    /// <summary>
    /// Always stops and hides first. Each Set(true) adds handlers, so it pairs with a Set(false) on
    /// the same state.
    /// </summary>
    public void Set(ITimingItemState state, bool isOn)
    {
        StopCD();
        if (isOn)
        {
            state.onValueChange += OnStateChange;
            state.onTimeChange += OnTimeChange;
        }
        else
        {
            state.onValueChange -= OnStateChange;
            state.onTimeChange -= OnTimeChange;
        }
    }
    void OnTimeChange(float time)
    {
        this.time = time;
        StartCD((int)time);
    }
    void OnStateChange(bool isOn)
    {
        if (!isOn) StopCD();
    }
    void OnTick()
    {
        timeTxt.text = ticker.s + "s";
        // The fill shows the share of time spent: a time of 10 with 7 s left gives 0.3.
        fillImg.fillAmount = (time - ticker.s) / time;
    }
    void StartCD(int time)
    {
        ticker.Run(time);
        gameObject.SetActive(true);
        infoTxt.gameObject.SetActive(true);
    }
    void StopCD()
    {
        ticker.Dispose();
        gameObject.SetActive(false);
        infoTxt.gameObject.SetActive(false);
    }
}
