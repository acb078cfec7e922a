/*
 * Runs a step-by-step tutorial over the merge page. It dims the screen and lifts chosen page
 * elements above the dim layer by adding sorting Canvases to them, then moves a finger hint and a
 * caption. It moves on when the controller or model reports the expected action. Each step writes
 * its name to guideStep, subscribes one handler, and that handler unsubscribes itself before
 * starting the next step. The view's private "items" and "ris" fields are read and replaced
 * through JsRef. Hiding the panel restores "ris", removes every added Canvas and shows the page
 * buttons again. The last regions hold alternative masking helpers, several exposed as
 * context-menu commands.
 */
using UnityEngine.UI;
using UnityEngine;
using System;

using System.Collections.Generic;
using MegreMode;
using MegreMode.Crtlers;
using MegreMode.Views.Megre;

public class MegreGuidePanel : UIPanelBase
{
    public UIButton hideBtn;
    public Finger finger;
    public Image cmMask;
    public Text infoTxt;
    public Transform infoPosU;
    public Transform infoPosD;


    Mgr mmgr;
    MegrePage ui;
    MegreMode.Views.Megre.Item[] items;
    MegreMode.Views.Megre.Main.RectInfo[] ris;


    public GuideHighlightMask ghMask;
    public GameObject mtMask;
    public RtFollower slot;
    public Transform overRoot;



    /// <summary>
    /// fingerCvss holds the finger's components and is cleared only in OnHide. tempCvss holds the
    /// current step's components and is cleared by SwitchStep and TempClean.
    /// </summary>
    List<Component> fingerCvss = new List<Component>();
    List<Component> tempCvss = new List<Component>();

    #region 通用操作

    public override bool destoryOnHide => true;

    protected override bool useMask => false;

    /// <summary>
    /// All mask variants start hidden. Only cmMask is switched on later, by Init_CM_Cvs and
    /// Setp6_Start.
    /// </summary>
    protected override void OnInit()
    {
        ghMask.gameObject.SetActive(false);
        mtMask.gameObject.SetActive(false);
        cmMask.gameObject.SetActive(false);
        hideBtn.gameObject.SetActive(false);
        hideBtn.AddClick(HideSelf);
    }
    protected override void OnShow(UISwitchEvent e)
    {
        // ui is assigned by InitForUI, so the guide starts only on the first show of this panel
        // instance.
        if (!ui)
        {
            InitForUI();
            Init_CM_Cvs();
        }
    }
    protected override void OnHide(UISwitchEvent e)
    {
        // Undoes everything the guide changed: step canvases, finger canvases, the swapped "ris"
        // array and the hidden page buttons.
        ClearAllCanvas();
        ClearAllCanvas(fingerCvss);
        Hack_RectInfos_Reset();
        ActiveUIBtns(true) ;
    }
    void InitForUI()
    {
        ui = mgr.GetPage<MegrePage>(UIName.MegrePage);

        mmgr = Mgr.Instance;

        // The merge view's private slot array, read by reflection. The highlight steps index slots
        // 0 and 1 of it.
        items = JsRef.field[ui.megreView, "items"] as MegreMode.Views.Megre.Item[];
    }
    #endregion
    #region 遮罩层引导
    void Init_CM_Cvs()
    {
        cmMask.gameObject.SetActive(true);
        // Black at 75% alpha. Page elements stay visible only where a step gives them their own
        // higher-sorted Canvas.
        cmMask.color = new Color(0, 0, 0, 0.75f) ;
        TempClean();
        ActiveUIBtns(false) ;
        // Defers step 1 to a zero-delay timer callback instead of running it inside OnShow.
        Timer.SetTimeOut(Start_Step, 0f);
    }
    void Start_Step()
    {
        // Order 600 is above every step canvas (500 + exOrder), so the finger draws over
        // highlighted elements.
        AddCanvas(finger.gameObject, 600, fingerCvss); 
        // Must run before Hack_RectInfos_megre01 or Hack_RectInfos_delete, which index into the
        // saved ris.
        Hack_RectInfos_Init() ;
        Setp1_Start();
    }


