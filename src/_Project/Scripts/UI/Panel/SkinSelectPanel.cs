/*
 * Builds two skin carousels, for boats and humans. Each has one item per skin config whose
 * unlockType is non-negative, made from template objects that are destroyed after use. When the
 * select button is tapped, each carousel's position is stepped back to the nearest unlocked item.
 * That item's skin name is written as the one in use, and the panel closes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SkinSelectPanel : UIPanelBase
{
    public SkinSelector boatSS, humanSS;
    public GameObject boatItemPfb, humanItemPfb;
    public UIButton selectBtn;
    protected override bool useMask => false;

    protected override void OnInit()
    {
        selectBtn.AddClick(On_selectBtn_Tap);
        InitSkinSelectors();

        // The templates are needed only for cloning during init.
        Destroy(boatItemPfb);
        Destroy(humanItemPfb);
    }

    void InitSkinSelectors()
    {
        Create(boatSS, boatItemPfb, Model.boat);
        Create(humanSS, humanItemPfb, Model.humanBig);
    }

    void Create(SkinSelector ss, GameObject pfb, Model model)
    {
        Create(ss, pfb, model.skinConfig, model.skinColorPfbs, model.skinGrayPfbs, model.usingName.Value);
    }


    void Create(SkinSelector ss, GameObject pfb, SkinJO[] cfgs, Dictionary<string, GameObject> colorPfbs, Dictionary<string, GameObject> grayPfbs, string usingName)
    {
        // index counts listed skins only, while i is the config index. For configs [A(-1), B(0),
        // C(1)], B gets position 0 and C position 1 but keeps config index 2. curIndex stays 0
        // when the skin in use is not listed.
        int curIndex = 0;
        int index = -1;
        string name;
        SkinJO jo;
        List<SkinSelectItem> items = new List<SkinSelectItem>();
        for (int i = 0; i < cfgs.Length; i++)
        {
            jo = cfgs[i];
            if (jo.unlockType >= 0)
            {
                index++;
                name = jo.name;

                if (usingName == name)
                {
                    curIndex = index;
                }

                SkinSelectItem item = ResMgr.Instantiate<SkinSelectItem>(pfb);
                Util.SetParent001(item.transform, ss.target);
                // Both dictionaries must hold every listed skin name, or the lookup throws.
                item.Init(i, jo, colorPfbs[name], grayPfbs[name]);
                items.Add(item);
            }
        }
        ss.Init(items.ToArray(), curIndex);
    }

    protected override void OnShow(UISwitchEvent e)
    {
        boatSS.UpdateItems();
        humanSS.UpdateItems();
    }

    void On_selectBtn_Tap()
    {
        ConfigData cfg = SingletonMono<Game>.Instance.cfg;

        // GetNearIndex returns a config index, which is used directly on cfg.boatSkin and
        // cfg.humanSkin, so those arrays must share the carousels' config order.
        Model.boat.usingName.Value = cfg.boatSkin[GetNearIndex(boatSS)].name;
        Model.human.usingName.Value = cfg.humanSkin[GetNearIndex(humanSS)].name;
        HideSelf();
    }

    int GetNearIndex(SkinSelector ss)
    {
        // This walks back from the current item to the first unlocked one. If item 3 is locked and
        // item 2 is not, item 2's config index is used. With none unlocked, it falls back to 0.
        for (int i =  ss.curIndex; i >= 0 ; i--)
        {
            if (!ss.items[i].isLock)
            {
                return ss.items[i].index;
            }
        }
        return 0;
    }

}
