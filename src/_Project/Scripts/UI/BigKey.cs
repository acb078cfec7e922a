/*
 * Plays a one-shot key reward animation: ShowKey blocks UI input, shows this object and runs a
 * DOTween timeline that flies the key to a world position, adds one to the stored key count, then
 * hides itself, unblocks input and calls onEnd.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 大钥匙
/// </summary>
public class BigKey : MonoBehaviour
{
	Game game => Game.Instance;
	public Image bigKeyImg;
	public Image keyLightImg;

	Action _onEnd;

	public bool IsShowKey(StageEndContext ctx)
	{
		return ctx.rankedBoats[0].data.isPlayer;
	}
	
	public void ShowKey(Vector3 pos, Action onEnd)
	{
		_onEnd = onEnd;
		game.ui.SetInputBlock(true);
		gameObject.SetActive(true);
		_ShowKeyAnime(pos);
	}

	private void _ShowKeyAnime(Vector3 pos)
	{
		var bkTrans = bigKeyImg.transform;
		var klTrans = keyLightImg.transform;
		var meTrans = transform;

		bigKeyImg.color = Color.white;

		bkTrans.localPosition = Vector3.zero;
		bkTrans.localScale = Vector3.one;
		klTrans.localScale = Vector3.one;
		meTrans.localScale = Vector3.zero;

		// Timeline in seconds: the root pops to 1.5x by 0.5 and settles by 0.7, then waits until
		// 1.0. From 1.0 to 1.5 the key flies and shrinks while the light vanishes. The key count
		// rises at 1.5, and the key regrows and fades until the end at 1.8.
		var seq = DOTween.Sequence();
		var dur = 0f;
		var acc = 0f;
		//1
		dur = .5f;
		seq.Append(meTrans.DOScale(Vector3.one * 1.5f, dur));
		acc += dur;
		//2
		dur = .2f;
		seq.Insert(acc, meTrans.DOScale(Vector3.one, dur));
		acc += dur;
		//3
		dur = .3f;
		acc += dur;
		dur = .5f;
		//z1
		seq.Insert(acc, klTrans.DOScale(Vector3.zero, dur));
		//z2
		seq.Insert(acc, bkTrans.DOMove(pos, dur));
		//z3
		seq.Insert(acc, bkTrans.DOScale(Vector3.one * .25f, dur));
		acc += dur;
		//4
		dur = .3f;
		seq.Insert(acc, bkTrans.DOScale(Vector3.one, dur));
		seq.Insert(acc, bigKeyImg.DOFade(0, dur));
		seq.InsertCallback(acc, OnAddKey);
		acc += dur;
		seq.InsertCallback(acc, OnShowKeyEnd);
	}

	void OnAddKey()
	{
		game.data.keyCount.Value++;
	}

	void OnShowKeyEnd()
	{
		gameObject.SetActive(false);
		game.ui.SetInputBlock(false);
		_onEnd?.Invoke();
	}
}
