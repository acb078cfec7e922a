/*
 * Animates a tutorial finger with at most one looping tween at a time: Tap rocks the center around
 * a pressed point, Slash repeatedly drags the head between two positions, and Stop kills the
 * tween.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 
/// Tap(pos, z)	=> slash(pos, pos2)	=> Stop()
/// </summary>
public class Finger : MonoBehaviour
{
	public Transform head;	//手指
	public Transform center; //对准的地方

	Tween tw;

	[ContextMenu("Tap")]
	void Tap()
	{
		Tap(head.position, 0);
	}

	public void Tap(Vector3 wPos, float zRot, float time = .5f)
	{
		if(tw != null) tw.Kill();
		head.position = wPos;
		head.eulerAngles = Vector3.forward * zRot;
		center.localRotation = Quaternion.identity;
		// LocalAxisAdd with Yoyo loops swings the center out by 30 degrees from its reset rotation
		// and back, with no end.
		tw = center.DOLocalRotate(Vector3.forward * -30, time, RotateMode.LocalAxisAdd)
			.SetEase(Ease.OutSine)
			.SetLoops(-1, LoopType.Yoyo)
			;
	}
	//手指按下拖拽往上一段距离
	public void Slash(Vector3 fPos, Vector3 tPos, float time = 2f)
	{
		Stop();
		head.position = fPos;
		tw = head.DOMove(tPos, time)
			.SetLoops(-1, LoopType.Restart)
			;
	}

	[ContextMenu("Stop")]
	public void Stop()
	{
		if(tw == null) return;
		center.localRotation = Quaternion.identity;
		tw.Kill();
		tw = null;
	}
}
