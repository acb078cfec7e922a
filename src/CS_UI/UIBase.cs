/*
 * Base component for UI screens that runs each lifecycle change as three steps in a fixed order: a
 * pre-hook, a listener toggle, then the main hook. Init stores the manager, the name and the
 * RectTransform before any hook runs, so subclasses can already use them in OnPreInit. Show, Hide
 * and Delete set uiState only after their three steps. Each step is wrapped, so an exception in
 * one step is logged and the next step still runs. Subclasses override the empty virtual hooks,
 * not the public methods.
 */
using System;
using UnityEngine;
using UnityEngine.Assertions;

public abstract class UIBase : MonoBehaviour {
    public enum UIState {
        Show,
        Hide,
        Delete,
    }

    protected UIMgr mgr;
    protected RectTransform rectTransform;
    public UIState uiState { get; private set; }
    public string uiName { get; private set; }
    public virtual bool destoryOnHide => false;
    public virtual bool useAsyncShow => false;
    public virtual bool useAsyncHide => false;

    #region In

    /// <summary>
    /// Falls back to the name "NoName".
    /// </summary>
    public virtual void Init(UIMgr mgr) {
        Init("NoName", mgr);
    }

    public virtual void Init(string uiName, UIMgr mgr) {
        this.mgr = mgr;
        this.uiName = uiName;
        rectTransform = GetComponent<RectTransform>();

        Try(OnPreInit, 101);
        // Listeners are switched on here, between the pre and main init hooks, and switched off
        // again in Delete, so the two steps form a pair.
        Try(ListenOnInitDelete, true, 102);
        Try(OnInit, 103);
    }

    #endregion

    #region State

    public virtual void Show(UISwitchEvent e) {
        Try(OnPreShow, e, 201);
        Try(ListenOnShowHide, true, 202);
        Try(OnShow, e, 203);
        // The state is set even if a hook threw, because Try swallows the exception.
        uiState = UIState.Show;
    }

    public virtual void Hide(UISwitchEvent e) {
        Try(OnPreHide, e, 301);
        Try(ListenOnShowHide, false, 302);
        Try(OnHide, e, 303);
        uiState = UIState.Hide;
    }

    public virtual void Delete() {
        Try(OnPreDelete, 401);
        Try(ListenOnInitDelete, false, 402);
        Try(OnDelete, 403);
        uiState = UIState.Delete;
    }

    #endregion

    #region Create Or Release

    protected virtual void OnPreInit() { }

    protected virtual void OnInit() { }

    #endregion

    #region Switch

    protected virtual void OnPreShow(UISwitchEvent e) { }

    protected virtual void OnShow(UISwitchEvent e) { }

    protected virtual void OnPreHide(UISwitchEvent e) { }

    protected virtual void OnHide(UISwitchEvent e) { }

    protected virtual void OnPreDelete() { }

    protected virtual void OnDelete() { }

    #endregion

    #region Other

    protected virtual void ListenOnShowHide(bool isOn) { }

    protected virtual void ListenOnInitDelete(bool isOn) { }

    #endregion

    #region Help Function

    /// <summary>
    /// Each Try overload catches any exception from its hook so that the sequence continues. The
    /// caller numbers the step, e.g. 202 is the listener step of Show.
    /// </summary>
    private void Try(Action action, int errCode) {
        try {
            action();
        } catch (Exception e) {
            LogError(errCode, e);
        }
    }

    private void Try(Action<bool> action, bool arg, int errCode) {
        try {
            action(arg);
        } catch (Exception e) {
            LogError(errCode, e);
        }
    }

    private void Try(Action<UISwitchEvent> action, UISwitchEvent arg, int errCode) {
        try {
            action(arg);
        } catch (Exception e) {
            LogError(errCode, e);
        }
    }

    private void LogError(int errCode, Exception e) {
        Console.Error(e);
    }

    /// <summary>
    /// Adds a child named "EditorInfo" under this transform and puts msg on it in red.
    /// </summary>
    protected void ShowEditorInfo(string msg) {
        UIMgr.Tools.AddCenterImgText(
            UIMgr.Tools.AddEmptyTopChild("EditorInfo", transform, 30), 20, Color.red, msg);
    }
    #endregion
}