    void ActiveUIBtns(bool isOn){
        ui.playBtn.gameObject.SetActive(isOn);
        ui.missionBtn.gameObject.SetActive(isOn);
        ui.lotteryBtn.gameObject.SetActive(isOn);
        ui.signInBtn.gameObject.SetActive(isOn);
        ui.shopBtn.gameObject.SetActive(isOn);
        ui.humanBuffBtn.gameObject.SetActive(isOn);

        ui.megreMemu.autoBtn.gameObject.SetActive(isOn);
        ui.megreMemu.speedBtn.gameObject.SetActive(isOn);
        ui.megreMemu.shopBtn.gameObject.SetActive(isOn); 
    }



    void Setp1_Start()
    {
        SingletonMono<Game>.Instance.data.guideStep.Value = "BuyBoat";
        SwitchStep(HighLight_BuyBoat);
        SetInfo("点击购买船只", infoPosD);
        // One-shot handler. Any buy result completes the step, whatever the info contains.
        mmgr.ctrler.onBuyRsl += Setp1_Cpl_OnBuyRsl;
    }

    void Setp1_Cpl_OnBuyRsl(Crtler.BuyResultInfo info)
    {
        mmgr.ctrler.onBuyRsl -= Setp1_Cpl_OnBuyRsl;
        Setp2_Start();
    }

    void Setp2_Start()
    {
        SingletonMono<Game>.Instance.data.guideStep.Value = "MegreBoat";
        SwitchStep(HighLight_MegreBoat);
        SetInfo("拖动相同船只合成新船只", infoPosU);
        mmgr.ctrler.onPosMegre += Step2_Cpl_OnPosMegre;
    }
    void Step2_Cpl_OnPosMegre(int pos)
    {
        mmgr.ctrler.onPosMegre -= Step2_Cpl_OnPosMegre;
        // When unlockLv equals 1 after the merge, the guide clears its highlights and waits for
        // UnlockBoatPanel to close before step 3. Otherwise it goes straight to step 3.
        if (mmgr.model.unlockLv.Value == 1)
        {
            Setp2p5_Start();
            return;
        }
        Setp3_Start();
    }

    void Setp2p5_Start()
    {
        TempClean();
        mgr.On(UIMgr.Event.UI_HIDE, Step2p5_Cpl_On_UI_HIDE_ev);
    }
    void Step2p5_Cpl_On_UI_HIDE_ev(UISwitchEvent e)
    {
        // Matches by panel name string. Other panels hiding are ignored, and the handler stays
        // registered.
        if (e.hideUiName != UIName.UnlockBoatPanel.ToString())
            return;

        mgr.Off(UIMgr.Event.UI_HIDE, Step2p5_Cpl_On_UI_HIDE_ev);
        Setp3_Start();
    }

    void Setp3_Start()
    {
        SingletonMono<Game>.Instance.data.guideStep.Value = "BuyBoatAgain";
        SwitchStep(HighLight_BuyBoat);
        SetInfo("再次购买船只", infoPosD);
        mmgr.ctrler.onBuyRsl += Setp3_Cpl_OnBuyRsl;
    }
    void Setp3_Cpl_OnBuyRsl(Crtler.BuyResultInfo info)
    {
        mmgr.ctrler.onBuyRsl -= Setp3_Cpl_OnBuyRsl;
        Setp4_Start();
    }

    void Setp4_Start()
    {
        SingletonMono<Game>.Instance.data.guideStep.Value = "DeleteBoat";
        SwitchStep(HighLight_DeleteBoat);
        SetInfo("不要的船只拖到回收换取金币", infoPosU);
        // Listens for slot changes rather than for a controller event.
        mmgr.ctrler.items.On(Setp4_Cpl_On_items_VC);
    }
    void Setp4_Cpl_On_items_VC(int pos, MegreMode.Crtlers.Item nv, MegreMode.Crtlers.Item ov)
    {
        // Only a change at slot 0, the slot the finger drags toward recycling, completes the step.
        if (pos != 0)
            return;
        mmgr.ctrler.items.Off(Setp4_Cpl_On_items_VC);
        Setp5_Start();
    }

