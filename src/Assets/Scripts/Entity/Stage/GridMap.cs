/*
 * Buckets MonoBehaviours into a uniform grid laid over an XZ rectangle of width by height, centred
 * on a given point. Add files an object under the cell that holds its current position, moving it
 * if it has changed cells. dict remembers each object's cell so that Sub and later moves can find
 * it. GetMaxGrid returns the most crowded cell and rescans all cells whenever isRealMax is false.
 * Sub clears that flag when it takes an object from the cached max cell.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GridMap<T> where T : MonoBehaviour
{
    public class Grid<T2>
    {
        public float wPos;
        public float hPos;
        public List<T2> data = new List<T2>();
    }

    public float width;
    public float height;
    public int wCount;
    public int hCount;
    public float wUnit;
    public float hUnit;

    protected float wRootOfs;
    protected float hRootOfs;

    protected Grid<T>[,] grids;

    protected bool isRealMax;
    protected int maxCount;
    protected Grid<T> max;

    protected Dictionary<T, Grid<T>> dict = new Dictionary<T, Grid<T>>();

    public GridMap(float width, float height, float unit, Vector3 center)
    {
        this.width = width;
        this.height = height;
        Init(unit, center.x, center.z);
    }

    protected void Init(float unit, float wCenter, float hCenter)
    {
        // wRootOfs shifts world x so the rectangle's left edge maps to 0. Example: width 10,
        // centre x 0 and unit 3 give wCount 3, wUnit about 3.33 and wRootOfs 5, which makes
        // wCurRoot, the first cell's centre, about -3.33.
        wRootOfs = width / 2 - wCenter;
        // The count truncates and wUnit is then widened so the cells cover the width exactly. unit
        // must not exceed width, or the count is zero.
        wCount = (int)(width / unit);
        wUnit = width / wCount;
        float wCurRoot = wUnit * 0.5f - wRootOfs;

        hRootOfs = height / 2 - hCenter;
        hCount = (int)(height / unit);
        hUnit = height / hCount;
        float hCurRoot = hUnit * 0.5f - hRootOfs;
        grids = new Grid<T>[wCount, hCount];
        for (int i = 0; i < wCount; i++)
        {
            for (int j = 0; j < hCount; j++)
            {
                grids[i, j] = new Grid<T>()
                {
                    wPos = wCurRoot + i * wUnit,
                    hPos = hCurRoot + j * hUnit
                };
            }
        }
        max = grids[0, 0];
    }

    public void Sub(T t)
    {
        if (!dict.TryGetValue(t, out var oldGrid))
        {
            return;
        }

        oldGrid.data.Remove(t);
        dict.Remove(t);
        if (oldGrid == max)
        {
            isRealMax = false;
        }
    }
    /// <summary>
    /// Reads the position at call time, so calling Add again after a move re-files the object. If
    /// the cell is unchanged, Add returns early.
    /// </summary>
    public void Add(T t)
    {
        var newGrid = FindGrid(t.transform.position);
        if (dict.TryGetValue(t, out var oldGrid))
        {
            if (oldGrid == newGrid)
                return;
            dict.Remove(t);
            oldGrid.data.Remove(t);
        }
        newGrid.data.Add(t);
        dict[t] = newGrid;

        if (isRealMax && newGrid.data.Count > maxCount)
        {
            max = newGrid;
            maxCount = newGrid.data.Count;
        }
    }

    public void Clear()
    {
        ForEach((g) => g.data.Clear());
        dict.Clear();
    }

    /// <summary>
    /// The scan starts from the cached max and only switches on a strictly larger count. On a tie
    /// the cached cell is kept; otherwise the first of the tied cells in i-then-j order wins.
    /// </summary>
    public Grid<T> GetMaxGrid()
    {
        if (!isRealMax)
        {
            int newMaxCount = max.data.Count;
            Grid<T> newMax = max;
            ForEach((g) =>
            {
                if (g.data.Count > newMaxCount)
                {
                    newMax = g;
                    newMaxCount = newMax.data.Count;
                }
            });
            max = newMax;
            maxCount = newMaxCount;
        }

        return max;
    }

    public void ForEach(System.Action<Grid<T>> onItem)
    {
        for (int i = 0; i < wCount; i++)
        {
            for (int j = 0; j < hCount; j++)
            {
                onItem(grids[i, j]);
            }
        }
    }

    protected Grid<T> FindGrid(Vector3 v3)
    {
        return FindGrid(v3.x, v3.z);
    }
    /// <summary>
    /// The index is (coordinate + offset) / unit, truncated. With the example above, x = 4.9 gives
    /// cell 2 and x = -5.4 truncates to cell 0. Any x of 5 or more gives index 3, which is outside
    /// the array.
    /// </summary>
    protected Grid<T> FindGrid(float w, float h)
    {
        return grids[
            (int)((w + wRootOfs) / wUnit),
            (int)((h + hRootOfs) / hUnit)];
    }
}
