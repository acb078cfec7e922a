/*
 * Passes pointer and drag events that land on this UI object through to an object beneath it. Each
 * pointer event raycasts all UI at the pointer and skips the first two hits and the object the
 * input module currently points at. It then sends the event to the first remaining hit. A drag
 * picks its target at begin drag, which must have an IDragHandler, and keeps it in dragGo. Drag
 * and end drag go to that target until end drag clears it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MaskThrough : MonoBehaviour, IPointerClickHandler, IEventSystemHandler, IPointerDownHandler, IPointerUpHandler, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    /// <summary>
    /// Target picked at begin drag; null while no drag is being routed.
    /// </summary>
    GameObject dragGo;

    public void OnPointerDown(PointerEventData eventData) {
        PassEvent(eventData, ExecuteEvents.pointerDownHandler);
    }

    public void OnPointerUp(PointerEventData eventData) {
        
        PassEvent(eventData, ExecuteEvents.pointerUpHandler);
    }

    public void OnPointerClick(PointerEventData eventData) {

        PassEvent(eventData, ExecuteEvents.pointerClickHandler);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        PassEventBeginDrag(eventData, ExecuteEvents.beginDragHandler);
    }
    public void OnDrag(PointerEventData eventData)
    {
        PassEventDrag(eventData, ExecuteEvents.dragHandler);
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        PassEventEndDrag(eventData, ExecuteEvents.endDragHandler);
    }

    public void PassEvent<T>(PointerEventData data, ExecuteEvents.EventFunction<T> function)
    where T : IEventSystemHandler {
        var list = new List<RaycastResult>();
        EventSystem.current.RaycastAll(data, list);    // 由点击位置向屏幕发射射线

        GameObject currentInputModuleGameObject = data.pointerCurrentRaycast.gameObject; // 当前的射线检测到的物体

        // The loop starts at index 2, so the first two raycast hits are never targets. Only the
        // first qualifying hit gets the event before the method returns. With fewer than three
        // hits, nothing is sent.
        for (int i = 2; i < list.Count; i++)        // 排除UI+BackGroundRaycast 排除 射线检测列表中当前Input模块检测模块的物体
        {
            if (currentInputModuleGameObject != list[i].gameObject)
            {
                ExecuteEvents.Execute(list[i].gameObject, data, function);
                return;
            }
        }
    }

    public void PassEventBeginDrag<T>(PointerEventData data, ExecuteEvents.EventFunction<T> function)
    where T : IEventSystemHandler
    {
        var list = new List<RaycastResult>();
        EventSystem.current.RaycastAll(data, list);    // 由点击位置向屏幕发射射线

        GameObject currentInputModuleGameObject = data.pointerCurrentRaycast.gameObject; // 当前的射线检测到的物体

        for (int i = 2; i < list.Count; i++)        // 排除UI+BackGroundRaycast 排除 射线检测列表中当前Input模块检测模块的物体
        {
            if (currentInputModuleGameObject != list[i].gameObject)
            {
                // A hit is chosen only if it has an IDragHandler, so later drag events have a
                // handler to reach.
                var handler = list[i].gameObject.GetComponent<IDragHandler>();
                if ( handler!=null) { // 必须找到drag的处理者
                    dragGo = list[i].gameObject;
                    ExecuteEvents.Execute(dragGo, data, function);
                    return;
                }
            }
        }
    }

    public void PassEventDrag<T>(PointerEventData data, ExecuteEvents.EventFunction<T> function)
    where T : IEventSystemHandler
    {
        // Drag events are dropped when begin drag found no target.
        if (dragGo)
        {
            ExecuteEvents.Execute(dragGo, data, function);
        }
    }
    public void PassEventEndDrag<T>(PointerEventData data, ExecuteEvents.EventFunction<T> function)
    where T : IEventSystemHandler
    {
        ExecuteEvents.Execute(dragGo, data, function);
        // Cleared so the next drag must choose its target again.
        dragGo = null;
    }

}
