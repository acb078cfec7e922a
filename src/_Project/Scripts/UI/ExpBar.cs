/*
 * Displays experience as an image fill plus current and next level icons; the ExpUpAnime overloads
 * tween the fill, one also setting the added-exp text, while UpdateValue snaps to a LvCtrler.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ExpBar : MonoBehaviour
{
	Game game => Game.Instance;
	public Image expValueImg;
	public Image lvFromImg;
	public Image lvToImg;
	public Text addedExpTxt;

	int showingLv;

	void Awake()
	{
		if(addedExpTxt) addedExpTxt.text = "";
	}

	/// <summary>
	/// 用于endpanel
	/// </summary>
	public void ExpUpAnime(float fillTo, float time, string addedExp)
	{
		if(addedExpTxt)
			addedExpTxt.text = addedExp;

		ExpUpAnime(fillTo, time);
	}

	/// <summary>
	/// 用于mappanel
	/// </summary>
	public void ExpUpAnime(float fillTo, float time)
	{
		expValueImg.DOFillAmount(fillTo, time);
	}

	public void UpdateValue(LvCtrler lv)
	{
		expValueImg.fillAmount = lv.percent;

		// Sprites are swapped only when the level changes; at max level the next icon uses key -1
		// of lvIconDict.
		if(showingLv == lv.lv) return;
		showingLv = lv.lv;

		var sps = game.res.lvIconDict;
		lvFromImg.sprite = sps[lv.lv];
		lvToImg.sprite = sps[lv.isMaxLv ? -1 : lv.lv + 1];
	}
}
