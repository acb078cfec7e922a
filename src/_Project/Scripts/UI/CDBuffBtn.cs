/*
 * Drives a cooldown buff button from an LSTimer. Init must run before any other call. SetBuff
 * starts the timer, and UpdateBtnState shows a mask whose fill and text the CountDownTicker
 * refreshes each tick until timeout hides it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CDBuffBtn : MonoBehaviour
{
	public Transform mask;
	public UIButton btn;
	public Image img;
    public Text txt;

	protected LSTimer ls;
	protected CountDownTicker cd;
	protected Action onTap;

	public void Init(LSTimer lsTimer, Action onTap)
	{
		this.onTap = onTap;
		ls = lsTimer;
		cd = new CountDownTicker
		{
			onTick = OnCdTick,
			onTimeOut = OnCdEnd,
		};
		btn.AddClick(OnBtnTap);
	}

	public virtual void Dispose()
	{
		cd.Dispose();
	}

	public void UpdateBtnState()
	{
		var isTiming = ls.isValid;
		mask.gameObject.SetActive(isTiming);
		if(isTiming)
		{
			cd.Run(ls.remaindTime);
		}
	}

	public bool isValid { get { return ls.isValid; } }

	protected void OnCdTick()
	{
		img.fillAmount = ls.progress;
		txt.text = cd.GetTimeTxt(":");
    }

	protected virtual void OnCdEnd()
	{
		mask.gameObject.SetActive(false);
	}

	/// <summary>
	/// A tap during cooldown only resyncs the display; onTap fires only once the timer is no longer
	/// valid.
	/// </summary>
	protected void OnBtnTap()
	{
		if(ls.isValid)
		{
			UpdateBtnState();
		}
		else
		{
			onTap?.Invoke();
		}

	}

	public void SetBuff()
	{
		ls.Set();
		UpdateBtnState();
	}

}
