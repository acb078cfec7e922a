/*
 * Builds and runs a layered UGUI screen. Init either adopts a given canvas or creates an event
 * system and an overlay or camera canvas, then adds four stretched children in draw order: pages,
 * panels, an input-blocking layer and common UI. Pages, panels and common UI each go through their
 * own switch object, but all three share one name-to-CreateConfig dictionary and one event center.
 * A UI is instantiated from a prefab on its first show and cached in its config. Show and hide
 * emit UI_SHOW/UI_HIDE on that event center, and in camera mode Init also subscribes a re-sort
 * that spreads active UIs along local z; Init must run before any other member, since the
 * switches, roots and event center are created there.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
public class UIMgr : MonoBehaviour
{
    /// <summary>
    /// Full-screen child between panels and common UI that swallows clicks while active; created
    /// hidden in Init and toggled only by SetInputBlock.
    /// </summary>
    GameObject inputBlock;

    /// <summary>
    /// Returns the canvas that every UI root hangs under; the steps run in order because each one
    /// uses what the earlier ones made.
    /// </summary>
    public  Canvas Init(Config cfg)
    {
        // Resolved first because CreateUICamera below needs it for the culling mask; Unity's
        // NameToLayer returns -1 for a layer name that is not defined.
        layer = LayerMask.NameToLayer(cfg.layer);
        // A supplied canvas is used as is; cfg.is3D, width and height only matter when the canvas
        // is created here.
        if (cfg.canvas)
        {
            canvas = cfg.canvas;
        }
        else
        {
            // 1、创建事件系统
            // 2、创建画布
            Tools.CreateEventSystem(cfg.root);
            // Overlay canvases get no camera; camera canvases get a new orthographic UI camera and
            // a plane distance of 100.
            if (!cfg.is3D)
                canvas = Tools.CreateCanvas_Overlay(cfg.root, cfg.width, cfg.height);
            else
                canvas = Tools.CreateCanvas_Camera(cfg.root, cfg.width, cfg.height, Tools.CreateUICamera(layer), 100);
        }
        camera = canvas.worldCamera;
        // is3D is read from the canvas, not from cfg.is3D, so a supplied canvas that has a
        // worldCamera counts as 3D.
        is3D = camera != null;
        if(camera)
        {
            Util.SetParent001(canvas.worldCamera, cfg.root);
            camera.transform.localPosition = Vector3.up * 100f;
        }
        
        // 3、创建根节点
        root = canvas.GetComponent<RectTransform>();
        // Sibling order is draw and raycast order in UGUI: pages at the bottom, then panels, then
        // the input block, then common UI on top, so while the block is on, waits, toasts and
        // dialogs still get input.
        pageRoot = Tools.AddEmptyFullChild("PageRoot", root);
        panelRoot = Tools.AddEmptyFullChild("PanelRoot", root);
        inputBlock = Tools.AddEmptyFullChild("InputBlock", root).gameObject;
        commonRoot = Tools.AddEmptyFullChild("CommonRoot", root);

        // 4、创建输入屏蔽块
        inputBlock.SetActive(false);
        Tools.AddInputBlock(inputBlock);

        // 5、设置layer
        SetLayerAllChild(root);

        // 6、初始化各种路由
        roots = new Transform[] { pageRoot, panelRoot, commonRoot };
        // One event center shared by all three switches and by outside subscribers through On, Off
        // and Listen.
        ec = new EventCenter<UISwitchEvent>();
        // All switches get the same createCfgs dictionary, so a name has one cached instance,
        // parented under the root of whichever switch created it first.
        pageSW = new PageSwitch { mgr = this, cfgs = cfg.createCfgs, root = pageRoot, ec = ec, mask = cfg.mask };
        panelSW = new PanelSwitch { mgr = this, cfgs = cfg.createCfgs, root = panelRoot, ec = ec };
        commonSW = new PanelSwitch { mgr = this, cfgs = cfg.createCfgs, root = commonRoot, ec = ec };
        // Only camera canvases need the z re-sort; it runs after every show and hide, once the
        // UI's active state has already changed.
        if(is3D)
        {
            ec.On(Event.UI_SHOW, SortToZOrder);
            ec.On(Event.UI_HIDE, SortToZOrder);
        }

        return canvas;
    }

    /// <summary>
    /// Projects a world point through Camera.main to the screen, then into root's local space; with
    /// the canvas's centre pivot, a point at screen centre maps to about (0,0). The canvas camera
    /// is passed, which is null for overlay canvases as RectTransformUtility expects, and the
    /// Vector2 result comes back with z = 0.
    /// </summary>
    public Vector3 World2Screen(Vector3 wPos)
    {
        var spos = Camera.main.WorldToScreenPoint(wPos);
        RectTransformUtility.ScreenPointToLocalPointInRectangle(root, spos, camera, out var pos);
        return pos;
    }


    /// <summary>
    /// Settings read only by Init; width and height become the CanvasScaler reference resolution of
    /// a created canvas, and createCfgs maps UI names to their CreateConfig.
    /// </summary>
    public class Config
    {
        public Canvas canvas;
        public Transform root;
        public string layer = "UI";
        public bool is3D;
        public int width = 750;
        public int height = 1334;
        public Dictionary<string, CreateConfig> createCfgs;
        public UIBase mask;
    }
    /// <summary>
    /// Per-name record that is also a cache: pfb keeps the loaded prefab and ui the live instance,
    /// which HideUI clears when the UI is destroyed on hide.
    /// </summary>
    public class CreateConfig
    {
        /// <summary>
        /// Component type fetched from or added to the instantiated prefab; when it is null,
        /// creation stops with an error.
        /// </summary>
        public System.Type type;
        public string name;
        /// <summary>
        /// Prefix joined to name with no separator to form the Resources path, e.g. "UI/" + "Shop"
        /// gives "UI/Shop".
        /// </summary>
        public string path;
        public GameObject pfb;
        public UIBase ui;
    }
    public enum Event
    {
        UI_SHOW,
        UI_HIDE,
    }

    /// <summary>
    /// Static helpers that build UGUI objects in code; the AddEmpty* methods parent with
    /// worldPositionStays false, so the new rect keeps its local values under the parent.
    /// </summary>
    public static class Tools
    {
        public static RectTransform AddEmptyChild(string name, Transform root)
        {
            var go = new GameObject(name);
            var rt = go.AddComponent<RectTransform>();
            rt.SetParent(root, false);
            return rt;
        }

        public static RectTransform AddEmptyFullChild(string name, Transform root)
        {
            var go = new GameObject(name);
            var rt = go.AddComponent<RectTransform>();
            rt.SetParent(root, false);
            SetFullAnchors(rt);
            return rt;
        }

        public static RectTransform AddEmptyTopChild(string name, Transform root, float height)
        {
            var go = new GameObject(name);
            var rt = go.AddComponent<RectTransform>();
            rt.SetParent(root, false);
            SetTopAnchors(rt, height);
            return rt;
        }

        /// <summary>
        /// Stretches across the parent's top edge with a top-centre pivot; sizeDelta x of 0 keeps
        /// the width equal to the parent's and y sets the height, e.g. 88 gives an 88-unit bar.
        /// </summary>
        public static void SetTopAnchors(RectTransform rt, float height)
        {
            rt.anchorMin = Vector2.up;
            rt.anchorMax = Vector2.one;
            rt.offsetMax = rt.offsetMin = Vector2.zero;
            rt.pivot = new Vector2(0.5f, 1);
            rt.sizeDelta = new Vector2(0, height);
        }

        public static void SetFullAnchors(RectTransform rt)
        {
            rt.anchorMin = Vector2.zero;
            rt.anchorMax = Vector2.one;
            // Zero offsets with 0..1 anchors make the rect cover its parent exactly, at any parent
            // size.
            rt.offsetMax = rt.offsetMin = Vector2.zero;
        }

        /// <summary>
        /// Parents while keeping world position, then forces unit scale and zero local position, so
        /// the object ends up at the parent's origin wherever it was before.
        /// </summary>
        public static void SetParent(Transform tsf, Transform root)
        {
            tsf.SetParent(root);
            tsf.localScale = Vector3.one;
            tsf.localPosition = Vector3.zero;
        }

        public static Text AddCenterImgText(Transform tsf, int fontSize, Color color, string msg)
        {
            {
                var image = tsf.gameObject.AddComponent<Image>();
                image.color = color;
            }

            var gotxt = AddEmptyFullChild("Txt", tsf).gameObject;
            var txt = gotxt.AddComponent<Text>();
            txt.fontSize = fontSize;
            txt.alignment = TextAnchor.MiddleCenter;
            // Overflow on both axes keeps long text from being wrapped or cut off by the Txt rect.
            txt.verticalOverflow = VerticalWrapMode.Overflow;
            txt.horizontalOverflow = HorizontalWrapMode.Overflow;
            // Builds a size-30 dynamic font from the first name in the OS font list; the shown
            // size still comes from fontSize.
            txt.font =  Font.CreateDynamicFontFromOSFont(Font.GetOSInstalledFontNames()[0], 30);
            txt.text = msg;
            return txt;
        }

        public static void AddButton(GameObject go, UnityAction onTap)
        {
            var btn = go.AddComponent<Button>();
            // No transition, so the button changes no colour or sprite when pressed.
            btn.transition = Selectable.Transition.None;
            btn.onClick.AddListener(onTap);
        }

        /// <summary>
        /// Turns go into a click sink: the fully transparent Image is still a raycast target, and
        /// the Button with no listener takes the click, so nothing below reacts.
        /// </summary>
        public static void AddInputBlock(GameObject go)
        {
            {
                var img = go.AddComponent<Image>();
                img.color = new Color(0, 0, 0, 0);
            }

            {
                var btn = go.AddComponent<Button>();
                btn.transition = Selectable.Transition.None;
            }

            {
                // Adds a 10x10 cyan square centred on the block's top-left corner, using the rect
                // size at call time, as a visible marker while the block is on.
                var go1 = new GameObject("Sign");
                var rt = go1.AddComponent<RectTransform>();
                var root = go.GetComponent<RectTransform>();
                var rect = root.rect;
                rt.SetParent(root);
                rt.localScale = Vector3.one;
                rt.localPosition = new Vector3(-rect.width * 0.5f, rect.height * 0.5f, 0);
                rt.sizeDelta = new Vector2(10, 10);
                var img = go1.AddComponent<Image>();
                img.color = new Color(0, 1f, 1f, 1f);
            }

        }

        public static Image CreateMask(Transform root)
        {
            // Default mask tint is black at 25% alpha.
            return CreateMask(root, new Color(0, 0, 0, 0.25f));
        }

        public static Image CreateMask(Transform root, UnityAction onTap)
        {
            return CreateMask(root, new Color(0, 0, 0, 0.25f), onTap);
        }

        public static Image CreateMask(Transform root, Color color, UnityAction onTap)
        {
            var img = CreateMask(root, color);
            // Adds a Button to the mask, so a tap on the dimmed area calls onTap.
            AddButton(img.gameObject, onTap);
            return img;
        }

        public static Image CreateMask(Transform root, Color color)
        {
            var rt = AddEmptyFullChild("Mask", root);
            // First sibling, so the mask draws behind the root's other children and dims only what
            // lies under them.
            rt.SetAsFirstSibling();
            var img = rt.gameObject.AddComponent<Image>();
            img.color = color;
            return img;
        }

        public static Camera CreateUICamera(int layer = 0)
        {
            var go = new GameObject("UICamera");
            var camera = go.AddComponent<Camera>();
            // Clears depth only, so this camera draws UI over what earlier cameras rendered; the
            // culling mask shows only the given layer, e.g. layer 5 gives 1 << 5 = 32.
            camera.clearFlags = CameraClearFlags.Depth;
            go.layer = layer;
            camera.cullingMask = 1 << layer;
            camera.orthographic = true;
            return camera;
        }

        public static Canvas CreateCanvas_Overlay(Transform root, int width, int height)
        {
            Canvas canvas = CreateCanvas(root, width, height);
            canvas.renderMode = RenderMode.ScreenSpaceOverlay;
            return canvas;
        }

        public static Canvas CreateCanvas_Camera(Transform root, int width, int height, Camera camera, float deep)
        {

            Canvas canvas = CreateCanvas(root, width, height, camera);
            canvas.planeDistance = deep;
            canvas.worldCamera = camera;
            canvas.renderMode = RenderMode.ScreenSpaceCamera;
            return canvas;
        }

        public static Canvas CreateCanvas(Transform root, int width, int height, Camera camera = null)
        {
            // The name records mode and reference size, e.g. Canvas2D_750x1334.
            GameObject go = new GameObject("Canvas" + (camera ? "3D" : "2D") + "_" + width + "x" + height);
            var canvas = go.AddComponent<Canvas>();
            if (camera == null)
            {
                canvas.renderMode = RenderMode.ScreenSpaceOverlay;
            }
            else
            {
                canvas.renderMode = RenderMode.ScreenSpaceCamera;
                canvas.worldCamera = camera;
            }

            CanvasScaler cs = go.AddComponent<CanvasScaler>();
            // Match 0 scales by width only: on a 1080-wide screen with a 750 reference the scale
            // is 1080 / 750 = 1.44, whatever the height.
            cs.matchWidthOrHeight = 0f;
            cs.referenceResolution = new Vector2(width, height);
            cs.screenMatchMode = CanvasScaler.ScreenMatchMode.MatchWidthOrHeight;
            cs.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;

            GraphicRaycaster gr = go.AddComponent<GraphicRaycaster>();
            gr.ignoreReversedGraphics = true;
            // Parented last with worldPositionStays false; a null root leaves the canvas at scene
            // top level.
            go.transform.SetParent(root, false);

            return canvas;
        }

        public static EventSystem CreateEventSystem(Transform root = null)
        {
            var go = new GameObject("EventSystem");
            // With the default null root, the event system stays at scene top level.
            go.transform.SetParent(root);
            var es = go.AddComponent<EventSystem>();
            go.AddComponent<StandaloneInputModule>();
            return es;
        }

        /// <summary>
        /// Walks roots from last to first and each root's children from last to first, giving each
        /// active child z = index * unit with index counting up, so the topmost UI gets z 0 and
        /// each one under it sits one unit further along local z. With unit 1000, one common UI,
        /// two panels and one page active: common 0, last panel 1000, first panel 2000, page 3000.
        /// </summary>
        public static void SortToZOrder(Transform[] roots, float unit)
        {
            var index = 0;
            Transform root;
            for (int i = roots.Length - 1; i >= 0; i--)
            {
                root = roots[i];
                Transform tsf;
                for (int ii = root.childCount - 1; ii >= 0; ii--)
                {
                    tsf = root.GetChild(ii);
                    // activeSelf, not activeInHierarchy; inactive children keep their old z and do
                    // not advance index.
                    if (tsf.gameObject.activeSelf)
                    {
                        var pos = tsf.localPosition;
                        pos.z = index * unit;
                        tsf.localPosition = pos;
                        index++;
                    }
                }
            }
        }
    }

    #region Switch
    /// <summary>
    /// Shows and hides UIs named in the shared config dictionary under one root and creates each
    /// one on first show; UI only narrows the type that GetUI returns.
    /// </summary>
    class UISwitch<UI> where UI : UIBase
    {
        public UIMgr mgr;
        public Dictionary<string, CreateConfig> cfgs;
        public RectTransform root;
        public EventCenter<UISwitchEvent> ec;
        /// <summary>
        /// Returns only an existing instance and never creates one, so it yields null before the
        /// first show or after a destroy-on-hide.
        /// </summary>
        public UI GetUI(string uiName)
        {
            var ctx = _GetCtx(uiName);
            if (ctx == null) return null;
            return ctx.ui as UI;
        }
        /// <summary>
        /// Creates the UI on first use, activates it and moves it to the last sibling so it draws
        /// above the other UIs in this root, then calls Show and emits UI_SHOW. An unknown name or
        /// failed creation returns early and leaves e.showUi null.
        /// </summary>
        public virtual void ShowUI(UISwitchEvent e)
        {
            var ui = _GetCacheUI(e.showUiName);
            if (ui == null) return;
            e.showUi = ui;
            
            ui.gameObject.SetActive(true);
            ui.transform.SetAsLastSibling();
            ui.Show(e);
            // Emitted after SetActive, so the 3D z re-sort already counts this UI.
            ec.Emit(Event.UI_SHOW, e);
            // For UIs with useAsyncShow the callback is not invoked here; it stays in the event
            // handed to Show.
            if (!ui.useAsyncShow)
                e.onAsyncCpl?.Invoke();
        }

        /// <summary>
        /// Does nothing for an unknown name, a UI never created, or one already in the Hide state,
        /// so repeated hides have no effect.
        /// </summary>
        public virtual void HideUI(UISwitchEvent e)
        {
            var ctx = _GetCtx(e.hideUiName);
            if (ctx == null) return;
            var ui = ctx.ui as UI;
            if (ui == null) return;
            if (ui.uiState == UIBase.UIState.Hide) return;
            e.hideUi = ui;
            ui.Hide(e);
            // Deactivated before UI_HIDE is emitted, so the re-sort skips it.
            ui.gameObject.SetActive(false);
            ec.Emit(Event.UI_HIDE, e);
            // Clearing ctx.ui makes the next show instantiate again from the prefab cached in
            // ctx.pfb.
            if (ui.destoryOnHide)
            {
                ui.Delete();
                ctx.ui = null;
                GameObject.Destroy(ui.gameObject);
            }
        }

        /// <summary>
        /// Looks up the config and creates the instance when none is cached; returns null and logs
        /// when the name is not configured or creation failed.
        /// </summary>
        protected UI _GetCacheUI(string uiName)
        {
            var ctx = _GetCtx(uiName);
            if (ctx == null)
            {
                Debug.LogError("[UIMgr][GetCacheUI] can not find ui context with name : " + uiName);
                return null;
            }
            if (ctx.ui == null) _createUI(ctx);

            return ctx.ui as UI;
        }

        protected CreateConfig _GetCtx(string uiName)
        {
            if(cfgs.TryGetValue(uiName, out var ctx))
            {
                return ctx;
               
            }
            return null;
        }
        /// <summary>
        /// Fills ctx.ui, or leaves it null after logging; the prefab is loaded from Resources once
        /// and kept in ctx.pfb for later instances.
        /// </summary>
        protected void _createUI(CreateConfig ctx)
        {
            if (ctx.type == null)
            {
                Debug.LogError("[UIMgr][creatUi] can not find ui class type with name : " + ctx.name);
                return;
            }
            if (ctx.pfb == null)
            {
                ctx.pfb = Resources.Load<GameObject>(ctx.path + ctx.name);
                if(ctx.pfb==null)
                {
                    Debug.LogError("[UIMgr][creatUi] can not load ui prefab in resources with path : " + ctx.path + ctx.name);
                    return;
                }
            }

            var go = GameObject.Instantiate(ctx.pfb);
            if (!go)
            {
                Debug.LogError("[UIMgr][creatUi] can not instantiate ui prefab with name : " + ctx.name);
                return;
            }
            // Uses a matching component already on the prefab, otherwise adds one; if AddComponent
            // throws, the new instance is destroyed.
            ctx.ui = go.GetComponent(ctx.type) as UI;
            if (ctx.ui == null)
            {
                try
                {
                    ctx.ui = go.AddComponent(ctx.type) as UI;
                }
                catch (Exception ex)
                {
                    Debug.LogError("[UIMgr][creatUi] can not add ui component with name : " + ctx.name);
                    Debug.LogError(ex);
                    GameObject.Destroy(go);
                    return;
                }
            }
            // Parented with worldPositionStays false to keep the prefab's own anchors and offsets,
            // and only then initialised with its name and this manager.
            go.GetComponent<RectTransform>().SetParent(root, false);
            ctx.ui.Init(ctx.name, mgr);
        }
        /// <summary>
        /// Creates the UI if needed, so it can also pre-build a UI at a chosen draw position.
        /// </summary>
        public void SetSibling(string uiName, int index)
        {
            var ui = _GetCacheUI(uiName);
            if (ui == null) return;
            ui.transform.SetSiblingIndex(index);
        }
    }

    /// <summary>
    /// Keeps at most one page shown: navigating hides the current page first, then shows the new
    /// one.
    /// </summary>
    class PageSwitch : UISwitch<UIBase>
    {
        public UIBase curPage { get; protected set; }
        public UIBase mask;
        public void NavigateTo(UISwitchEvent e)
        {
            if (curPage!=null)
            {
                // Navigating to the page already shown is ignored, so its Show is not repeated.
                if (curPage.uiName == e.showUiName) return;
                e.hideUiName = curPage.uiName;
                e.hideUi = curPage;
                HideUI(e);
                curPage = null;
            }
            ShowUI(e);
            // If the show failed, e.showUi is null and no page is current afterwards.
            curPage = e.showUi;
        }
    }

    class PanelSwitch : UISwitch<UIBase>
    { 
        public void HideAll()
        {
            // A forward loop works even with destroy-on-hide panels, because GameObject.Destroy
            // takes effect only after the current update, so childCount does not change inside the
            // loop.
            for(int i =0; i< root.childCount; i++)
            {
                var child = root.GetChild(i);
                if(child.gameObject.activeInHierarchy)
                {
                    var ui = child.GetComponent<UIBase>();
                    if(ui && ui.uiState == UIBase.UIState.Show)
                    {
                        HideUI(new UISwitchEvent
                        {
                            hideUiName = ui.uiName,
                            data = null,
                        });
                    }
                }
            }
        }
    }
    #endregion


    /// <summary>
    /// 所有界面的根节点
    /// </summary>
    public RectTransform root { get; protected set; }

    /// <summary>
    /// 画布对象
    /// </summary>
    public Canvas canvas { get; protected set; }

    /// <summary>
    /// 是否3D（相机制）。
    /// <para>区别于UGUI的绘制方式（screen-space or canvas-space）</para>
    /// </summary>
    public bool is3D { get; protected set; }

    /// <summary>
    /// 画布使用的相机
    /// </summary>
    public Camera camera { get; protected set; }

    /// <summary>
    /// Order used by the z sort: pages, panels, common; the input block is not in it and keeps its
    /// z.
    /// </summary>
    Transform[] roots;
    PageSwitch pageSW;
    PanelSwitch panelSW;
    PanelSwitch commonSW;
    EventCenter<UISwitchEvent> ec;

    
    /// <summary>
    /// Runs the same z sort on demand, also on overlay canvases, where nothing triggers it.
    /// </summary>
    public void ResortZOrder()
    {
        SortToZOrder(null);
    }
    void SortToZOrder(UISwitchEvent arg)
    {
        Tools.SortToZOrder(roots, 1000);
    }

    /// <summary>
    /// Shows or hides the click-blocking layer, which covers pages and panels but lies under common
    /// UI.
    /// </summary>
    public void SetInputBlock(bool isOn, string key = "")
    {
        inputBlock.SetActive(isOn);
    }

    /// <summary>
    /// Layer index resolved from Config.layer in Init; the SetLayer helpers give it to objects
    /// added later.
    /// </summary>
    public int layer
    {
        get;
        protected set;
    }
    public void SetLayer(GameObject go)
    {
        go.layer = layer;
    }
    public void SetLayer(Component cpm)
    {
        cpm.gameObject.layer = layer;
    }
    public void SetLayerAllChild(GameObject go)
    {
        Util.SetLayerAllChild(go.transform, layer);
    }
    public void SetLayerAllChild(Component cpm)
    {
        Util.SetLayerAllChild(cpm.transform, layer);
    }

    #region Page
    public RectTransform pageRoot { get; protected set; }

    /// <summary>
    /// 当前显示中的page
    /// </summary>
    public UIBase curPage { get => pageSW.curPage; }

    /// <summary>
    /// Enum overloads use the member's name as the key, so enum names must match createCfgs keys
    /// exactly.
    /// </summary>
    public UIBase GetPage(Enum name)
    {
        return pageSW.GetUI(name.ToString());
    }
    public UIBase GetPage(string name)
    {
        return pageSW.GetUI(name);
    }

    public T GetPage<T>(Enum name) where T : UIBase
    {
        var ui = pageSW.GetUI(name.ToString());
        if (ui == null) return null;
        return ui as T;
    }
    public T GetPage<T>(string name) where T : UIBase
    {
        var ui = pageSW.GetUI(name);
        if (ui == null) return null;
        return ui as T;
    }

    public void NavigateTo(Enum name)
    {
        NavigateTo(name.ToString());
    }
    public void NavigateTo(string name)
    {
        pageSW.NavigateTo(new UISwitchEvent { showUiName = name });
    }

    public void NavigateTo(Enum name, object data)
    {
        NavigateTo(name.ToString(), data);
    }

    public void NavigateTo(string name, object data)
    {
        pageSW.NavigateTo(new UISwitchEvent { showUiName = name, data = data });
    }

    public void NavigateTo(Enum name, object data, Action onCpl)
    {
        NavigateTo(name.ToString(), data, onCpl);
    }
    /// <summary>
    /// onCpl runs right after Show for pages without useAsyncShow; otherwise it travels in the
    /// event to the page.
    /// </summary>
    public void NavigateTo(string name, object data, Action onCpl)
    {
        pageSW.NavigateTo(new UISwitchEvent { showUiName = name, data = data, onAsyncCpl = onCpl });
    }

    #endregion

    #region Panel
    public RectTransform panelRoot { get; protected set; }

    /// <summary>
    /// 获取弹出框UI
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public UIBase GetPanel(Enum name)
    {
        return panelSW.GetUI(name.ToString());
    }
    public UIBase GetPanel(string name)
    {
        return panelSW.GetUI(name);
    }

    /// <summary>
    /// Uses the class name of T as the key, so it finds a panel only when the panel is configured
    /// under that exact name.
    /// </summary>
    public T GetPanel<T>() where T : UIBase 
    {
        var name = typeof(T).Name;
        var ui = panelSW.GetUI(name);
        if (ui == null) return null;
        return ui as T;
    }
    public T GetPanel<T>(Enum name) where T : UIBase
    {
        var ui = panelSW.GetUI(name.ToString());
        if (ui == null) return null;
        return ui as T;
    }
    public T GetPanel<T>(string name) where T : UIBase
    {
        var ui = panelSW.GetUI(name);
        if (ui == null) return null;
        return ui as T;
    }

    public void ShowPanel(Enum name, object data = null)
    {
        ShowPanel(name.ToString(), data);
    }
    public void ShowPanel(string name, object data = null)
    {
        // There is no already-shown check, so showing an open panel runs Show again and brings it
        // to the front.
        panelSW.ShowUI(new UISwitchEvent { showUiName = name, data = data });
    }

    public void HidePanel(Enum name, object data = null)
    {
        HidePanel(name.ToString(), data);
    }
    public void HidePanel(string name, object data = null)
    {
        panelSW.HideUI(new UISwitchEvent { hideUiName = name, data = data });
    }

    public void HideAllPanel()
    {
        // Hides only the panel root's UIs; pages and common UI are left as they are.
        panelSW.HideAll();
    }


    #endregion

    #region CommonUI
    public RectTransform commonRoot { get; protected set; }

    /// <summary>
    /// 渐入渐出
    /// </summary>
    /// <param name="onFade"></param>
    /// <param name="time"></param>
    public void Fade(Action onFade, float time = 0.25f)
    {
        // All three fade calls reuse one FadePanel instance, so a new call shows it again with new
        // settings.
        ShowCommon(CommonUIName.FadePanel, new FadePanel.VO
        {
            onFadeIn = onFade,
            type = FadePanel.VO.Type.AutoFade,
            duration = time,
        });
    }

    /// <summary>
    /// 渐入
    /// </summary>
    /// <param name="onFadeIn"></param>
    /// <param name="time"></param>
    public void FadeIn(Action onFadeIn = null, float time = 0.25f)
    {
        ShowCommon(CommonUIName.FadePanel, new FadePanel.VO
        {
            onFadeIn = onFadeIn,
            type = FadePanel.VO.Type.FadeIn,
            duration = time,
        });
    }
    /// <summary>
    /// 渐出
    /// </summary>
    /// <param name="onFadeOut"></param>
    /// <param name="time"></param>
    public void FadeOut(Action onFadeOut = null, float time = 0.25f)
    {
        ShowCommon(CommonUIName.FadePanel, new FadePanel.VO
        {
            onFadeOut = onFadeOut,
            type = FadePanel.VO.Type.FadeOut,
            duration = time,
        });
    }

    /// <summary>
    /// 显示转圈等待图片
    /// </summary>
    public void ShowWait()
    {
        ShowCommon(CommonUIName.WaitPanel.ToString());
    }

    /// <summary>
    /// 使用默认大小的转圈等待图片，并显示msg文本
    /// </summary>
    /// <param name="msg"></param>
    public void ShowWait(string msg)
    {
        ShowCommon(CommonUIName.WaitPanel.ToString(), new WaitPanel.VO(msg));
    }

    /// <summary>
    /// 显示吐司(一段自动消失的文本)
    /// </summary>
    /// <param name="msg"></param>
    /// <param name="time"></param>
    public void ShowToase(string msg, float time = 1f)
    {
        ShowCommon(CommonUIName.ToasePanel.ToString(), new ToasePanel.VO(msg, time));
    }

    /// <summary>
    /// Member names are the common switch's config keys, so each one needs an entry of the same
    /// name in createCfgs.
    /// </summary>
    public enum CommonUIName
    {
        ToasePanel,
        NotifyPanel,
        ChoosePanel,
        WaitPanel,
        FadePanel,
    }

    public void ShowNotify(NotifyPanel.VO vo)
    {
        ShowCommon(CommonUIName.NotifyPanel.ToString(), vo);
    }
    public void ShowNotify(string msg, Action onTap = null)
    {
        // Title defaults to "Notice" and the button text to "OK".
        ShowNotify(msg, "Notice", "OK", onTap);
    }
    public void ShowNotify(string msg, string title, Action onTap = null)
    {
        ShowNotify(msg, title, "OK", onTap);
    }
    public void ShowNotify(string msg, string title, string btnInfo, Action onTap = null)
    {
        ShowCommon(CommonUIName.NotifyPanel.ToString(), new NotifyPanel.VO
        {
            msg = msg,
            title = title,
            okBtnInfo = btnInfo,
            onClose = onTap,
        });
    }

    public void ShowChoose(ChoosePanel.VO vo)
    {
        ShowCommon(CommonUIName.ChoosePanel.ToString(), vo);
    }
    /// <summary>
    /// Overloads without a title use "Notice", missing button texts fall back to "OK" and "Cancel",
    /// and all end in the six-argument form.
    /// </summary>
    public void ShowChoose(string msg, Action onYes, Action onNo = null)
    {
        ShowChoose("Notice", msg, onYes, "OK", "Cancel", onNo);
    }
    public void ShowChoose(string msg, Action onYes, string yesBtnInfo, Action onNo = null)
    {
        ShowChoose("Notice", msg, onYes, yesBtnInfo, "Cancel", onNo);
    }
    public void ShowChoose(string msg, Action onYes, string yesBtnInfo, string noBtnInfo, Action onNo = null)
    {
        ShowChoose("Notice", msg, onYes, yesBtnInfo, noBtnInfo, onNo);
    }

    public void ShowChoose(string title, string msg, Action onYes, Action onNo = null)
    {
        ShowChoose(title, msg, onYes, "OK", "Cancel", onNo);
    }
    public void ShowChoose(string title, string msg, Action onYes, string yesBtnInfo, Action onNo = null)
    {
        ShowChoose(title, msg, onYes, yesBtnInfo, "Cancel", onNo);
    }
    public void ShowChoose(string title, string msg, Action onYes, string yesBtnInfo, string noBtnInfo, Action onNo = null)
    {
        ShowCommon(CommonUIName.ChoosePanel.ToString(), new ChoosePanel.VO
        {
            msg = msg,
            title = title,
            yesBtnInfo = yesBtnInfo,
            noBtnInfo = noBtnInfo,
            onYes = onYes,
            onNo = onNo,
        });
    }

    /// <summary>
    /// 隐藏转圈等待图片
    /// </summary>
    public void HideWait()
    {
        // Hides with no data; nothing happens if the wait panel was never shown.
        HideCommon(CommonUIName.WaitPanel);
    }

    public void HideNotify()
    {
        HideCommon(CommonUIName.NotifyPanel);
    }
    public void HideChoose()
    {
        HideCommon(CommonUIName.ChoosePanel);
    }

    void ShowCommon(Enum name, object data = null)
    {
        ShowCommon(name.ToString(), data);
    }
    /// <summary>
    /// Goes through the common switch, whose root lies above the input block, so these UIs stay
    /// usable while it is on.
    /// </summary>
    void ShowCommon(string name, object data = null)
    {
        commonSW.ShowUI(new UISwitchEvent { showUiName = name, data = data });
    }

    void HideCommon(Enum name, object data = null)
    {
        HideCommon(name.ToString(), data);
    }
    void HideCommon(string name, object data = null)
    {
        commonSW.HideUI(new UISwitchEvent { hideUiName = name, data = data });
    }
    #endregion

    #region kv
    /// <summary>
    /// Subscribers share the event center with the internal 3D re-sort handlers and are called on
    /// every show and hide in all three roots.
    /// </summary>
    public void On(Event name, Action<UISwitchEvent> handler)
    {
        ec.On(name, handler);
    }
    public void Off(Event name, Action<UISwitchEvent> handler)
    {
        ec.Off(name, handler);
    }
    public void Listen(bool isOn, Event name, Action<UISwitchEvent> handler)
    {
        ec.Listen(isOn, name, handler);
    }

    #endregion
}
