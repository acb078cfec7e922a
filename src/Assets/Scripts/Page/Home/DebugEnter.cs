/*
 * Attaches a TapListener to the given RectTransform and counts its taps. A tap within 0.5 of the
 * previous one raises the count, and a slower tap restarts it at 1. The fifth consecutive tap
 * resets the count to 0 and fires onEnter, so five more quick taps are needed to fire it again.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 隐藏的调试入口：快速连点 rt 若干次后调用 onEnter
/// </summary>
public class DebugEnter
{
    private const int TAP_COUNT = 5;
    private const float TAP_INTERVAL = 0.5f;

    public Action onEnter;

    private int count;
    private float lastTapTime;

    public DebugEnter(RectTransform rt)
    {
        rt.gameObject.AddComponent<TapListener>().onTap = On_rt_Tap;
    }

    private void On_rt_Tap()
    {
        count = Time.time - lastTapTime <= TAP_INTERVAL ? count + 1 : 1;
        lastTapTime = Time.time;
        if (count < TAP_COUNT) return;
        count = 0;
        onEnter?.Invoke();
    }

    private class TapListener : MonoBehaviour, IPointerClickHandler
    {
        public Action onTap;

        public void OnPointerClick(PointerEventData eventData)
        {
            onTap();
        }
    }
}
