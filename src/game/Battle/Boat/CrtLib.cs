/*
 * Coroutine helpers that animate a transform frame by frame. Each helper waits one frame before
 * starting and lerps with elapsed Time.deltaTime. Each snaps to the exact end value after the loop
 * and waits one more frame before invoking onEnd. Jump chains two MoveLocalY runs inside a single
 * coroutine by pumping their enumerators.
 */
using System;
using System.Collections;
using UnityEngine;

class CrtLib {
    #region Rorate
    /// <summary>
    /// Rotates by toAngle relative to the current local Y angle. For example, a start of 30 and
    /// toAngle 90 ends at 120. The axis is the transform's up direction captured in world space at
    /// the start, and each frame replaces the whole localRotation.
    /// </summary>
    public static IEnumerator RorateY(Transform tsf, float toAngle, float time, Action onEnd = null) {
        var orgUp = tsf.up;
        float timer = 0;
        var orgY = tsf.localEulerAngles.y;
        toAngle += orgY;
        yield return null;
        while (timer < time) {
            timer += Time.deltaTime;
            var angle = Mathf.Lerp(orgY, toAngle, timer / time);
            tsf.localRotation = Quaternion.AngleAxis(angle, orgUp);
            yield return null;
        }
        tsf.localRotation = Quaternion.AngleAxis(toAngle, orgUp);
        yield return null;
        if (onEnd != null) {
            onEnd();
        }
    }
    #endregion
    #region Jump

    /// <summary>
    /// The total time is split evenly: time 1 gives 0.5 s up, a pause of wait seconds at the top,
    /// then 0.5 s down. onEnd goes only to the descent, so it fires after landing.
    /// </summary>
    public static IEnumerator Jump(Transform tsf, float height, float time, float wait, Action onEnd) {
        var orgHeight = tsf.localPosition.y;
        var topHeight = orgHeight + height;
        time *= 0.5f;
        var e = MoveLocalY(tsf, orgHeight, topHeight, time, null);
        // Re-yields each inner value so the nested steps run within the caller's one coroutine.
        while (e.MoveNext()) {
            yield return e.Current;
        }
        yield return new WaitForSeconds(wait);
        e = MoveLocalY(tsf, topHeight, orgHeight, time, onEnd);
        while (e.MoveNext()) {
            yield return e.Current;
        }
    }
    
    public static IEnumerator Jump(Transform tsf, float height, float time, Action onEnd) {
        var orgHeight = tsf.localPosition.y;
        var topHeight = orgHeight + height;
        time *= 0.5f;
        var e = MoveLocalY(tsf, orgHeight, topHeight, time, null);
        while (e.MoveNext()) {
            yield return e.Current;
        }
        e = MoveLocalY(tsf, topHeight, orgHeight, time, onEnd);
        while (e.MoveNext()) {
            yield return e.Current;
        }
    }

    /// <summary>
    /// Re-reads localPosition every frame and writes only y, so x and z changes made elsewhere
    /// during the move are kept. If time is 0 or less, the loop is skipped and y snaps to tHeight.
    /// </summary>
    public static IEnumerator MoveLocalY(Transform tsf, float fHeight, float tHeight, float time, Action onEnd) {
        var pos = tsf.localPosition;
        float timer = 0;
        yield return null;
        while (timer < time) {
            timer += Time.deltaTime;
            pos = tsf.localPosition;
            pos.y = Mathf.Lerp(fHeight, tHeight, timer / time);
            tsf.localPosition = pos;
            yield return null;
        }
        pos = tsf.localPosition;
        pos.y = tHeight;
        tsf.localPosition = pos;
        yield return null;
        if (onEnd != null) {
            onEnd();
        }
    }
    #endregion
}
