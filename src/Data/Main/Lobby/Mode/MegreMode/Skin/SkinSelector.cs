/*
 * A page-drag selector over skin items that keeps the item at curIndex highlighted. Init
 * highlights the starting item at once, then after a short delay updates dv and jumps it to that
 * index. Selecting another index moves the highlight across.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinSelector : PageDrag
{
    public SkinSelectItem[] items;

    public void UpdateItems() {
        for (int i = 0; i < items.Length; i++)
        {
            items[i].OnUpdate();
        }
    }

    public void Init(SkinSelectItem[] items,int curIndex) {
        this.items = items;
        this.curIndex = curIndex;
        items[curIndex].HighLightQuick(true);
        Timer.SetTimeOut(_Init, 0.01f); // 一帧刷新 turnPages 塌陷掉 需要两帧 0.01变相等待两帧
    }

    private void _Init() {
        dv.Update();
        dv.QuickMoveTo(curIndex);
    }

    /// <summary>
    /// dv.MoveTo is called for each item whose cfgName matches; if no name matches, nothing moves.
    /// </summary>
    public void MoveTo(string name) {
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].cfgName == name)
            {
                dv.MoveTo(i);
            }
        }
    }

    protected override void OnItemSelect(int index)
    {
        // Reselecting the current index leaves the highlight unchanged.
        if (index==curIndex) 
        {
            return;
        }
        items[curIndex]?.HighLight(false);
        curIndex = index;
        items[curIndex]?.HighLight(true);
    }

}
