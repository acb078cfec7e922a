/*
 * Shows an unlock reward. A VO built by one of its factories names the unlocked thing, and OnShow
 * fills two text lines from explicit VO text or per-type defaults. It presents a spinning 3D
 * prefab placed by a per-type or per-obstacle config, falling back to a 2D sprite. An optional ad
 * button plays a reward video, then animates coins before hiding, and the VO's onEnd runs as the
 * hide callback.
 */
using System;
using System.Collections.Generic;
using CurrencyNs;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shared setup for unlock panels: a mask that taps do not close, a sound on show, and, for
/// subclasses that turn it on, a close button hidden at show and scaled in after showCloseBtnTime
/// seconds.
/// </summary>
public class UnlockPanelBase : ScaleUpPanelBase
{
	protected Game game => Game.Instance;
	protected override bool isHideByMask { get { return false; } }
	protected override float maskAlpha { get { return .85f; } }

	protected virtual bool isShowCloseBtnAnime { get { return false; } }
	protected virtual float showCloseBtnTime { get { return 1f; } }

	protected override void OnPreShow(UISwitchEvent e)
	{
		base.OnPreShow(e);

		if(!isShowCloseBtnAnime)
			return;

		closeBtn.transform.localScale = Vector3.zero;
		Timer.SetTimeOut(ShowCloseBtn, showCloseBtnTime);
	}
	void ShowCloseBtn()
	{
		closeBtn.transform
				  .DOScale(Vector3.one, .5f)
				  .SetEase(Ease.OutBack)
				  ;
	}

	protected override bool isPlaySeOnShow { get { return true; } }
	protected override SE showingSe { get { return SE.OpenBounsPanel; } }
}

public class UnlockPanel : UnlockPanelBase
{
	/// <summary>
	/// The protected constructor leaves the C4_ factories as the way to build one; each fixes the
	/// target panel, the type and the resource paths from the name.
	/// </summary>
	public class VO
	{
		public UIName uiName;
		public string name;
		public UnlockPanel.VO.Type type;
		public string spUrl;
		public string meshUrl;
		public Action onEnd;

		public string info1;
		public string info2;

		protected VO()
		{
		}

		public static VO C4_Human(string name)
		=> new VO
		{
			name = name,
			spUrl = "Image/Unlock/Human/" + name,
			meshUrl = "Prefab/Skin/HumanBig/Color/" + name,
			uiName = UIName.UnlockItemPanel,
			type = Type.Human,
		};

		public static VO C4_Boat(string name)
		=> new VO
		{
			name = name,
			spUrl = "Image/Unlock/Boat/" + name,
			meshUrl = "Prefab/Skin/Boat/Color/" + name,
			uiName = UIName.UnlockItemPanel,
			type = Type.Boat,
		};

		public static VO C4_Item(string name)
        => new VO
        {
            name = name,
			spUrl = "Image/Unlock/Item/" + name,
			meshUrl = "Prefab/Unlock/Item/" + name,
			uiName = UIName.UnlockItemPanel,
            type = Type.Item,
        };

		public static VO C4_CDBuff(string name)
		=> new VO
		{
			name = name,
			spUrl = "Image/Unlock/Item/" + name,
			meshUrl = "Prefab/Unlock/Item/" + name,
			uiName = UIName.UnlockItemPanel,
			type = Type.CDBuff,
		};

		public static VO C4_Obstacle(string name)
		=> new VO
		{
			name = name,
			spUrl = "Image/Unlock/Obstacle/" + name,
			meshUrl = "Prefab/Stage/Obstacle/" + name,
			uiName = UIName.UnlockPanel,
			type = Type.Obstacle,
		};

		/// <summary>
		/// Stage unlocks load the same image and prefab whatever the name.
		/// </summary>
		public static VO C4_Stage(string name)
		=> new VO
		{
			name = name,
			spUrl = "Image/Unlock/Stage",
			meshUrl = "Prefab/Unlock/Stage",
			uiName = UIName.UnlockItemPanel,
			type = Type.Stage,
		};

		/// <summary>
		/// VIP unlocks carry their own texts and no meshUrl; with no VIP entry in meshConfig,
		/// LoadMesh fails and the sprite is shown.
		/// </summary>
		public static VO C4_Vip(int vipLv, int value)
		{
			return new VO
			{
				name = "",
				spUrl = "Image/Unlock/Vip",
				uiName = UIName.UnlockItemPanel,
				type = Type.VIP,
				info1 = "获得VIP" + vipLv + "特权！",
				info2 = "开局时永久增加" + value + "人",
			};
		}

		public static VO C4_JumpSkill(string name = "JumpSkill")
		=> new VO
		{
			name = name,
			spUrl = "Image/Unlock/JumpSkill",
			meshUrl = "Prefab/Unlock/JumpSkill",
			uiName = UIName.UnlockJumpSkillPanel,
			type = Type.JumpSkill,
		};

