// Stand-in for uGUI's GridLayoutGroup (UnityEngine.UI): cells from the upper left, filling rows; constraintCount > 0 fixes the columns.
using System;

namespace UnityEngine.UI
{
    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize = new Vector2(100f, 100f);
        public Vector2 spacing = Vector2.zero;
        /// <summary>
        /// Any constraintCount above zero fixes the column count here. Unity fixes the columns only
        /// under its FixedColumnCount constraint, and this stub has no start corner, start axis or
        /// row-count constraint.
        /// </summary>
        public int constraintCount;

        internal bool fixedColumns => constraintCount > 0;

        int FlexibleCount(float available, float cell, float space, int pad)
            => cell + space <= 0f ? int.MaxValue : Math.Max(1, (int)Math.Floor((available - pad + space + 0.001f) / (cell + space)));

        internal override void CalcSizes(int axis, out float min, out float preferred, out float flexible)
        {
            int n = rectChildren.Count;
            flexible = -1f;
            if (axis == 0)
            {
                int minCols = fixedColumns ? constraintCount : 1;
                int prefCols = fixedColumns ? constraintCount : (int)Math.Ceiling(Math.Sqrt(n));
                min = padding.horizontal + (cellSize.x + spacing.x) * minCols - spacing.x;
                preferred = padding.horizontal + (cellSize.x + spacing.x) * prefCols - spacing.x;
                return;
            }
            int cols = fixedColumns ? constraintCount : FlexibleCount(rectTransform.rect.width, cellSize.x, spacing.x, padding.horizontal);
            int rows = fixedColumns ? (int)Math.Ceiling(n / (float)constraintCount - 0.001f) : (int)Math.Ceiling(n / (float)cols);
            min = preferred = padding.vertical + (cellSize.y + spacing.y) * rows - spacing.y;
        }

        internal override void SetLayout(int axis)
        {
            var children = rectChildren;
            if (axis == 0)
            {
                // Unity sets the cell sizes with the horizontal pass and the positions with the vertical one.
                foreach (var rt in children)
                {
                    if (rt.anchorMin != Vector2.up) rt.anchorMin = Vector2.up;
                    if (rt.anchorMax != Vector2.up) rt.anchorMax = Vector2.up;
                    if (rt.sizeDelta != cellSize) rt.sizeDelta = cellSize;
                }
                return;
            }
            int n = children.Count;
            if (n == 0) return;
            var size = rectTransform.rect.size;
            int cellsX, cellsY = 1;
            if (fixedColumns)
            {
                cellsX = constraintCount;
                if (n > cellsX) cellsY = n / cellsX + (n % cellsX > 0 ? 1 : 0);
            }
            else
            {
                cellsX = FlexibleCount(size.x, cellSize.x, spacing.x, padding.horizontal);
                cellsY = FlexibleCount(size.y, cellSize.y, spacing.y, padding.vertical);
            }
            int perRow = cellsX;
            int actualX = ClampInt(cellsX, 1, n);
            int actualY = ClampInt(cellsY, 1, (int)Math.Ceiling(n / (float)perRow));
            var required = new Vector2(actualX * cellSize.x + (actualX - 1) * spacing.x, actualY * cellSize.y + (actualY - 1) * spacing.y);
            var start = new Vector2(GetStartOffset(0, required.x), GetStartOffset(1, required.y));
            for (int i = 0; i < n; i++)
            {
                int x = i % perRow, y = i / perRow;
                SetChildAlongAxis(children[i], 0, start.x + (cellSize.x + spacing.x) * x, cellSize.x);
                SetChildAlongAxis(children[i], 1, start.y + (cellSize.y + spacing.y) * y, cellSize.y);
            }
        }

        static int ClampInt(int v, int min, int max) => v < min ? min : v > max ? max : v;
    }
}
