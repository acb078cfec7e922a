/*
 * Keeps three static skin catalogs (boat, human, humanBig), each pairing a skin config array with
 * persisted "using" and "unlocked" state and the prefabs loaded for it. OnData must run before
 * OnRes or any lookup, since both InitSkinPfb and GetSkinJo index skinConfig. humanBig reuses
 * human's config and selected-skin store but never gets an unlock dictionary of its own. The
 * static Unlock helpers change unlock flags in local storage, and the boat variants spend currency
 * or a reward video first.
 */
using System.Collections.Generic;
using System;
using CurrencyNs;
using UnityEngine;

public class Model
{
	/// <summary>
	/// Only human turns off gray prefabs and names an extra default skin "0"; boat and humanBig
	/// keep the field defaults (gray on, no default name).
	/// </summary>
	public static Model
		boat=new Model{
			name="Boat"
		},
		human=new Model{
			name="Human",
			hasGraySkin=false,
			defaultSkinName="0",
		},
		humanBig=new Model{
			name="HumanBig"
		};

	public string name;
	public bool hasGraySkin=true;
	/// <summary>
	/// Read only by InitSkinPfb; InitLocalStorageData uses its own local of the same name taken
	/// from the first config entry.
	/// </summary>
	public string defaultSkinName="";
	public LocalStorageBBString usingName;
	public LocalStorageDictBool unlockSkins;
	public SkinJO[] skinConfig;
	public JsDict<GameObject> skinPfbs;
	public JsDict<GameObject> skinColorPfbs;
	public JsDict<GameObject> skinGrayPfbs;

	public static void OnData(Data data,BlackBoard bb,ConfigData cfg)
	{
		boat.skinConfig = cfg.boatSkin;
		human.skinConfig = cfg.humanSkin;
		humanBig.skinConfig = cfg.humanSkin;
		boat.InitLocalStorageData(bb);
		data.usingBoatName=boat.usingName;
		data.unlockBoatSkins=boat.unlockSkins;
		human.InitLocalStorageData(bb);
		data.usingHumanName=human.usingName;
		data.unlockHumanSkins=human.unlockSkins;
		// humanBig shares the very same store object as human, so choosing a human skin also
		// chooses it for humanBig; humanBig.unlockSkins stays unset.
		humanBig.usingName=human.usingName;
	}
	void InitLocalStorageData(BlackBoard bb)
	{
		// skinConfig must hold at least one entry; entry 0 is the default, stored under a key such
		// as "BoatUsingName".
		var defaultSkinName= skinConfig[0].name;
		usingName = new LocalStorageBBString(bb, $"{name}UsingName", defaultSkinName);
		unlockSkins = new LocalStorageDictBool($"{name}UnlockSkins");
		// With skinUnlockTo = 3 and five skins, indices 1 and 2 are forced unlocked and 3 and 4
		// forced locked; index 0 is set below.
		if (Config.Debug.stotage.skinUnlockTo > 0)
		{
			var unlockTo = Mathf.Min(skinConfig.Length, Config.Debug.stotage.skinUnlockTo);
			for (int i = 1; i < unlockTo; i++)
			{
				unlockSkins[skinConfig[i].name] = true;
			}

			for (int i = unlockTo; i < skinConfig.Length; i++)
			{
				unlockSkins[skinConfig[i].name] = false;
			}
		}
		// Runs after the debug loops so the default skin is unlocked whatever they did.
		unlockSkins[defaultSkinName] = true;
	}
	
	public static void OnRes(ResMgr res)
	{
		res.boatSkinPfb = boat.InitSkinPfb();
		res.humanSkinPfb = human.InitSkinPfb();
		res.humanBigSkinPfb = humanBig.InitSkinPfb();
	}
	JsDict<GameObject> InitSkinPfb()
	{
		// skinPfbs and skinColorPfbs are one dictionary instance.
		skinPfbs = skinColorPfbs = new JsDict<GameObject> ();
		if (hasGraySkin)
		{
			skinGrayPfbs = new JsDict<GameObject> ();
		}
		// Human's "0" is loaded even if absent from the config; if it is also listed, the loop
		// reloads it into the same key.
		if(defaultSkinName!="")LoadSkin(defaultSkinName);
		for (int i = 0, len = skinConfig.Length; i < len; i++)
		{
			LoadSkin(skinConfig[i].name);
		}
		return skinPfbs;
	}
	void LoadSkin(string s)
	{
		// For the boat catalog and skin "A" this loads Prefab/Skin/Boat/Color/A; a missing asset
		// is stored as null.
		skinPfbs[s] = Resources.Load<GameObject>($"Prefab/Skin/{name}/Color/" + s);
		if (hasGraySkin)
		{
			skinGrayPfbs[s] = Resources.Load<GameObject>($"Prefab/Skin/{name}/Gray/" + s);
		}
	}
	public Sprite LoadUnlockSkin(string _skinName){
		return Resources.Load<Sprite>($"Image/Unlock/{name}/{_skinName}");
	}
	public string GetUnlockSkinUrl(string _skinName){
		return $"Image/Unlock/{name}/{_skinName}";
	}
	/// <summary>
	/// path is joined to each name with no separator, so it needs its own trailing slash; a
	/// repeated name keeps the last load.
	/// </summary>
	public Dictionary<string, T> LoadDict<T>(BaseJO[] datas,string path) where T:UnityEngine.Object{
		var dict = new Dictionary<string, T>();
		for (int i = 0; i < datas.Length; i++)
		{
			var str = datas[i].name;
			dict[str] = Resources.Load<T>(path + str);
		}
		return dict;
	}
	#region Get Unlock
	
