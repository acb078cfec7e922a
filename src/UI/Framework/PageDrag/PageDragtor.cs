/*
 * Drives page snapping. While dragging, the content follows the pointer; on release it snaps to
 * the item at the reference point and raises onItemSelect with that item's index. Position is
 * measured as cl2pc, the distance from the content's left edge to the reference point. Item i is
 * centred when cl2pc equals i * itemEdge + itemEdge / 2. Subclasses supply the axis-specific
 * measuring, dragging and moving. Update must run after item sizes are known and before any move.
 */
using DG.Tweening;
using System;
using UnityEngine;


public abstract class PageDragtor
{
    public event Action<int> onItemSelect;

    protected float totleDelta;
    protected float time;
    protected float itemEdge, maxOfs;
    protected float harfItemEdge;
    protected RectTransform target, parent;

    protected Vector2 _tempV2;

    protected SingleTweener st = new SingleTweener();


    public PageDragtor(RectTransform target, float time)
    {
        this.target = target;
        this.time = time;

        parent = target.parent.GetComponent<RectTransform>();
    }


    public virtual PageDragtor Update()
    {
        // Subclasses set itemEdge before calling this base method.
        harfItemEdge = itemEdge * 0.5f;
        return this;
    }


    public void OnBeginDrag(Vector2 delta)
    {
        // Disposes the snap tween held in st before the drag moves the content.
        st.Dispose();
        Drag(delta);
    }


    public void OnDrag(Vector2 delta)
    {
        Drag(delta);
    }


    public void OnEndDrag()
    {
        float cl2pc = GetChildLeft2ParentCenter();
        // Truncation picks the item whose span holds the reference point: itemEdge 200 and cl2pc
        // 450 give index 2.
        int i = (int)(cl2pc / itemEdge);

        MoveTo(i, cl2pc);

        totleDelta = 0;
    }


    public void QuickMoveTo(int i)
    {
        st.Dispose();
        // Same target as MoveTo, but applied at once instead of tweened.
        MoveToQuick(i, GetChildLeft2ParentCenter());
    }


    public void MoveTo(int i)
    {
        st.Dispose();
        MoveTo(i, GetChildLeft2ParentCenter());
    }


    private void MoveTo(int i, float cl2pc)
    {
        // Clamping makes the first and last items the limits for drags past either end.
        i = Mathf.Clamp(i, 0, target.childCount - 1);
        // Example: itemEdge 200 and i 2 give ems 500; with cl2pc 450, d is -50, which moves the
        // content left so item 2 reaches the reference point.
        float ems = i * itemEdge + harfItemEdge;
        float d = cl2pc - ems;

        DoMove(d);
        onItemSelect?.Invoke(i);
    }


    private void MoveToQuick(int i, float cl2pc)
    {
        i = Mathf.Clamp(i, 0, target.childCount - 1);
        float ems = i * itemEdge + harfItemEdge;
        float d = cl2pc - ems;

        DoMoveQuick(d);
        onItemSelect?.Invoke(i);
    }


    protected abstract float GetChildLeft2ParentCenter();
    protected abstract void Drag(Vector2 delta);
    protected abstract void DoMove(float delta);
    protected abstract void DoMoveQuick(float delta);
}
