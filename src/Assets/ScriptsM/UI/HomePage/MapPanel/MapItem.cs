/*
 * Renders one chapter card on the map panel from its MapVo. OnInit wires the three buttons and
 * fills the chapter number, title and mode text. UpdateState derives known, unlocked and playing
 * flags from vo.state and toggles masks, the progress bar and buttons. For known chapters it also
 * fills progress and builds the content once: the stage background, dancing humans in meshRoot's
 * slots and the point markers. OnShow starts a breathing tween on the buttons UpdateState chose to
 * show, so UpdateState must run first. Button taps are forwarded to the MapPanel that the UI
 * manager returns.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class MapItem : MonoBehaviour
{
    /// <summary>
    /// Assign this before OnInit; every other method reads state, points and config from it.
    /// </summary>
    public MapPanelVO.MapVo vo; //数据

    public Text titleTxt;
    public Text nameTxt;
    public Text pgsTxt;

    public Text modeInfoTxt;

    public Image cplImg;

    public Image bg;
    public Image pgsValueImg;
    public Transform pgsRoot;
    public Transform meshRoot;
    public RectTransform pointsRoot;

    public GameObject pgsBar;
    public GameObject lockedMask;
    public GameObject unknowMask;
    public GameObject newModeIcon;
    public UIButton fullPlayBtn;
    public UIButton playBtn;

    public Image worldCplImg;
    public UIButton worldPlayBtn;

    List<Animator> anmrs = new List<Animator>();
    /// <summary>
    /// Holds a single tween at a time and is disposed in OnDisable. Assigning tween again in OnShow
    /// replaces the first one.
    /// </summary>
    SingleTweener st = new SingleTweener();
    bool isShowPlayBtn;
    bool isShowWorldPlayBtn;

    private void OnDisable()
    {
        st.Dispose();
    }
    public void OnInit()
    {
        playBtn.AddClick(On_playBtn_Tap);
        fullPlayBtn.AddClick(On_playBtn_Tap);
        worldPlayBtn.AddClick(On_worldPlayBtn_Tap);

        // index is zero-based and shown one-based, so index 0 reads as chapter 1.
        titleTxt.text = $"第{vo.index + 1}章";
        nameTxt.text = vo.mapJo.title;
        modeInfoTxt.text = vo.mapJo.info;
    }
    public void OnShow()
    {
        if (isShowPlayBtn)
            st.tween = TweenLib.Breath(playBtn.transform, 1.2f, 2);
        if (isShowWorldPlayBtn)
            st.tween = TweenLib.Breath(worldPlayBtn.transform, 1.2f, 2);
    }
    public void UpdateState(int curValue) //页面显示时
    {
        // Unknow is neither known nor unlocked. NextLocking is known but locked. Every other state
        // counts as unlocked, and only Playing shows the play button.
        bool isKnown = vo.state != MapPanelVO.MapVo.State.Unknow;
        bool isUnlocked = isKnown && vo.state != MapPanelVO.MapVo.State.NextLocking;

        isShowPlayBtn = isUnlocked && vo.state == MapPanelVO.MapVo.State.Playing;
        isShowWorldPlayBtn = false;
        bool isShowWorldCplImg = false;

        unknowMask.SetActive(!isKnown);
        lockedMask.SetActive(!isUnlocked);
        if (!isUnlocked)
        {
            // Reads the text that OnInit set from mapJo.info, so OnInit must run first. Locked
            // cards show the info line and the new-mode icon only when that text is non-empty.
            bool hasInfo = modeInfoTxt.text != "";
            modeInfoTxt.gameObject.SetActive(hasInfo);
            newModeIcon.SetActive(hasInfo);
        }

        bg.enabled = isKnown;
        pgsBar.SetActive(isKnown);
        cplImg.gameObject.SetActive(isKnown);
        meshRoot.gameObject.SetActive(isKnown);
        playBtn.gameObject.SetActive(isShowPlayBtn);
        worldPlayBtn.gameObject.SetActive(isShowWorldPlayBtn);
        worldCplImg.gameObject.SetActive(isShowWorldCplImg);

        if (isKnown)
        {
            var pgs = vo.pgs;
            pgsValueImg.fillAmount = pgs;

            // Exact comparison: only a pgs of exactly 1 shows the complete image. Anything lower
            // keeps the percent text.
            var isFullPgs = pgs == 1;
            cplImg.gameObject.SetActive(isFullPgs);
            pgsTxt.gameObject.SetActive(!isFullPgs);

            // The cast truncates: pgs 0.456 shows 45, not 46.
            pgsTxt.text = $"已完成{(int)(pgs * 100)}%";

            // InitContent returns early after its first run, but PlayAnime restarts the dances on
            // every UpdateState.
            InitContent();
            PlayAnime();
        }
        else
        {
            pgsTxt.text = "已完成0%";
        }

    }

    public void PlayAnime()
    {
        // For unknown cards meshRoot was just deactivated, so no dance is started.
        if (!meshRoot.gameObject.activeSelf)
            return;
        for (int i = 0; i < anmrs.Count; i++)
        {
            // Each animator gets its own Human.RandomDanceName, so neighbours may dance
            // differently.
            anmrs[i].Play(Human.RandomDanceName);
        }
    }
    void On_playBtn_Tap()
    {
        // GetPanel may return null when the map panel is not available, and the tap is then
        // dropped. The cast assumes the panel is a MapPanel.
        var panel = Game.IN.ui.GetPanel(UIName.MapPanel);
        if (panel == null)
            return;
        ((MapPanel)panel).OnItemTap(this);
    }

    void On_worldPlayBtn_Tap()
    {
        var panel = Game.IN.ui.GetPanel(UIName.MapPanel);
        if (panel == null)
            return;
        ((MapPanel)panel).OnItemWorldBtnTap(this);
    }
    bool TrySetPgs()
    {
        switch (vo.state)
        {
            case MapPanelVO.MapVo.State.Unknow:
                return true;
            case MapPanelVO.MapVo.State.Passed:
                pgsValueImg.fillAmount = 1;
                return true;
            case MapPanelVO.MapVo.State.NextLocking:
                pgsValueImg.fillAmount = 0;
                return true;
        }
        return false;
    }
    float GetPgs(int curValue)
    {
        var points = vo.points;
        var lastPoint = points[points.Count - 1];
        if (curValue > lastPoint.unlockValue)
        {
            return 1;
        }
        var firstPoint = points[0];
        if (curValue < firstPoint.unlockValue)
        {
            return 0;
        }
        return (float)(curValue - firstPoint.unlockValue) / (lastPoint.unlockValue - firstPoint.unlockValue);
    }
    bool hasInitContent = false;
    void InitContent() //初始化 内容
    {
        // The guard keeps the background, humans and points from being created twice when
        // UpdateState runs again.
        if (hasInitContent) return;
        hasInitContent = true;
        // The sprite is loaded from Resources by stage name, e.g. a stage named "A" loads
        // "Image/Map/Stage/A".
        bg.sprite = Resources.Load<Sprite>($"Image/Map/Stage/{vo.stageJo.name}");
        CreateJumpingHumans(meshRoot, anmrs);
        CreatePoints();
    }
    Animator CreateJumpingHuman(Transform root)
    {
        var points = vo.points;
        var point = points[points.Count - 1];
        if (point.data.unlockType != "Human")
        {
            return null;
        }
        if (!Game.IN.res.humanBigSkinPfb.TryGetValue(point.data.unlockName, out var pfb))
        {
            return null;
        }
        var iconGo = GameObject.Instantiate(pfb);
        Game.IN.ui3d.SetLayerAllChild(iconGo);
        Util.SetParent001(iconGo, root);
        return iconGo.GetComponent<Animator>();
    }
    /// <summary>
    /// Walks meshRoot's child slots from last to first and the points from last to first, placing
    /// at most one human per slot. Each placed human consumes its point, so the next slot searches
    /// only earlier points. Example: 3 slots, 5 points with Human unlocks at 4 and 1. Slot 2 gets
    /// point 4, slot 1 gets point 1, and slot 0 finds nothing and stays empty.
    /// </summary>
    void CreateJumpingHumans(Transform root, List<Animator> anmrs)
    {
        var points = vo.points;
        int cureentPointIndex = points.Count - 1;
        for (int childIndex = root.childCount - 1; childIndex >= 0; childIndex--)
        {
            for (int pointIndex = cureentPointIndex; pointIndex >= 0; pointIndex--)
            {
                var point = points[pointIndex];
                // Null-conditional access skips null points or null data as well as points whose
                // unlock is not Human.
                if (point?.data?.unlockType != "Human")
                {
                    continue;
                }
                if (!Game.IN.res.humanBigSkinPfb.TryGetValue(point.data.unlockName, out var pfb))
                {
                    continue;
                }
                var iconGo = GameObject.Instantiate(pfb);
                var anmr = iconGo.GetComponent<Animator>();
                // A prefab without an Animator is destroyed and this slot stays empty.
                // cureentPointIndex is not advanced, so the next slot searches from the same point
                // again.
                if (!anmr)
                {
                    GameObject.Destroy(iconGo);
                    break;
                }
                anmrs.Add(anmr);
                Game.IN.ui3d.SetLayerAllChild(iconGo);
                Util.SetParent001(iconGo, root.GetChild(childIndex));
                // The next slot continues below the point just used, so no point is placed twice.
                cureentPointIndex = pointIndex - 1;
                break;
            }
        }
    }
    void CreatePoints()
    {
        var points = vo.points;
        var width = pointsRoot.rect.width;
        var first = -width * 0.5f;
        // Points are spread evenly from the left edge to the right edge of pointsRoot. Example:
        // width 400 and 5 points gives pad 100 and x positions -200, -100, 0, 100 and 200.
        var pad = width / (points.Count - 1);
        for (int i = 0; i < points.Count; i++)
        {
            // The view object comes from the point's own CreateView. Only its local x is
            // overwritten, and y and z keep what the view had after parenting.
            var itemView = points[i].CreateView();
            Util.SetParent001(itemView, pointsRoot);
            var pos = itemView.transform.localPosition;
            pos.x = i * pad + first;
            itemView.transform.localPosition = pos;
        }
    }
}
