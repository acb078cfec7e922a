/*
 * Shows end-of-stage progress between two map points. OnShow copies the map panel's icons for the
 * previous and next point into two roots, or hides the bar when either point is missing. RunAnime
 * then fills the bar, punches the target icon and refreshes it with the current unlock value.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class EndPgsBar : MonoBehaviour
{
	Game game => Game.Instance;
	public Image valueImg;

	public Transform fromRoot;
	public Transform toRoot;

	private void ClearChild(Transform root)
	{
		for(int i = 0; i < root.childCount; i++)
		{
			Destroy(root.GetChild(i).gameObject);
		}
	}

	public void OnShow(int playCount, bool isValidPlay) => OnShow_ft(playCount, isValidPlay);
	public void RunAnime(float time) => RunAnime_ft(time);

	private void OnShow_ft(int playCount, bool isValidPlay)
	{
		valueImg.fillAmount = 0;

		ClearChild(fromRoot);
		ClearChild(toRoot);

		gameObject.SetActive(SetIcon(playCount, isValidPlay));
	}

	private bool SetIcon(int playCount, bool isValidPlay)
	{
		// An invalid play shifts both indices up by one; e.g. playCount 3 compares points 2 and 3
		// when valid, and 3 and 4 otherwise.
		int offset = (isValidPlay ? 0 : 1);
		var mapPanelVO = JsRef.Get(game.ui.GetPanel(UIName.MapPanel) as MapPanel, "vo") as MapPanelVO.VO;
		var fromPoint = mapPanelVO.GetPoint(playCount - 1 + offset);
		if(fromPoint == null) return false;

		var toPoint = mapPanelVO.GetPoint(playCount + offset);
		if(toPoint == null) return false;

		var fromIcon = Instantiate(fromPoint.item.gameObject);
		var toIcon = Instantiate(toPoint.item.gameObject);
		var mapPb = toIcon.GetComponent<MapPointItem>();
		mapPb.vo = toPoint;

		fromIcon.SetParent001(fromRoot);
		toIcon.SetParent001(toRoot);
		
		return true;
	}

	private void RunAnime_ft(float time)
	{
		// Skips the tweens when OnShow has hidden the bar.
		if(!gameObject.activeInHierarchy)
			return;

		valueImg.DOFillAmount(1f, time * .5f).onComplete = () =>
		{
			toRoot.DOPunchScale(Vector3.one, time * .5f, 10, 1).onComplete = () =>
			{
				toRoot.GetChild(0)?.GetComponent<MapPointItem>()?.OnShow(game.data.unlock.curValue);
			};
		};
	}
}
