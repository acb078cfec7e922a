/*
 * Provides a looping breathing scale tween driven by a custom ease curve. It also has a helper
 * that prints an AnimationCurve as C# source in the same form as BreathAC.
 */
using DG.Tweening;
using UnityEngine;

public class TweenLib {
    static AnimationCurve BreathAC = new AnimationCurve(new Keyframe[]{
        new Keyframe(0f, 0f, -2f, -2f, 0.3333333f, 0.3333333f) { tangentMode = 34, weightedMode = WeightedMode.Both },
        new Keyframe(0.25f, -0.5f, 0f, 0f, 0.3333333f, 0.3333333f) { tangentMode = 0, weightedMode = WeightedMode.None },
        new Keyframe(0.75f, 0.5f, 0f, 0f, 0.3333333f, 0.3333333f) { tangentMode = 0, weightedMode = WeightedMode.None },
        new Keyframe(1f, 0f, -2f, -2f, 0.3333333f, 0f) { tangentMode = 34, weightedMode = WeightedMode.None }
    });
    public static Tween Breath(Transform tsf, float value, float time) {
        tsf.localScale = Vector3.one;
        // The curve dips to -0.5, rises to 0.5 and returns to 0. With value 1.2 the scale goes 1,
        // 0.9, 1.1, 1 in each loop, restarting without end.
        return tsf.DOScale(Vector3.one * value, time).SetEase(BreathAC).SetLoops(-1, LoopType.Restart);
    }

    public static void LogAnimationCurve(AnimationCurve ac) {
        string t = "new AnimationCurve(";
        for(var i = 0; i < ac.keys.Length; i++) {
            Keyframe k = ac.keys[i];
            // The doubled braces print literal braces around the property initializers.
            t += string.Format(
                "\n    new Keyframe({0}f, {1}f, {2}f, {3}f, {4}f, {5}f) {{ tangentMode = {6}, weightedMode = WeightedMode.{7} }},",
                k.time, k.value, k.inTangent, k.outTangent, k.inWeight, k.outWeight, k.tangentMode, k.weightedMode);
        }

        t += "\n);";
        Debug.Log(t);
    }
}
