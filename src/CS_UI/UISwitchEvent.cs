/*
 * Carries the data and the shown and hidden UIs for one show/hide switch, plus a completion
 * callback.
 */
using System;

public class UISwitchEvent {
    public object data;
    public UIBase showUi;
    public UIBase hideUi;
    public string showUiName;
    public string hideUiName;
    public Action onAsyncCpl;
}
