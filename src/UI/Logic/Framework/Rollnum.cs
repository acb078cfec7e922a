/*
 * Animates an integer in a Text from one value to another on a repeating timer. Roll works out a
 * fixed step per tick. The add or subtract handler then advances until it reaches or passes the
 * target, writes the exact target, stops and calls onEnd. Calling Roll while a roll is running
 * continues from the value reached so far.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class Rollnum
{
    private Text txt;
    private System.Action onEnd;

    private int value;
    private int target;
    private int increments;

    private int timer = -1;


    public Rollnum(Text txt, Action onEnd = null)
    {
        this.txt = txt;
        this.onEnd = onEnd;
    }


    public void Roll(int from, int to, float duration = 1, float interval = .024f)
    {
        // An inactive Text jumps straight to the final value without calling onEnd.
        if(!txt.gameObject.activeInHierarchy)
        {
            Stop();
            txt.text = "" + to;
            return;
        }

        // Restarting mid-roll replaces the given start with the current value.
        if (timer != -1)
        {
            from = value;
            Timer.ClearInterval(timer);
        }

        this.value = from;
        this.target = to;

        txt.text = "" + from;

        // Step per tick: rolling 0 to 1000 with duration 1 and interval 0.024 gives (int)(1000 *
        // 0.024 / 1) = 24, so about 42 ticks.
        increments = (int)((to - from) * interval / duration);

        if(increments == 0)
        {
            // Small ranges round to 0, so a step of ±1 keeps the roll moving. When from equals to,
            // the step is -1 and the first subtract tick ends the roll.
            increments = value < target ? 1 : -1;
        }

        timer = Timer.SetInterval(value < target ? (Action)OnRoll_Add : OnRoll_Sub, interval);
    }


    private void OnRoll_Add()
    {
        value += increments;

        // Overshoot is allowed; OnRollEnd writes the exact target.
        if (value >= target)
        {
            OnRollEnd();
        }
        else
        {
            txt.text = "" + value;
        }
    }


    private void OnRoll_Sub()
    {
        value += increments;

        if (value <= target)
        {
            OnRollEnd();
        }
        else
        {
            txt.text = "" + value;
        }
    }


    private void OnRollEnd()
    {
        txt.text = "" + target;
        Stop();
        onEnd?.Invoke();
    }


    public void Stop()
    {
        Timer.ClearInterval(timer);
        timer = -1;
    }
}