	public SkinJO GetUsingSkinJo()
	{
		return GetSkinJo(usingName.Value);
	}

	/// <summary>
	/// An unknown name, such as a stale saved choice, falls back to the first config entry rather
	/// than null.
	/// </summary>
	public SkinJO GetSkinJo(string name)
	{
		for (int i = 0, len = skinConfig.Length; i < len; i++) {
			if (skinConfig[i].name == name) return skinConfig[i];
		}
		return skinConfig[0];
	}
	
	/// <summary>
	/// Re-evaluates every human skin: with lv 5 and unlock values 0, 5, 10 the first two become
	/// unlocked and the third locked, and the skin whose value is exactly 5 is returned; with no
	/// exact match it returns null. A lower lv relocks skins.
	/// </summary>
	public static SkinJO UnlockHumanSkin(int lv)
	{
		var dict = human.unlockSkins;
		SkinJO skin;
		SkinJO res=null;
		for (int i = 0, len = human.skinConfig.Length; i < len; i++)
		{
			skin = human.skinConfig[i];
			dict[skin.name] = lv >= skin.unlockValue;
			if (lv == skin.unlockValue)
			{
				res=skin;
			}
		}
		return res;
	}
	/// <summary>
	/// Only unlockType 1 skins can be bought here, and only with gold; each early return leaves
	/// gold and flags unchanged.
	/// </summary>
	public static bool UnlockBoatSkin(SkinJO cfg)
	{
		if (cfg.unlockType!=1) return false;
		if (boat.unlockSkins[cfg.name]) return false;
		
		if (Game.Instance.data.gold.Value < cfg.unlockValue) return false;
		Game.Instance.data.gold.Value -= cfg.unlockValue;
		boat.unlockSkins[cfg.name] = true;
		return true;
	}
	/// <summary>
	/// unlockType 3 skins are earned through a reward video; any other type is paid from the chosen
	/// currency, gold by default.
	/// </summary>
	public static void UnlockBoatSkin(SkinJO cfg,Action<bool> onRsl,CurrencyModel.Type type=CurrencyModel.Type.Gold)
	{
		if (boat.unlockSkins[cfg.name])
		{
			onRsl(false);
			return;
		}

		if (cfg.unlockType!=3)
		{
			var currency = Game.Instance.data.currency.GetLSBB(type);
			if (currency.Value < cfg.unlockValue)
			{
				onRsl(false);
				return;
			}
			currency.Value -= cfg.unlockValue;
			boat.unlockSkins[cfg.name] = true;
			onRsl(true);
		}
		else
		{
			Game.Instance.ad.ShowRewardVideo(AdSlot.SkinBoat,()=>{
				boat.unlockSkins[cfg.name] = true;
				onRsl(true);
			},"完整观看视频后才能领取新船","完整观看视频后才能领取新船");
		}
	}
	/// <summary>
	/// Returns the first enabled item whose unlockValue equals value exactly, or null when none
	/// does.
	/// </summary>
	public static StageItemJO UnlockItem(int value)
	{
		var datas = Game.Instance.cfg.item;
		return Array.Find(datas, i => i.unlockValue==value&&!i.disable);
	}
	public static ObstacleJO UnlockObstacle(int value)
	{
		var datas = Game.Instance.cfg.obstacle;
		return Array.Find(datas, i => i.unlockValue==value&&!i.disable);
	}
	/// <summary>
	/// Unlocks and returns only the first skin matching both type and value, or null.
	/// </summary>
	SkinJO GetAndUnlockSkin(int type, int value)
	{
		SkinJO skin;
		for (int i = 0; i < skinConfig.Length; i++) {
			skin = skinConfig[i];
			if (skin.unlockType == type && skin.unlockValue == value) {
				unlockSkins[skin.name] = true;
				return skin;
			}
		}
		return null;
	}

	
	#endregion
}
