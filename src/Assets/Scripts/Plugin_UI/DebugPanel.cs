/*
 * Builds a debug overlay in Unity UI that persists across scenes: a scrolling text log covering
 * most of the screen and a column of buttons at the top right. Awake creates everything once from
 * code and keeps the hierarchy root and the log Text in static fields. A hidden template button is
 * cloned for Close, Clear and each caller-supplied BtnConfig. Log appends to the shared text, and
 * each button tap goes through BtnObj, which wraps the callback in enter, error and exit log
 * lines.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

internal class DebugPanel {
    static RectTransform root;
    static Text logTxt;
    static BtnObj baseBO;

    public static void Awake(params BtnConfig[] cfgs) {
        // A second call only shows the existing panel again and ignores its cfgs, so buttons can
        // be added only on the first call.
        if (root) { root.gameObject.SetActive(true); return; }
        var canvas = UIMgr.Tools.CreateCanvas_Overlay(null, 750, 1334);
        root = canvas.GetComponent<RectTransform>();
        canvas.name = "DebugPanel";
        // The canvas is kept across scene loads, which is why later Awake calls still find root
        // set.
        GameObject.DontDestroyOnLoad(canvas);
        canvas.sortingOrder = 999;

        logTxt = CreateLogPanel(root);
        baseBO = CreateBtnPanel(root);
        baseBO.Clone().Set(new BtnConfig("Close", Close));
        baseBO.Clone().Set(new BtnConfig("Clear", Clear));
        for (int i = 0; i < cfgs.Length; i++)
            baseBO.Clone().Set(cfgs[i]);
        // The template is hidden only after all clones exist, so the clones copy its active state
        // and stay visible while the template remains as a prototype.
        baseBO.btn.gameObject.SetActive(false);
    }
    static Text CreateLogPanel(RectTransform root) {
        var rt = UIMgr.Tools.AddEmptyFullChild("sv", root);
        Util.RT.Set(rt,
            0, 0,
            1, 1,
            -100, 0,
            -200, 0,
            0.5f, 0.5f);
        var sv = rt.gameObject.AddComponent<ScrollRect>();
        sv.horizontal = false;
        sv.vertical = true;

        var vp = UIMgr.Tools.AddEmptyFullChild("vp", rt);
        sv.viewport = vp;
        // Mask clips scrolled content to the Image added next, so text outside the viewport is
        // hidden.
        vp.gameObject.AddComponent<Mask>();
        var vpImg = vp.gameObject.AddComponent<Image>();
        vpImg.color = new Color(1, 1, 1, 0.5f);

        var ct = UIMgr.Tools.AddEmptyFullChild("ct", vp);
        Util.RT.Set(ct,
            0, 1,
            1, 1,
            20, 20,
            0, 0,
            0, 1f);

        sv.content = ct;
        ct.gameObject.AddComponent<VerticalLayoutGroup>();
        var csf = ct.gameObject.AddComponent<ContentSizeFitter>();
        // The content grows to the preferred height of its text, so the ScrollRect can scroll once
        // the log is taller than the viewport.
        csf.verticalFit = ContentSizeFitter.FitMode.PreferredSize;

        var txtRt = UIMgr.Tools.AddEmptyFullChild("txt", ct);
        var txt = txtRt.gameObject.AddComponent<Text>();
        txt.font = Font.CreateDynamicFontFromOSFont("Arial", 30);
        txt.fontSize = 30;
        csf = txtRt.gameObject.AddComponent<ContentSizeFitter>();
        csf.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
        return txt;
    }
    static BtnObj CreateBtnPanel(RectTransform root) {
        var rt = UIMgr.Tools.AddEmptyFullChild("btns", root);
        Util.RT.Set(rt,
            1, 1,
            1, 1,
            0, 0,
            0, 0,
            1, 1);
        var vlg = rt.gameObject.AddComponent<VerticalLayoutGroup>();
        // With child control off, each button keeps the 200 by 100 size set in CreateBtn instead
        // of being resized by the layout.
        vlg.childControlHeight = false;
        vlg.childControlWidth = false;
        vlg.childAlignment = TextAnchor.UpperRight;
        return CreateBtn(rt);
    }
    static BtnObj CreateBtn(RectTransform root) {
        var rt = UIMgr.Tools.AddEmptyFullChild("btn", root);
        rt.sizeDelta = new Vector2(200, 100);
        rt.gameObject.AddComponent<Image>();
        var btn = rt.gameObject.AddComponent<Button>();
        var txtRt = UIMgr.Tools.AddEmptyFullChild("txt", rt);
        var txt = txtRt.gameObject.AddComponent<Text>();
        txt.color = new Color(1, 1, 1);
        txt.alignment = TextAnchor.MiddleCenter;
        txt.font = Font.CreateDynamicFontFromOSFont("Arial", 30);
        txt.fontSize = 30;
        return new BtnObj { btn = btn, txt = txt };
    }
    static void Close() { root.gameObject.SetActive(false); }
    static void Clear() { logTxt.text = ""; }

    /// <summary>
    /// Awake must run first; before that logTxt is null and this throws.
    /// </summary>
    public static void Log(string s) { logTxt.text += s + "\n"; }

    static void ListenLog() {
        Application.logMessageReceived += OnLog;
    }

    static void OnLog(string condition, string stackTrace, LogType type) {
    }

    public class BtnConfig {
        public string name;
        public Action onTap;
        public BtnConfig(string name, Action onTap) {
            this.name = name;
            this.onTap = onTap;
        }
    }
    class BtnObj {
        public Button btn;
        public Text txt;
        BtnConfig cfg;
        public BtnObj Clone() {
            var cbtn = GameObject.Instantiate(btn);
            // With worldPositionStays false, the clone joins the template's layout group after its
            // earlier siblings, so buttons stack in the order they are created.
            cbtn.transform.SetParent(btn.transform.parent, false);
            // This relies on the label Text being the first child, which is how CreateBtn builds
            // it.
            return new BtnObj { btn = cbtn, txt = cbtn.transform.GetChild(0).GetComponent<Text>() };
        }
        public void Set(BtnConfig cfg) {
            this.cfg = cfg;
            txt.text = cfg.name;
            btn.onClick.AddListener(OnTap);
        }
        void OnTap() {
            Log("\n>>[Btn][Tap]" + cfg.name );
            // Exceptions from the callback are logged rather than rethrown, so a failing button
            // still writes its closing marker.
            try {
                cfg.onTap();
            } catch (Exception e) {
                Log("[Error]" + cfg.name);
                Log(e + "");
            }
            Log("<<[Btn][Tap]" + cfg.name);

        }
    }
}
