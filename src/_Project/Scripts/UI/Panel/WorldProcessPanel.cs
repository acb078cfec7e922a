/*
 * Runs a three-round world match flow. OnShow turns the incoming VO into a state (intro, won
 * round, lost round or finished), toggles the matching buttons and sprite, and pops the image in.
 * Play, next and retry all pass through a reward video before RealPlay starts a world stage at
 * curLv, and the finished state pays the chapter reward and returns to main.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class WorldProcessPanel : UIPanelBase
{
	Game game => Game.Instance;
	protected override bool isHideByMask { get { return false; } }

	public Image bg;
	public Image mainImg;
	public UIButton backBtn;
	public UIButton giveupBtn;
	public UIButton playBtn;
	public UIButton nextBtn;
	public UIButton retryBtn;
	public UIButton rewardBtn;
	public Sprite[] LvReadySps;
	public Sprite[] LvFailSps;
	public Sprite WinSp;

	public class VO
	{
		public StageContext ctx;
		public bool isInit;
		public bool isLost;
	}

	private enum State { Init, Win, Lost, Finish }

	const int WIN_LV = 3;

	StageContext ctx;
	State state;

	public int curLv = 0;

	protected override void OnInit()
	{
		backBtn.AddClick(HideSelf);
		playBtn.AddClick(OnPlay);
		nextBtn.AddClick(OnPlay);
		retryBtn.AddClick(OnPlay);
		giveupBtn.AddClick(OnGiveUp);
		rewardBtn.AddClick(OnReward);
	}

	protected override void OnShow(UISwitchEvent e)
	{
		var vo = e.data as VO;

		if(vo == null)
			vo = new VO
			{
				isInit = true,
			};

		// ctx persists across shows: a VO without ctx keeps the previous one, and RealPlay copies
		// its scene, skins and chapter. A null VO is treated as the intro.
		if(vo.ctx != null)
		{
			ctx = vo.ctx;
		}

		state = UpdateState(vo);
		UpdateBtns(state);

		switch(state)
		{
			case State.Init: Init(); break;
			case State.Win: SetMainSp(curLv, false); break;
			case State.Lost: SetMainSp(curLv, true); break;
			case State.Finish: SetMainSp_Win(); break;
			default:SetMainSp(curLv, vo.isLost); break;
		}

		mainImg.transform.localScale = new Vector3(0, 1f, 1);
		mainImg.transform.DOScale(Vector3.one, .25f);
	}

	/// <summary>
	/// Only a result that is neither init nor lost advances curLv; e.g. a win at curLv 1 makes it 2
	/// (Win), and the next win makes it 3, reaching WIN_LV (Finish).
	/// </summary>
	State UpdateState(VO vo)
	{
		if(vo.isInit)
		{
			return State.Init;
		}

		if(vo.isLost)
		{
			return State.Lost;
		}

		if(++curLv >= WIN_LV)
		{
			return State.Finish;
		}

		return State.Win;
	}

	private void UpdateBtns(State state)
	{
		bg.enabled = state == State.Init;
		mask.enabled = state != State.Init;

		backBtn.gameObject.SetActive(state == State.Init);
		playBtn.gameObject.SetActive(state == State.Init);
		giveupBtn.gameObject.SetActive(state == State.Win || state == State.Lost);
		nextBtn.gameObject.SetActive(state == State.Win);
		retryBtn.gameObject.SetActive(state == State.Lost);
		rewardBtn.gameObject.SetActive(state == State.Finish);
	}

	private void Init()
	{
		curLv = 0;
		SetMainSp(curLv, false);
	}

	void SetMainSp_Win()
	{
		mainImg.sprite = WinSp;
	}

	/// <summary>
	/// lv indexes the sprite arrays directly, so each array needs a sprite for every round from 0.
	/// </summary>
	void SetMainSp(int lv, bool isLost)
	{
		var sps = isLost ? LvFailSps : LvReadySps;

		mainImg.sprite = sps[lv];
	}

	void OnGiveUp()
	{
		game.ui.ShowPanel(UIName.WorldChoosePanel, new ChoosePanel.VO
		{
			onYes = OnPlay,
			onNo = GotoMain,
		});
	}

	void OnPlay()
	{
		game.ad.ShowRewardVideo(AdSlot.WorldMatch, RealPlay);
	}

	void RealPlay()
	{
		ctx = new StageContext
		{
			scene = ctx.scene,
			boatSkin = ctx.boatSkin,
			humanSkin = ctx.humanSkin,
			chapterIndex = ctx.chapterIndex,
			type = StageContext.Type.World,
			worldMatchLv = curLv,
			isTrial = ctx.isTrial,
		};
		game.GotoWorld(ctx);
	}

	void OnReward()
	{
		// Marks the chapter finished before the coin animation, which goes to main when it ends.
		game.data.finishWorldMatchChapter[ctx.chapterIndex.ToString()] = true;

		game.ui.ShowPanel(UIName.CoinPanel, null);
		
		var gold = game.data.currency.GetWorldMatchWinGold();
		CoinPanel.ShowCoinAnime(50, gold / 50, game.GotoMain);
	}

	void GotoMain()
	{
		game.GotoMain();
	}
}
