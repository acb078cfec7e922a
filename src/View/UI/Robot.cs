/*
 * Drives the UI without a player: whenever a UI is shown, it looks up a method on itself named
 * after that UI's uiName and, after Timer.SetTimeOut with 3, calls it with the UI, which taps that
 * page's button.
 */
using UnityEngine;

public class Robot : Singleton<Robot> {
    protected override void OnInit() {
        Listen(true);
        // Also handles the page that is already current, which no later UI_SHOW event would
        // report.
        CallUIWithRef(Game.Instance.ui.curPage);
    }
    void Listen(bool isOn) {
        Game.Instance.ui.On(UIMgr.Event.UI_SHOW, On_UI_SHOW_ev);
    }

    // event //
    void On_UI_SHOW_ev(UISwitchEvent e) {
        CallUIWithRef(e.showUi);
    }

    // test //
    void Test() {
    }

    /// <summary>
    /// One array is reused for every call.
    /// </summary>
    object[] args = new object[1];
    void CallUIWithRef(UIBase ui) {
        if (!ui) { return; }
        var cpGO = ui.gameObject;
        if (!cpGO.activeSelf) { return; }
        // e.g. uiName HomePage finds HomePage(HomePage); a UI with no matching method is ignored.
        var MI = JsRef.method[this, ui.uiName];
        if (MI == null) { return; }
        Timer.SetTimeOut(()=> {
            // Checked again because the UI may have been hidden during the delay.
            if (!cpGO.activeSelf) { return; }
            args[0] = ui;
            MI.Invoke(this, args);
        }, 3);
    }
    void HomePage(HomePage ui) {
        ui.playBtn.EnumTouch();
    }
    void MapPanel(MapPanel ui) {
        ui.OnItemTap(ui.GetComponentInChildren<MapItem>());
    }
    // PlayPage
    void PlayPage(PlayPage ui) {
        // Acts only while the guide is visible: hides it, then calls the page's On_maskBtn_tap by
        // name.
        if (!ui.playGuide.gameObject.activeSelf) { return; }
        ui.playGuide.gameObject.SetActive(false);
        JsRef.method[ui, "On_maskBtn_tap"].Invoke(ui, null);
    }
    void RevivePanel(RevivePanel ui) {
        ui.giveupBtn.EnumTouch();
    }
    void EndPage(EndPage ui) {
        ui.continueBtn.EnumTouch();
    }
    // NotifyPanel
    void NotifyPanel(NotifyPanel ui) {
        ui.okBtn.EnumTouch();
    }
	// ChoosePanel
    void ChoosePanel(ChoosePanel ui) {
        ui.yesBtn.EnumTouch();
    }
}
