/*
 * Builds the chapter map from configuration once, then refreshes it from unlock progress each time
 * it opens. OnInit creates three item pools and publishes them through static fields on
 * MapPanelVO, which OnDelete clears. It then builds one view object per configured map, holding
 * that map's points, and appends a placeholder chapter. Showing takes a StageContext from the
 * event data, places the cursor and may open the chapter-unlock panel. Chapter taps fill that
 * context and either start the stage or open the world progress panel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using WDPool;


public class MapPanel : UIPanelBase
{
    public MoneyBar moneyBar;
    public UIButton backBtn;
    public UIButton worldPlayBtn;
    public MapCursor cursor;

    public MapItem mapItemPfb;
    public MapPointItem_Empty emptyPointPfb;
    public MapPointItem_Unlock unlockPointPfb;

    private MapPanelVO.VO vo;
    private UnlockCtrler uc;
    private StageContext ctx;
    private ComponentPool<MapItem> mapItemPool;
    private ComponentPool<MapPointItem_Empty> emptyPointPool;
    private ComponentPool<MapPointItem_Unlock> unlockPointPool;


    protected override bool useMask { get { return false; } }
    protected override float maskAlpha { get { return 0.5f; } }
    protected override Color maskColor { get { return Color.white; } }
    protected override bool isHideByMask { get { return false; } }

    protected override void OnInit()
    {
        uc = SingletonMono<Game>.Instance.data.unlock;
        backBtn.AddClick(HideSelf);
        worldPlayBtn.AddClick(On_worldPlayBtn_Tap);
        moneyBar.Init();

        // Each pool is also stored in a static field on the matching view object class, where it
        // stays shared until OnDelete sets it to null.
        MapPanelVO.MapVo.pool = mapItemPool = new ComponentPool<MapItem>(mapItemPfb, true);
        MapPanelVO.PointVo.emptyPool = emptyPointPool = new ComponentPool<MapPointItem_Empty>(emptyPointPfb, true);
        MapPanelVO.PointVo.unlockPool = unlockPointPool = new ComponentPool<MapPointItem_Unlock>(unlockPointPfb, true);

        CreateVo();
        InitVo();
        AddFakeStage(SingletonMono<Game>.Instance.cfg.mapJO.Length);
        //fake map
    }

    private void AddFakeStage(int index)
    {
        var item = mapItemPool.Get();
        item.vo = new MapPanelVO.MapVo(null, index);
        item.vo.isFake = true;
        item.vo.state = MapPanelVO.MapVo.State.Unknow;
        item.vo.mapJo = new MapJO();
        item.vo.mapJo.title = "???";
        item.OnInit();
        // The placeholder is marked fake, has state Unknow and is titled ???, so tapping it only
        // shows the coming-soon toast in OnItemTap.
        item.UpdateState(0);
    }

    protected override void OnDelete()
    {
        MapPanelVO.MapVo.pool = null;
        MapPanelVO.PointVo.emptyPool = null;
        MapPanelVO.PointVo.unlockPool = null;
    }

    private void CreateVo()
    {
        vo = new MapPanelVO.VO();
        MapPanelVO.VO.MaxValue = uc.maxValue;
        var stageDict = uc.stage;
        var groupLen = UnlockCtrler.CountPreStage;
        var maps = SingletonMono<Game>.Instance.cfg.mapJO;
        MapPanelVO.PointVo preVo = null;
        for (int i = 0; i < maps.Length; i++)
        {
            var map = new MapPanelVO.MapVo(preVo, i);
            var mapJo = maps[i];
            map.mapJo = mapJo;
            map.stageJo = stageDict[maps[i].name];
            // Map i covers values from i*groupLen to (i+1)*groupLen. With 10 points per map, map 2
            // spans 20 to 30.
            map.startValue = i * groupLen;
            map.endValue = (i + 1) * groupLen;
            vo.maps.Add(map);
            for (int j = 0; j < groupLen; j++)
            {
                // Point indices start at 1 and keep counting across maps, so with 10 points per
                // map the first point of map 1 is 11. A missing unlock entry leaves md at its
                // default.
                var pointIndex = i * groupLen + j + 1;
                UnlockCtrler.MapData md;
                uc.datas.TryGetValue(pointIndex, out md);
                var point = new MapPanelVO.PointVo(pointIndex, md);
                map.points.Add(point);
                // preVo carries the last point of one map into the next map's constructor, which
                // links the chapters into one chain.
                preVo = point;
            }
        }
    }

    private void InitVo()
    {
        vo.Init(uc.curValue);
    }

    private void UpdateVo()
    {
        vo.Update(uc.curValue);
    }

    protected override void OnShow(UISwitchEvent e)
    {
        ctx = e.data as StageContext;
        // Trial runs hide the back button, and the world button shows only once the current map
        // index is past the first map.
        backBtn.gameObject.SetActive(!ctx.isTrial);
        worldPlayBtn.gameObject.SetActive(uc.curMapIndex > 0);
        UpdateVo();
        // The cursor targets the point after curValue, and gets a null root when that point or its
        // item is absent.
        cursor.Show(GetCursorRoot(), uc.curTotlePointUI);
        CheckCptUp();
    }

    protected override void OnHide(UISwitchEvent e)
    {
        // Clearing ctx makes every tap handler ignore taps while the panel is hidden.
        ctx = null;
        cursor.Hide(transform);
    }

    private void CheckCptUp()
    {
        if (SingletonMono<Game>.Instance.data.unlock.CheckCptUp())
        {
            mgr.ShowPanel(UIName.UnlockCptPanel,
                new UnlockCptPanel.VO() { diam = SingletonMono<Game>.Instance.data.currency.GetCptUnlockDiam() }
                );
        }
    }

    private Transform GetCursorRoot()
    {
        var pointVo = vo.GetPoint(uc.curValue + 1);
        if (pointVo == null) return null;
        if (pointVo.item == null) return null;
        return pointVo.item.transform;
    }

    public void OnItemTap(MapItem item)
    {
        if (ctx == null) return;
        // Locked and unknown chapters only show a toast. Any other state writes the chapter into
        // the shared context and starts the stage.
        if (item.vo.state == MapPanelVO.MapVo.State.NextLocking)
        {
            SingletonMono<Game>.Instance.ui.ShowToase("请通关上面的章节", 1);
            return;
        }
        if (item.vo.state == MapPanelVO.MapVo.State.Unknow)
        {
            SingletonMono<Game>.Instance.ui.ShowToase("即将开放，敬请期待", 1);
            return;
        }
        ctx.map = item.vo.mapJo;
        ctx.scene = item.vo.stageJo;
        ctx.chapterIndex = item.vo.index;
        SingletonMono<Game>.Instance.GotoStage(ctx);
    }

    public void OnItemWorldBtnTap(MapItem item)
    {
        if (ctx == null) return;
        ctx.scene = item.vo.stageJo;
        ctx.chapterIndex = item.vo.index;
        SingletonMono<Game>.Instance.ui.ShowPanel(UIName.WorldProcessPanel, new WorldProcessPanel.VO() { ctx = ctx, isInit = true });
    }

    private void On_worldPlayBtn_Tap()
    {
        if (ctx == null) return;
        ctx.scene = uc.curStageJo;
        ctx.chapterIndex = uc.curMapIndex;
        SingletonMono<Game>.Instance.ui.ShowPanel(UIName.WorldProcessPanel, new WorldProcessPanel.VO() { ctx = ctx, isInit = true });
    }
}