    void Setp5_Start()
    {
        // Stores "WaitBoatLv4". This step drops the mask, clears highlights and restores the full
        // rect list, so the player plays freely until unlockLv reaches 4.
        SingletonMono<Game>.Instance.data.guideStep.Value = "WaitBoatLv" + 4;

        TempClean();
        Hack_RectInfos_Reset();

        cmMask.gameObject.SetActive(false);

        // When the level is already 4 or more, this skips both the wait and the UnlockBoatPanel
        // wait.
        if (mmgr.model.unlockLv.Value >= 4)
        {
            Setp6_Start();
            return;
        }
        mmgr.model.unlockLv.On(Setp5_Cpl_On_unlockLv_VC);
    }
    void Setp5_Cpl_On_unlockLv_VC(int nv, int ov)
    {
        // Values below 4 keep the listener. Reaching 4 waits for UnlockBoatPanel to close before
        // step 6.
        if (nv < 4)
            return;

        mmgr.model.unlockLv.Off(Setp5_Cpl_On_unlockLv_VC);
        
        Setp5p5_Start();
    }
    void Setp5p5_Start()
    {
        TempClean();
        mgr.On(UIMgr.Event.UI_HIDE, Step5p5_Cpl_On_UI_HIDE_ev);
    }
    void Step5p5_Cpl_On_UI_HIDE_ev(UISwitchEvent e)
    {
        if (e.hideUiName != UIName.UnlockBoatPanel.ToString())
            return;
        

        mgr.Off(UIMgr.Event.UI_HIDE, Step5p5_Cpl_On_UI_HIDE_ev);
        Setp6_Start();
    }

    void Setp6_Start()
    {
        SingletonMono<Game>.Instance.data.guideStep.Value = "GoToPlay";
        SetInfo("非常好！ 现在点击进入比赛", infoPosD);
        cmMask.gameObject.SetActive(true);

        // Clones playBtn under this panel so it draws above cmMask. It is anchored and pivoted
        // top-centre and placed at the world position of the original button's parent. The
        // original button stays hidden.
        UIButton btn = GameObject.Instantiate<UIButton>(ui.playBtn);
        btn.transform.SetParent(this.transform, false) ;
        RectTransform myRt = btn.GetComponent<RectTransform>();

        Vector2 anchor = new Vector2(0.5f, 1f);
        myRt.anchorMin = myRt.anchorMax = myRt.pivot = anchor;

        Transform rt = ui.playBtn.transform.parent;
        Vector3 wPos = rt.position;
        wPos.z = this.transform.position.z;
        btn.transform.position = wPos;

        finger.Tap(wPos, 90, 0.5f);

        btn.gameObject.SetActive(true);
        btn.AddClick(Setp6_Cpl_On_playBtn_Tap);
    }
    void Setp6_Cpl_On_playBtn_Tap()
    {
        TempClean();

        // Shows and immediately hides MapPanel with the current context. It then sets the scene to
        // cfg.stage[1] and chapter 0 before entering the stage.
        StageContext context = SingletonMono<Game>.Instance.GetCurStageContext() ;
        SingletonMono<Game>.Instance.ui.ShowPanel(UIName.MapPanel, context);
        SingletonMono<Game>.Instance.ui.HidePanel(UIName.MapPanel);

        context.scene = SingletonMono<Game>.Instance.cfg.stage[1] ;
        context.chapterIndex = 0;
        SingletonMono<Game>.Instance.GotoStage(context) ;
    }

    void Setp_End()
    {
        HideSelf();
    }
    /// <summary>
    /// Removes the previous step's canvases at once and runs the new highlight on a zero-delay
    /// timer.
    /// </summary>
    void SwitchStep(Action setp)
    {
        ClearAllCanvas();
        Timer.SetTimeOut(setp, 0f);
    }

