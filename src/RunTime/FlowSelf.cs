/*
 * Builds an endless local-position bob around a base value. RunMove chains four sine-eased steps,
 * to base+value, back to base, to base−value and back to base, each lasting time. It keeps the
 * sequence in a SingleTweener, which OnDisable disposes.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

public class FlowSelf : MonoBehaviour
{
    public Axis axis = Axis.Y;
    public float value = 10;
    public float time = 1;

    private SingleTweener t = new SingleTweener();
    private Vector3 lPos;

    private void Awake()
    {
        lPos = transform.localPosition;
    }

    private void RunMove(float baseValue, System.Func<float, float, bool, TweenerCore<Vector3, Vector3, VectorOptions>> doLocalMove)
    {
        // SetLoops(-1) repeats the sequence forever, so one full cycle lasts 4 × time, e.g. 4
        // seconds with time = 1.
        var seq = DOTween.Sequence().SetLoops(-1);
        seq.Append(doLocalMove(baseValue + value, time, false).SetEase(Ease.OutSine));
        seq.Append(doLocalMove(baseValue, time, false).SetEase(Ease.InSine));
        seq.Append(doLocalMove(baseValue - value, time, false).SetEase(Ease.OutSine));
        seq.Append(doLocalMove(baseValue, time, false).SetEase(Ease.InSine));
        t.tween = seq;
    }

    private void OnDisable()
    {
        t.Dispose();
    }
}
