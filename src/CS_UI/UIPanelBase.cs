/*
 * Panel variant of UIBase that, when useMask is true, creates a tinted mask in OnPreInit, before
 * the listener and OnInit steps run. By default, clicking the mask hides this panel through the
 * manager.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIPanelBase : UIBase {
    protected Image mask;

    protected virtual bool useMask => true;
    protected virtual float maskAlpha => 0.25f;
    protected virtual Color maskColor => Color.black;
    protected virtual bool isHideByMask => true;

    [ContextMenu("HideSelf")]
    protected void HideSelf() {
        mgr.HidePanel(uiName, null);
    }

    protected override void OnPreInit() {
        if (!useMask) return;

        Color maskColorF = maskColor;
        // The alpha comes from maskAlpha and replaces maskColor's own, so the default is black at
        // 0.25.
        maskColorF.a = maskAlpha;

        if (!isHideByMask) {
            mask = UIMgr.Tools.CreateMask(transform, maskColorF);
        } else {
            mask = UIMgr.Tools.CreateMask(transform, maskColorF, HideSelf);
        }
        mgr.SetLayer(mask);
    }
}
