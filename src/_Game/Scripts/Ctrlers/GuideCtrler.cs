/*
 * Runs a first-play guide: unless guides are skipped or already complete, it normalises saved
 * progress, then listens for UI shows and stage starts. The first time each page appears, it
 * disables chosen buttons or graphics and records each one it turned off. On the end page it swaps
 * the continue button for a clone whose taps replay the stage. After PLAY_COUNT taps it restores
 * and triggers the real button, and two seconds later stops listening, re-enables what it recorded
 * and marks the guide complete.
 */
using MegreMode;
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

public class GuideCtrler
{
    public const string STEP_NEWUSER = "";
    public const string STEP_START = "StartAtAll";
    public const string STEP_CPL = "AllComplete";

    public const int BOAT_LV_TO_PLAY = 4;
    public const int PLAY_COUNT = 2;

    /// <summary>
    /// Keyed by UI name, so each page is handled only on its first show during this controller's
    /// life.
    /// </summary>
    private Dictionary<string, bool> flags = new Dictionary<string, bool>();
    private List<MaskableGraphic> temp_Graphics = new List<MaskableGraphic>();
    private List<UnityEngine.Behaviour> disables = new List<UnityEngine.Behaviour>();

    private EndPage endPage;
    private UIButton endPageCtnBtn_src;
    private UIButton endPageCtnBtn_fake;

    private int winCount = 0;

    public GuideCtrler()
    {
        if (Config.Debug.skipGuide) return;
        if (Game.Instance.data.guideStep.Value == STEP_CPL) return;
        CheckStepLS();
        Listen(true);
    }

    private void CheckStepLS()
    {
        // Any stored step other than the new-user value, such as "PlayEndTimes1" from an
        // interrupted guide, resets currencies, counters, boat skin and merge items so the guide
        // restarts from a known state.
        if (Game.Instance.data.guideStep.Value == STEP_NEWUSER) Game.Instance.data.guideStep.Value = STEP_START;
        else
        {
            //----------------拯救玩家存档--------------
            Data data = Game.Instance.data;
            data.guideStep.Value = STEP_START;
            data.keyCount.Value = 0;
            data.playCount.Value = 0;
            data.currency.diam.Value = 0;
            data.currency.gold.Value = 5000;
            data.usingBoatName.Value = Model.boat.skinConfig[0].name;
            Mgr mm = Mgr.Instance;
            int itemCount = mm.ctrler.items.Length;
            for (int i = 0; i < itemCount; i++) mm.ctrler.Delete(i);
            mm.ctrler.Free(1);
            mm.model.buyCounts[1] = 0;
            mm.model.buyCounts[2] = 0;
            mm.model.unlockLv.QuiteSet(1);

            JsRef.field[Game.Instance.megre, "offLineTime"] = 0;
            (JsRef.field[Game.Instance.megre, "leaveTimestamp"] as ILocalStorage<int>).Value = -1;
        }
    }

    public void Listen(bool isOn)
    {
        Game.Instance.ui.Listen(isOn, UIMgr.Event.UI_SHOW, On_UI_SHOW_ev);
        Stage.Listen(isOn, Stage.Event.Start, On_Stage_Start_ev);
    }

    private void On_Stage_Start_ev(object arg)
    {
        // While the guide is listening, each stage start sets the stage's hasRevive field to true
        // through JsRef.
        JsRef.field[Stage.Instance, "hasRevive"] = true;
    }

    private void On_UI_SHOW_ev(UISwitchEvent e)
    {
        if (flags.ContainsKey(e.showUiName)) return;
        flags[e.showUiName] = true;
        UIName name;
        // Names that are not UIName members are still marked in flags but otherwise ignored.
        if (!Enum.TryParse(e.showUiName, out name)) return;
        switch (name)
        {
            //------------------------合并-----------
            case UIName.MegrePage:
                {
                    MegrePage p = e.showUi as MegrePage;
                    DisableGraph(p.flowItem.gameObject); TempDisable(p.moneyBar.coinBtn);
                    Game.Instance.ui.ShowPanel(UIName.MegreGuidePanel);
                    break;
                }
            //-----------------------结算----------
            case UIName.EndPage:
                {
                    On_EndPage_Show(e.showUi as EndPage, e.data as StageEndContext);
                    break;
                }
            //------------------宝箱界面---------
            case UIName.ChestPanel:
                {
                    DisableGraph((e.showUi as ChestPanel).adBtn.gameObject);
                    break;
                }

            //---------解锁皮肤界面------
            case UIName.UnlockBoatPanel:
                {
                    DisableGraph((e.showUi as UnlockBoatPanel).adBtn.gameObject);
                    break;
                }
        }
    }