    void HighLight_BuyBoat()
    {
        AddCanvas(ui.megreMemu.buyBtn.gameObject, 0);
        Vector3 pos1 = ui.megreView.deleteArea.position;
        Vector3 pos2 = ui.megreMemu.buyBtn.transform.position;
        pos1.z = this.transform.position.z;
        // Extends the line from the buy button through deleteArea by half its length. For example,
        // buyBtn x=0 and deleteArea x=100 give a finger x of 150.
        pos1.x += (pos1.x - pos2.x) * 0.5f;
        pos1.y += (pos1.y - pos2.y) * 0.5f;
        finger.Tap(pos1, 90, 0.5f);
    }
    void HighLight_MegreBoat()
    {
        // The slots sit at order 500. The drag and anime objects sit at 501, so a dragged boat and
        // its animation draw above the slots.
        AddCanvas(items[0].gameObject, 0);
        AddCanvas(items[1].gameObject, 0);
        AddCanvas(ui.megreView.drag.gameObject, 1);
        AddCanvas(ui.megreView.anime.gameObject, 1);
        // Narrows the view's rect list to its first two entries while this step is active.
        Hack_RectInfos_megre01();
        finger.head.rotation = Quaternion.identity;
        Vector3 pos1 = items[0].transform.position;
        Vector3 pos2 = items[1].transform.position;
        float zValue = this.transform.position.z;
        pos1.z = zValue;
        pos2.z = zValue;
        finger.Slash(pos1, pos2, 2f);
    }
    void HighLight_DeleteBoat()
    {
        AddCanvas(items[0].gameObject, 0);
        AddCanvas(ui.megreView.drag.gameObject, 1);
        AddCanvas(ui.megreMemu.buyBtn.gameObject, 0);
        // Keeps only the first and last rect entries. The slash ends at GetBuyBtnPos, which
        // returns deleteArea's position.
        Hack_RectInfos_delete();

        finger.head.rotation = Quaternion.identity;
        Vector3 pos1 = items[0].transform.position;
        pos1.z = this.transform.position.z;
        finger.Slash(pos1, GetBuyBtnPos(), 2f);
    }



    void Hack_RectInfos_Init()
    {
        ris = JsRef.field[ui.megreView, "ris"] as MegreMode.Views.Megre.Main.RectInfo[];
    }
    void Hack_RectInfos_megre01()
    {
        // Builds a new array instead of editing ris, so Hack_RectInfos_Reset can put the saved
        // original back.
        MegreMode.Views.Megre.Main.RectInfo[] nris = new MegreMode.Views.Megre.Main.RectInfo[2];
        nris[0] = ris[0];
        nris[1] = ris[1];
        JsRef.field[ui.megreView, "ris"] = nris;
    }
    void Hack_RectInfos_delete()
    {
        MegreMode.Views.Megre.Main.RectInfo[] nris = new MegreMode.Views.Megre.Main.RectInfo[2];
        nris[0] = ris[0];
        nris[1] = ris[ris.Length - 1];
        JsRef.field[ui.megreView, "ris"] = nris;
    }

    void Hack_RectInfos_Reset()
    {
        JsRef.field[ui.megreView, "ris"] = ris;
    }
    Vector3 GetBuyBtnPos()
    {
        Vector3 pos = ui.megreView.deleteArea.position ;
        pos.z = this.transform.position.z;
        return pos ;
    }

    void TempClean()
    {
        finger.Stop();
        // Parks the finger 1000 units up, off the visible area.
        finger.head.position = Vector3.up * 1000;
        SetInfo("", infoPosD);
        ClearAllCanvas();
    }
    void SetInfo(string msg, Transform target)
    {
        infoTxt.text = msg;
        infoTxt.transform.position = target.position;
    }
    #endregion



    #region 遮罩控制
    void AddCanvas(GameObject go, int exOrder)
    {
        AddCanvas(go, 500 + exOrder, tempCvss);
    }
    /// <summary>
    /// Briefly activates the object for the additions, then restores its previous active state.
    /// overrideSorting lets the element sort above the mask regardless of its parent canvas. The
    /// GraphicRaycaster keeps it clickable under its own Canvas. Both components are recorded so
    /// they can be removed later.
    /// </summary>
    void AddCanvas(GameObject go, int order, List<Component> cpms)
    {
        bool isOn = go.activeSelf;
        go.SetActive(true);
        Canvas cvs = go.AddComponent<Canvas>();
        cvs.overrideSorting = true;
        cvs.sortingOrder = order;
        cpms.Add(cvs);
        GraphicRaycaster gcr = go.AddComponent<GraphicRaycaster>();
        gcr.ignoreReversedGraphics = true;
        cpms.Add(gcr);
        go.SetActive(isOn);
    }
    void ClearAllCanvas()
    {
        ClearAllCanvas(tempCvss);
    }
    void ClearAllCanvas(List<Component> cpms)
    {
        // Reverse order removes each GraphicRaycaster before the Canvas added alongside it, since
        // a GraphicRaycaster depends on a Canvas.
        for (int i = cpms.Count - 1; i >= 0; i--)
        {
            Destroy(cpms[i]);
        }
        cpms.Clear();
    }
    #endregion


