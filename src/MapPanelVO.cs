/*
 * View models for a map panel. VO holds the maps, each MapVo holds its unlock points, and one
 * current value drives them all. Init refreshes each map and takes one MapItem per map from
 * MapVo.pool. Update refreshes the maps and updates those same views by index, so it needs Init to
 * have run once over the same maps list. PointVo makes its own view on demand, from one of two
 * pools.
 */
using System.Collections.Generic;
using WDPool;


public class MapPanelVO
{
    public class VO
    {
        public static int MaxValue;

        public List<MapVo> maps = new List<MapVo>();

        /// <summary>
        /// items[i] is the view of maps[i]; the list is filled by Init.
        /// </summary>
        private List<MapItem> items = new List<MapItem>();

        public void Init(int curValue)
        {
            for (int i = 0; i < maps.Count; i++)
            {
                var map = maps[i];
                map.Refresh(curValue);
                var item = MapVo.pool.Get();
                item.vo = map;
                item.OnInit();
                items.Add(item);
            }
        }

        public void Update(int curValue)
        {
            for (int i = 0; i < maps.Count; i++)
            {
                var map = maps[i];
                map.Refresh(curValue);
                var item = items[i];
                item.UpdateState(curValue);
                item.OnShow();
                var points = map.points;
                for (int j = 0; j < points.Count; j++)
                {
                    // Points whose view has not been created yet are skipped.
                    if (points[j].item != null)
                        points[j].item.OnShow(curValue);
                }
            }
        }

        /// <summary>
        /// Searches the maps in order and returns the first point with exactly this unlock value,
        /// or null.
        /// </summary>
        public PointVo GetPoint(int value)
        {
            for (int i = 0; i < maps.Count; i++)
            {
                var points = maps[i].points;
                for (int j = 0; j < points.Count; j++)
                {
                    if (points[j].unlockValue == value)
                        return points[j];
                }
            }
            return null;
        }
    }

    public class MapVo
    {
        public enum State
        {
            Unknow,
            NextLocking,
            Playing,
            Passed,
        }

        /// <summary>
        /// Shared by all maps; it must be assigned before any VO.Init.
        /// </summary>
        public static ComponentPool<MapItem> pool;

        public int index;
        public MapJO mapJo;
        public StageJO stageJo;
        public int startValue;
        public int endValue;
        public List<PointVo> points = new List<PointVo>();
        public State state;
        public bool isFake;
        public float pgs;

        private PointVo pre;

        /// <summary>
        /// pre gates this map: while the value is below pre's unlockValue, Refresh marks the map
        /// NextLocking. A null pre never locks it.
        /// </summary>
        public MapVo(PointVo pre, int index)
        {
            this.pre = pre;
            this.index = index;
        }

        /// <summary>
        /// Needs at least one point. Example: points 10..30 and value 20 give Playing with pgs 0.5;
        /// 30 gives Passed; 5 gives pgs 0. The division runs only when last is above first, so it
        /// never divides by zero.
        /// </summary>
        internal void Refresh(int curValue)
        {
            var first = points[0];
            var last = points[points.Count - 1];
            if (pre != null && curValue < pre.unlockValue)
            {
                state = State.NextLocking;
                pgs = 0;
            }
            else if (curValue >= last.unlockValue)
            {
                state = State.Passed;
                pgs = 1;
            }
            else
            {
                state = State.Playing;
                if (curValue < first.unlockValue)
                    pgs = 0;
                else
                    pgs = (float)(curValue - first.unlockValue) / (last.unlockValue - first.unlockValue);
            }
        }
    }

    public class PointVo
    {
        /// <summary>
        /// Both pools must be assigned before CreateView.
        /// </summary>
        public static ComponentPool<MapPointItem_Empty> emptyPool;
        public static ComponentPool<MapPointItem_Unlock> unlockPool;

        public int unlockValue;
        public UnlockCtrler.MapData data;
        public MapPointItem item;

        public PointVo(int unlockValue, UnlockCtrler.MapData data)
        {
            this.unlockValue = unlockValue;
            this.data = data;
        }

        /// <summary>
        /// A point without data gets an empty view, otherwise an unlock view. Each call takes a new
        /// view from a pool and overwrites item.
        /// </summary>
        public MapPointItem CreateView()
        {
            if (data == null)
                item = emptyPool.Get();
            else
                item = unlockPool.Get();
            item.vo = this;
            item.OnInit();
            return item;
        }
    }
}
