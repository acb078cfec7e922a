/*
 * Horizontal PageDragtor: items sit left to right inside target, each as wide as the first child.
 * The reference position comes from target's anchoredPosition and pivot. Drags add only the x part
 * of the delta. Snaps either tween localPosition.x over time or set anchoredPosition.x at once.
 */
using DG.Tweening;
using UnityEngine;


public class PageDragtorH : PageDragtor
{
    private float _leftOfs;
    private Vector2 tempPos;


    public PageDragtorH(RectTransform target, float time) : base(target, time)
    {
    }


    private float GetPivot2Left(RectTransform rt)
    {
        // Signed distance from the pivot to the left edge: width 1000 with pivot 0.5 gives -500.
        return rt.sizeDelta.x * (0 - rt.pivot.x);
    }


    private float GetPivot2Right(RectTransform rt)
    {
        return rt.sizeDelta.x * (1 - rt.pivot.x);
    }


    private float GetPivot2Center(RectTransform rt)
    {
        return rt.sizeDelta.x * (0.5f - rt.pivot.x);
    }


    protected override float GetChildLeft2ParentCenter()
    {
        // Example: anchoredPosition.x of -200, width 1000 and pivot 0.5 give -(-200 - 500) = 700.
        return -(target.anchoredPosition.x + GetPivot2Left(target));
    }


    public override PageDragtor Update()
    {
        _leftOfs = GetPivot2Left(target);
        // Needs at least one child, and every item is treated as being as wide as the first.
        itemEdge = target.GetChild(0).GetComponent<RectTransform>().rect.width;

        maxOfs = target.sizeDelta.x - itemEdge;

        return base.Update();
    }


    protected override void Drag(Vector2 delta)
    {
        // _tempV2.y is never written and stays 0, so vertical pointer movement is ignored.
        _tempV2.x = delta.x;
        target.anchoredPosition += _tempV2;
    }


    protected override void DoMove(float delta)
    {
        // Tweens local x by delta, the same shift DoMoveQuick applies to anchored x.
        st.tween = target.DOLocalMoveX(target.localPosition.x + delta, time);
    }


    protected override void DoMoveQuick(float delta)
    {
        tempPos = target.anchoredPosition;
        tempPos.x += delta;
        target.anchoredPosition = tempPos;
    }
}