		public enum Type { None, Boat, Human, Item, Obstacle,JumpSkill, Stage,CDBuff, VIP, }
	}



	public UIButton adBtn;
	public Text adBounsTxt;
	public Text info1Txt;
	public Text info2Txt;
	public Image mainImg;
	public Transform meshRoot;

	GameObject mesh;

	/// <summary>
	/// Placement for a 3D preview: scale and height become meshRoot's local scale and y, rotX and
	/// rotY its tilt, and isRotSelf adds a spin component.
	/// </summary>
	class MeshConfig
	{
		public float scale;
		public float height;
		public float rotX;
		public float rotY;
		public bool isRotSelf;
	}


	/// <summary>
	/// Looked up by unlock type for every type except Obstacle; types without an entry, such as
	/// Stage and VIP, fall back to the sprite.
	/// </summary>
	static Dictionary<VO.Type, MeshConfig> meshConfig = new Dictionary<VO.Type, MeshConfig>
	{
		[VO.Type.Boat] = new MeshConfig{ scale = 40, height = -30, rotX = 20, rotY = 150, isRotSelf = true, },
		[VO.Type.Human] = new MeshConfig{ scale = 100, height = -100, rotX = 0, rotY = 150, isRotSelf = true, },
		[VO.Type.Item] = new MeshConfig{ scale = 100, height = 0, rotX =-10, rotY = 0, isRotSelf = true, },
		[VO.Type.CDBuff] = new MeshConfig{ scale = 100, height = 0, rotX =-10, rotY = 0, isRotSelf = true, },
		[VO.Type.JumpSkill] = new MeshConfig{ scale = 40, height = -100, rotX = -20, rotY = 0, isRotSelf = true, },
	};
	/// <summary>
	/// Obstacles are looked up by VO name instead, so the name must equal an ObstacleType name
	/// exactly.
	/// </summary>
	static Dictionary<string, MeshConfig> obstacleConfig = new Dictionary<string, MeshConfig>
	{
		{ObstacleType.Ball.ToString() , new MeshConfig{ scale = 40, height = 0, rotX = 0, rotY = 0, isRotSelf = true, } } ,
		{ObstacleType.Cactus.ToString() , new MeshConfig{ scale = 40, height = -90, rotX = -20, rotY = 0, isRotSelf = true, } } ,
		{ObstacleType.Fountain.ToString() , new MeshConfig{ scale = 40, height = -90,rotX = -25, rotY = 0, isRotSelf = true, } } ,
		{ObstacleType.HammerTop180.ToString() , new MeshConfig{ scale = 40, height = -90, rotX = -20, rotY = 0, isRotSelf = true, } } ,
		{ObstacleType.Trampoline.ToString() , new MeshConfig{ scale = 40, height = -40, rotX = -20, rotY = 0, isRotSelf = true, } } ,
		{ObstacleType.Windmill3R.ToString() , new MeshConfig{ scale = 40, height = -40, rotX = -20, rotY = 0, isRotSelf = true, } } ,
		{ObstacleType.Windmill4H.ToString() , new MeshConfig{ scale = 40, height = -70, rotX = -20, rotY = 0, isRotSelf = true, } } ,
	};

	protected override void OnPreInit()
	{
		base.OnPreInit();

		adBtn?.AddClick(On_adBtn_Tap);
	}

	/// <summary>
	/// Assumes e.data is a VO; its onEnd becomes the hide callback. The mesh is tried first, and
	/// the sprite is loaded only when no mesh is shown.
	/// </summary>
	protected override void OnShow(UISwitchEvent e)
	{
		var vo = e.data as VO;

		onHide = vo.onEnd;

		if(adBounsTxt)
		{
			adBounsTxt.text = "+" + GetAdBouns();
		}

		if(info1Txt)
		{
			info1Txt.text = GetInfo1(vo);
		}

		if(info2Txt)
		{
			info2Txt.text = GetInfo2(vo);
		}

		if(!LoadMesh(vo.meshUrl, vo.type, vo.name))
		{
			LoadSp(vo.spUrl);
		}

	}

	/// <summary>
	/// Explicit info1 in the VO takes priority over the per-type default text.
	/// </summary>
	protected string GetInfo1(VO vo)
	{
		if(!string.IsNullOrEmpty(vo.info1)) return vo.info1;

		switch(vo.type)
		{
			case VO.Type.Boat:	return "获得新皮肤";
			case VO.Type.Human: return "获得新角色";
			case VO.Type.Item:	return "获得新道具";
			case VO.Type.Obstacle:	return "解锁新机关";
			case VO.Type.Stage:	return "解锁新地图";
			case VO.Type.CDBuff:	return "获得" + Config.Game.lsBuffCd + "分钟开局道具!";

			default:
			return "";
		}
	}