    #region 镂空测试
    [ContextMenu("GH_SetMissioin")]
    void GH_SetMissioin()
    {
        // Points the highlight mask's hole at the element, passing the default CameraType and an
        // empty string.
        ghMask.SetTarget(ui.missionBtn.GetComponent<RectTransform>(), default(CameraType), "");
    }
    [ContextMenu("GH_SetSignIn")]
    void GH_SetSignIn()
    {
        ghMask.SetTarget(ui.signInBtn.GetComponent<RectTransform>(), default(CameraType), "");
    }
    [ContextMenu("GH_SetSlot1")]
    void GH_SetSlot1()
    {
        ghMask.SetTarget(items[0].mainImg.GetComponent<RectTransform>(), default(CameraType), "");
    }
    [ContextMenu("GH_SetBuy")]
    void GH_SetBuy()
    {
        ghMask.SetTarget(ui.megreMemu.buyBtn.GetComponent<RectTransform>(), default(CameraType), "");
    }
    void Init_GH()
    {
        ghMask.gameObject.SetActive(true);
        GH_SetSlot1();
    }
    #endregion

    #region 点击引导
    [ContextMenu("MT_SetMissioin")]
    void MT_SetMissioin()
    {
        SetSlot(ui.missionBtn.GetComponent<RectTransform>());
    }
    [ContextMenu("MT_SetSignIn")]
    void MT_SetSignIn()
    {
        SetSlot(ui.signInBtn.GetComponent<RectTransform>());
    }
    [ContextMenu("MT_SetSlot1")]
    void MT_SetSlot1()
    {
        SetSlot(items[0].mainImg.GetComponent<RectTransform>());
    }
    [ContextMenu("MT_SetBuy")]
    void MT_SetBuy()
    {
        SetSlot(ui.megreMemu.buyBtn.GetComponent<RectTransform>());
    }
    void SetSlot(RectTransform rt)
    {
        slot.Follow(rt);
    }
    void Init_MT()
    {
        mtMask.gameObject.SetActive(true);
        slot.enabled = false;

        Hack_MT(ui);
        ShowSlotInItem0And1();
    }
    /// <summary>
    /// Turns off raycasts on the drag image, each slot's main image and each slot's "Bg" child. A
    /// transparent Image is added to every slot root so the root takes the hits. Every slot must
    /// have a child named "Bg".
    /// </summary>
    void Hack_MT(MegrePage ui)
    {
        Color c4 = new Color(0, 0, 0, 0);

        ui.megreView.drag.mainImg.raycastTarget = false;
        for (int i = 0; i < items.Length; i++)
        {
            MegreMode.Views.Megre.Item item = items[i];
            item.gameObject.AddComponent<Image>().color = c4;
            item.mainImg.raycastTarget = false;
            item.transform.Find("Bg").GetComponent<Image>().raycastTarget = false;
        }
    }
    /// <summary>
    /// Centres the slot frame between slots 0 and 1. Its width is 2.8 times and its height 1.2
    /// times one slot, so a 100x100 slot gives 280x120.
    /// </summary>
    void ShowSlotInItem0And1()
    {
        RectTransform rt = slot.rt;
        rt.pivot = new Vector2(0.5f, 0.5f);
        Component a = items[0];
        Component b = items[1];
        Vector3 pos = Vector3.Lerp(a.transform.position, b.transform.position, 0.5f);
        pos.z = this.transform.position.z;
        rt.position = pos;

        Vector2 size = a.GetComponent<RectTransform>().sizeDelta;
        size.x *= 2.8f;
        size.y *= 1.2f;
        rt.sizeDelta = size;
    }
    #endregion

    #region 重叠引导
    void Init_CM()
    {
        cmMask.gameObject.SetActive(true);

        CopyItem(0);
        CopyItem(1);

    }
    /// <summary>
    /// The copy is initialised with the slot index and filled from the controller's item data. It
    /// is then moved under overRoot at the original slot's world position, using overRoot's z.
    /// </summary>
    MegreMode.Views.Megre.Item CopyItem(int pos)
    {
        MegreMode.Views.Megre.Item item = Instantiate<MegreMode.Views.Megre.Item>(items[pos]);
        item.Init(pos);
        item.Set(mmgr.ctrler.items[pos]);
        SetOver(item.transform, items[pos].transform.position);
        return item;
    }
    void SetOver(Transform tsf, Vector3 wPos)
    {
        tsf.SetParent(overRoot, false);
        wPos.z = overRoot.position.z;
        tsf.position = wPos;

    }

    #endregion
}