    private void On_EndPage_Show(EndPage ui, StageEndContext ctx)
    {
        endPage = ui;
        HackEndPage();
    }
    #region ------------EndPage--------
    private void HackEndPage()
    {
        DisableGraph(endPage.continueAdBtn.gameObject);
        endPageCtnBtn_src = endPage.continueBtn;
        // The clone takes over the page's continueBtn reference; CloneFake hides the original,
        // which is kept for restoring.
        endPageCtnBtn_fake = CloneFake(endPageCtnBtn_src);
        endPageCtnBtn_fake.AddClick(On_EndPage_ContinueBtn_Tap);
        endPage.continueBtn = endPageCtnBtn_fake;
    }
    private void EndPageHack_Dispose()
    {
        UnityEngine.Object.Destroy(endPageCtnBtn_fake.gameObject);
        endPageCtnBtn_src.gameObject.SetActive(true);
        endPage.continueBtn = endPageCtnBtn_src;
        endPage = null;
        endPageCtnBtn_src = null;
        endPageCtnBtn_fake = null;
    }
    private void On_EndPage_ContinueBtn_Tap()
    {
        // Example with PLAY_COUNT 2: the first tap saves "PlayEndTimes1" and restarts the stage
        // with a copy of its context; the second saves "PlayEndTimes2", fires the original button
        // and removes the clone.
        winCount++;
        Game.Instance.data.guideStep.Value = "PlayEndTimes" + winCount;
        JsRef.field[Game.Instance.vvip, "count"] = 0;
        Game.Instance.data.playCount.Value = 0;
        if (winCount == PLAY_COUNT)
        {
            // The original button is triggered before EndPageHack_Dispose, because that method
            // clears the stored reference.
            endPageCtnBtn_src.EnumTouch();
            EndPageHack_Dispose();
            Timer.SetTimeOut(Dispose, 2f);
        }
        else
        {
            StageContext ctx = new StageContext();
            // Copying into a new StageContext gives the replay its own context object instead of
            // reusing Stage.Instance.ctx.
            Util.Copy(Stage.Instance.ctx, ctx);
            Game.Instance.GotoStage(ctx);//继续玩
        }
    }
    #endregion
    private void Dispose()
    {
        Listen(false);
        // The list holds only components that TempDisable actually switched off, so components
        // that were already disabled stay disabled.
        for (int i = 0; i < disables.Count; i++) disables[i].enabled = true;
        Game.Instance.data.guideStep.Value = GuideCtrler.STEP_CPL;
    }

    private void DisableGraph(UnityEngine.GameObject go)
    {
        // Fills the reused temp_Graphics buffer with graphics on the object and its children; the
        // buffer is cleared afterwards.
        go.GetComponentsInChildren(temp_Graphics);
        for (int i = 0; i < temp_Graphics.Count; i++) TempDisable(temp_Graphics[i]);
        temp_Graphics.Clear();
    }
    private void TempDisable(UnityEngine.Behaviour cpm)
    {
        if (!cpm.enabled) return;
        cpm.enabled = false;
        disables.Add(cpm);
    }
    private T CloneFake<T>(T src) where T : UnityEngine.Behaviour
    {
        // Because the source is hidden before Instantiate, the clone also starts inactive; it is
        // then placed under the same parent at the same position and shown.
        src.gameObject.SetActive(false);
        T fake = UnityEngine.Object.Instantiate(src);
        fake.transform.SetParent(src.transform.parent, false);
        fake.transform.position = src.transform.position;
        fake.gameObject.SetActive(true);
        return fake;
    }
}
