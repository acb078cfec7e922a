// Stand-in for uGUI's ExecuteEvents (UnityEngine.EventSystems): delivers an event to the enabled handlers of a GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        static readonly EventFunction<IPointerClickHandler> s_PointerClick = (h, e) => h.OnPointerClick(Validate(e));
        static readonly EventFunction<IPointerDownHandler> s_PointerDown = (h, e) => h.OnPointerDown(Validate(e));
        static readonly EventFunction<IPointerUpHandler> s_PointerUp = (h, e) => h.OnPointerUp(Validate(e));
        static readonly EventFunction<IBeginDragHandler> s_BeginDrag = (h, e) => h.OnBeginDrag(Validate(e));
        static readonly EventFunction<IDragHandler> s_Drag = (h, e) => h.OnDrag(Validate(e));
        static readonly EventFunction<IEndDragHandler> s_EndDrag = (h, e) => h.OnEndDrag(Validate(e));

        public static EventFunction<IPointerClickHandler> pointerClickHandler => s_PointerClick;
        public static EventFunction<IPointerDownHandler> pointerDownHandler => s_PointerDown;
        public static EventFunction<IPointerUpHandler> pointerUpHandler => s_PointerUp;
        public static EventFunction<IBeginDragHandler> beginDragHandler => s_BeginDrag;
        public static EventFunction<IDragHandler> dragHandler => s_Drag;
        public static EventFunction<IEndDragHandler> endDragHandler => s_EndDrag;

        static PointerEventData Validate(BaseEventData data)
        {
            if (data is PointerEventData p) return p;
            throw new ArgumentException("Invalid type: " + (data == null ? "null" : data.GetType().Name) + " passed to event expecting PointerEventData");
        }

        // Unity's rule: a component gets the event when it implements T and, if a Behaviour, is active and enabled.
        static bool ShouldSend<T>(Component c) => c is T && !c.m_Destroyed && (!(c is Behaviour b) || b.isActiveAndEnabled);

        static List<T> Handlers<T>(GameObject go)
        {
            var list = new List<T>();
            if (go == null || !go.activeInHierarchy) return list;
            foreach (var c in go.components.ToArray())
                if (ShouldSend<T>(c)) list.Add((T)(object)c);
            return list;
        }

        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            var handlers = Handlers<T>(target);
            foreach (var h in handlers)
            {
                try { functor(h, eventData); }
                catch (Exception e) { Debug.LogException(e); }
            }
            return handlers.Count > 0;
        }

        /// <summary>
        /// Unity's ExecuteEvents.CanHandleEvent and GetEventHandler are public, but both are
        /// internal in this stub, so only code in this assembly can call them.
        /// </summary>
        internal static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler => Handlers<T>(go).Count > 0;

        // That object or its nearest ancestor with an enabled T handler.
        internal static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            if (root == null) return null;
            for (var t = root.transform; t != null; t = t.parent)
                if (CanHandleEvent<T>(t.gameObject)) return t.gameObject;
            return null;
        }
    }
}