	protected string GetInfo2(VO vo)
	{
		if(!string.IsNullOrEmpty(vo.info2)) return vo.info2;

		StageItemType stageItemType;

		switch(vo.type)
		{
			case VO.Type.Boat: return "";
			case VO.Type.Human: return "";
			// Item names are parsed as StageItemType; an unknown name gives empty text.
			case VO.Type.Item:
			if(!System.Enum.TryParse<StageItemType>(vo.name, out stageItemType))
				return "";
			switch(stageItemType)
			{
				case StageItemType.Speed: return "加速：速度x2倍";
				case StageItemType.SuperHit: return "攻击神器，撞飞敌人";
				case StageItemType.SuperWave: return "增加重量，撞飞敌人";
				case StageItemType.Shield: return "无敌保护，不怕攻击";

				default:
				return "";
			}

			case VO.Type.JumpSkill: return "";
			case VO.Type.Obstacle: return "";
			case VO.Type.Stage: return "";
			case VO.Type.CDBuff: return "在接下来" + Config.Game.lsBuffCd + "分钟内每次开局时都会获得道具效果";

			default:
			return "";
		}
	}

	/// <summary>
	/// Returns false without touching visibility when meshRoot is absent; with no config or no
	/// prefab at meshUrl it hides meshRoot, shows mainImg and returns false. Otherwise it replaces
	/// any previous mesh, places meshRoot from the config and shows only the mesh.
	/// </summary>
	private bool LoadMesh(string meshUrl, VO.Type type, string name)
	{
		if(!meshRoot) return false;

		MeshConfig conf = null;
		if(type != VO.Type.Obstacle)
			meshConfig.TryGetValue(type, out conf);
		else
			obstacleConfig.TryGetValue(name, out conf);

		if(conf == null)
		{
			meshRoot.gameObject.SetActive(false);
			mainImg.gameObject.SetActive(true);
			return false;
		}

		var meshRef = Resources.Load<GameObject>(meshUrl);

		if(!meshRef)
		{
			meshRoot.gameObject.SetActive(false);
			mainImg.gameObject.SetActive(true);
			return false;
		}
		DestroyMesh();

		mesh = Instantiate(meshRef);
		mesh.SetParent001(meshRoot);
		mgr.SetLayerAllChild(mesh);

		meshRoot.localPosition = new Vector3(0f, conf.height, -300);		//注意z调整需要调整Mask
		// E.g. a Boat sits at y -30, scaled 40x and tilted to (20, 150, 0).
		meshRoot.localScale = Vector3.one * conf.scale;
		meshRoot.localEulerAngles = new Vector3(conf.rotX, conf.rotY, 0);

		if(conf.isRotSelf)
		{
			mesh.AddComponent<RotSelfY>().roundPreSecond = 0.2f;
		}

		if(type == VO.Type.Human)
		{
			// Human previews start a random dance when the prefab has an Animator.
			mesh.GetComponent<Animator>()?.Play(Human.RandomDanceName);
		}

		meshRoot.gameObject.SetActive(true);
		mainImg.gameObject.SetActive(false);
		return true;
	}

	private void LoadSp(string spUrl)
	{
		if(!mainImg) return;

		mainImg.sprite = Resources.Load<Sprite>(spUrl);
		mainImg.SetNativeSize();
	}

	protected override void On_closeBtn_Tap()
	{
		HideSelf();
	}

	protected virtual void On_adBtn_Tap()
	{
		game.ad.ShowRewardVideo(AdSlot.UnlockCommon, OnAdSuccess);
	}

	/// <summary>
	/// The same value is displayed as "+amount" on the ad button and paid in OnAdSuccess, so the
	/// label matches the payout.
	/// </summary>
	protected virtual Currency GetAdBouns()
	{
		var cu = game.data.currency;

		return cu.GetStageTotleRankGold(1) + cu.GetStageKillRankGold(1);
	}

	protected virtual void OnAdSuccess()
	{
		// The reward is split into 50 coin pieces; e.g. 1000 gold gives 50 pieces of 20, and the
		// panel hides when the animation ends.
		CoinPanel.ShowCoinAnime(50, GetAdBouns() / 50, HideSelf);
	}

	/// <summary>
	/// Destroys the preview on every hide; LoadMesh also removes any leftover mesh before
	/// instantiating a new one.
	/// </summary>
	protected override void OnHide(UISwitchEvent e)
	{
		DestroyMesh();
	}

	void DestroyMesh()
	{
		if(!mesh) return;
		UnityEngine.Object.Destroy(mesh);
		mesh = null;
	}


}
