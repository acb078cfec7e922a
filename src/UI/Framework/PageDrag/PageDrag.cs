/*
 * Base component that turns UI drag events into paged scrolling of target. Awake creates a
 * horizontal PageDragtor and subscribes the subclass's OnItemSelect. Init must be called once the
 * children are laid out, so it can measure the item width and jump to curIndex. Drag events are
 * passed on with the pointer delta.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;


public abstract class PageDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public bool isHorizontal;
    public float time = .2f;
    public RectTransform target;
    /// <summary>
    /// Index Init jumps to; out-of-range values, including the default -1, are clamped, so -1
    /// selects the first item.
    /// </summary>
    public int curIndex = -1;


    protected PageDragtor dv;


    private void Awake()
    {
        // Always horizontal; isHorizontal is not consulted.
        dv = new PageDragtorH(target, time);
        dv.onItemSelect += OnItemSelect;
    }


    public void Init()
    {
        // Measures item width before the jump, since QuickMoveTo depends on itemEdge.
        dv.Update();
        dv.QuickMoveTo(curIndex);
    }


    public void OnBeginDrag(PointerEventData e)
    {
        dv.OnBeginDrag(e.delta);
    }


    public void OnDrag(PointerEventData e)
    {
        dv.OnDrag(e.delta);
    }


    public void OnEndDrag(PointerEventData e)
    {
        dv.OnEndDrag();
    }


    protected abstract void OnItemSelect(int index);
}
