/*
 * Home screen. OnInit wires the buttons and name field, builds the boat and human skin selectors
 * from model configs, sets up the human buff button and a debug entry on the title image, and
 * relays out when no tycoon mode exists. OnShow refreshes state, starts looping shake tweens and
 * checks the trial panel after one second. OnHide disposes the tweens and the buff button. Play
 * passes the nearest unlocked selected skins to MapPanel in a StageContext.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HomePage : UIBase
{
    public MoneyBar moneyBar;
    public Image titleImg;
    public UIButton optionBtn;
    public InputField nameIf;
    public SkinSelector boatSS, humanSS;
    public GameObject boatItemPfb, humanItemPfb;
    public UIButton playBtn, jumpToTycoonBtn;
    public CDBuffBtn humanBuffBtn;
    public UIButton dailyCoinBtn;

    protected override void OnInit()
    {
        optionBtn.AddClick(On_optionBtn_Tap);
        playBtn.AddClick(On_playBtn_Tap);
        jumpToTycoonBtn.AddClick(On_jumpToTycconBtn_Tap);
        dailyCoinBtn.AddClick(OpenShop);
        nameIf.onEndEdit.AddListener(On_nameIf_Tap);

        moneyBar.Init();

        InitSkinSelectors();
        // The item templates are destroyed once both selectors have cloned their items from them.
        Destroy(boatItemPfb);
        Destroy(humanItemPfb);

        nameIf.text = SingletonMono<Game>.Instance.data.name.Value;

        humanBuffBtn.Init(SingletonMono<Game>.Instance.data.lsBuff.humanUp, On_startBuffBtn_Tap);
        de = new DebugEnter(titleImg.GetComponent<RectTransform>())
        { onEnter = On_debugEnter };
        // Without tycoon mode, the play button is repositioned and the jump button hidden.
        if (!SingletonMono<Game>.Instance.hasTycoon)
        {
            Util.RT.Set(playBtn, 0.5f, 0, 0.5f, 0, 0, 90, 271, 112, 0.5f, 0);
            jumpToTycoonBtn.gameObject.SetActive(false);
        }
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
    /// <summary>
    /// Configs with unlockType &lt; 0 are skipped. realIdx counts only the shown items, and mIdx
    /// keeps the original config index. Example: configs [A(-1), B, C] with usingName C gives
    /// selector index 1 and item index 2. If usingName matches nothing, the selector starts at 0.
    /// Every shown name must exist in both prefab dictionaries or the indexer throws.
    /// </summary>
    void Create(SkinSelector ss, GameObject pfb, SkinJO[] cfgs, Dictionary<string, GameObject> colorPfbs, Dictionary<string, GameObject> grayPfbs, string usingName)
    {
        int index = 0;
        int realIdx = -1;
        var items = new List<SkinSelectItem>();
        for (int mIdx = 0; mIdx < cfgs.Length; mIdx++)
        {
            var item = cfgs[mIdx];
            if (item.unlockType >= 0)
            {
                realIdx++;
                var name = item.name;
                if (usingName == name)
                {
                    index = realIdx;
                }
                var itemUI = ResMgr.Instantiate<SkinSelectItem>(pfb);
                Util.SetParent001(itemUI.transform, ss.target);
                itemUI.Init(mIdx, item, colorPfbs[name], grayPfbs[name]);
                items.Add(itemUI);
            }
        }
        ss.Init(items.ToArray(), index);
    }

    protected override void OnHide(UISwitchEvent e)
    {
        abST.Dispose();
        pbST.Dispose();
        jbST.Dispose();

        humanBuffBtn.Dispose();
    }
    protected override void OnShow(UISwitchEvent e)
    {
        humanBuffBtn.UpdateBtnState();
        humanSS.UpdateItems();

        playBtn.transform.localScale = Vector3.one;
        // Infinite loops, with shakes staggered at 1.7, 1.9 and 2.1 s so the three buttons do not
        // pulse together.
        abST.tween = DOTween.Sequence().Insert(1.7f, humanBuffBtn.transform.DOShakeScale(1.5f, 0.1f).SetEase(Ease.InQuart)).SetLoops(-1);
        pbST.tween = DOTween.Sequence().Insert(1.9f, playBtn.transform.DOShakeScale(1.5f, 0.1f).SetEase(Ease.InQuart)).SetLoops(-1);
        jbST.tween = DOTween.Sequence().Insert(2.1f, jumpToTycoonBtn.transform.DOShakeScale(1.5f, 0.1f).SetEase(Ease.InQuart)).SetLoops(-1);
        Timer.SetTimeOut(CheckTrialPanel, 1f);
    }
    private void On_startBuffBtn_Tap()
    {
        SingletonMono<Game>.Instance.ad.ShowRewardVideo(AdSlot.BuffAddHuman, humanBuffBtn.SetBuff, "完整观看视频后才能领取开局加人", "完整观看视频后才能领取开局加人");
    }
    private void On_optionBtn_Tap()
    {
        SingletonMono<Game>.Instance.ui.ShowPanel(UIName.OptionPanel);
    }
    private void On_playBtn_Tap()
    {
        SingletonMono<Game>.Instance.ui.ShowPanel(UIName.MapPanel, CollectForCtx());
    }
    private void On_jumpToTycconBtn_Tap()
    {
        SingletonMono<Game>.Instance.LeaveTo_Tycoon_FromHome();
    }
    void OpenShop()
    {
        SingletonMono<Game>.Instance.ui.ShowPanel(UIName.ShopPanel);
    }

    void CheckTrialPanel()
    {
        if (TrialPanel.CanShow())
        {
            SingletonMono<Game>.Instance.ui.ShowPanel(UIName.TrialPanel);
        }
    }
    public StageContext CollectForCtx()
    {
        var cfg = SingletonMono<Game>.Instance.cfg;
        return new StageContext()
        {
            boatSkin = cfg.boatSkin[GetNearIndex(boatSS)],
            humanSkin = cfg.humanSkin[GetNearIndex(humanSS)],
        };
    }

    /// <summary>
    /// Walks back from the current selection to the nearest unlocked item and returns that item's
    /// index. Returns 0 if none is unlocked.
    /// </summary>
    private int GetNearIndex(SkinSelector ss)
    {
        for (int i = ss.curIndex; i >= 0; i--)
        {
            if (!ss.items[i].isLock)
            {
                return ss.items[i].index;
            }
        }
        return 0;
    }

    /// <summary>
    /// An empty name is replaced with a default before saving.
    /// </summary>
    private void On_nameIf_Tap(string value)
    {
        if (value == "")
        {
            value = "玩家";
        }
        SingletonMono<Game>.Instance.data.name.Value = value;
    }

    SingleTweener abST = new SingleTweener();
    SingleTweener pbST = new SingleTweener();
    SingleTweener jbST = new SingleTweener();
    DebugEnter de;
    /// <summary>
    /// Rebuilds the shown state by running OnHide then OnShow with a null event.
    /// </summary>
    void On_debugEnter()
    {
        OnHide(null);
        OnShow(null);
    }
}
