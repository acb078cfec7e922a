// Stand-in for uGUI's EventSystem and StandaloneInputModule (UnityEngine.EventSystems): UI raycasts and the input module's press/drag/release rules.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> s_Systems = new List<EventSystem>();

        // The last enabled EventSystem.
        public static EventSystem current
        {
            get
            {
                for (int i = s_Systems.Count - 1; i >= 0; i--)
                {
                    var s = s_Systems[i];
                    if (s == null) { s_Systems.RemoveAt(i); continue; }
                    if (s.isActiveAndEnabled) return s;
                }
                return null;
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            s_Systems.Remove(this);
            s_Systems.Add(this);
        }

        protected override void OnDisable()
        {
            s_Systems.Remove(this);
            base.OnDisable();
        }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            UIFrame.AfterLateUpdate();
            UIFrame.Raycast(eventData.position, raycastResults);
        }

        internal RaycastResult RaycastTop(PointerEventData e)
        {
            var hits = new List<RaycastResult>();
            RaycastAll(e, hits);
            return hits.Count > 0 ? hits[0] : default;
        }

        // StandaloneInputModule's press: pointer-down on the hit (or its ancestors), remembers the click and drag handlers.
        internal PointerEventData PointerDown(Vector2 screenPosition)
        {
            var e = new PointerEventData(this) { position = screenPosition, delta = Vector2.zero };
            var hit = RaycastTop(e);
            e.pointerCurrentRaycast = hit;
            e.pointerPressRaycast = hit;
            e.pressEventCamera = hit.eventCamera;
            e.pressPosition = screenPosition;
            e.eligibleForClick = true;
            e.dragging = false;
            var over = hit.gameObject;
            var pressed = ExecuteEvents.ExecuteHierarchy(over, e, ExecuteEvents.pointerDownHandler);
            if (pressed == null) pressed = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
            e.pointerPress = pressed;
            e.rawPointerPress = over;
            e.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(over);
            return e;
        }

        // A move of the pressed pointer: begins the drag on the first move, then drags.
        internal void PointerMove(PointerEventData e, Vector2 screenPosition)
        {
            e.delta = screenPosition - e.position;
            e.position = screenPosition;
            e.pointerCurrentRaycast = RaycastTop(e);
            if (e.pointerDrag == null) return;
            if (!e.dragging)
            {
                ExecuteEvents.Execute(e.pointerDrag, e, ExecuteEvents.beginDragHandler);
                e.dragging = true;
            }
            if (e.pointerPress != e.pointerDrag)
            {
                ExecuteEvents.Execute(e.pointerPress, e, ExecuteEvents.pointerUpHandler);
                e.eligibleForClick = false;
                e.pointerPress = null;
                e.rawPointerPress = null;
            }
            ExecuteEvents.Execute(e.pointerDrag, e, ExecuteEvents.dragHandler);
        }

        // The release: pointer-up on the pressed object, a click if released over it, end of drag.
        internal void PointerUp(PointerEventData e, Vector2 screenPosition)
        {
            e.delta = screenPosition - e.position;
            e.position = screenPosition;
            var hit = RaycastTop(e);
            e.pointerCurrentRaycast = hit;
            ExecuteEvents.Execute(e.pointerPress, e, ExecuteEvents.pointerUpHandler);
            var clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(hit.gameObject);
            if (e.pointerPress != null && e.pointerPress == clickHandler && e.eligibleForClick)
                ExecuteEvents.Execute(e.pointerPress, e, ExecuteEvents.pointerClickHandler);
            e.eligibleForClick = false;
            e.pointerPress = null;
            e.rawPointerPress = null;
            if (e.pointerDrag != null && e.dragging) ExecuteEvents.Execute(e.pointerDrag, e, ExecuteEvents.endDragHandler);
            e.dragging = false;
            e.pointerDrag = null;
        }

        // A tap at a screen point; returns the top-most object hit (null when nothing was).
        internal GameObject Tap(Vector2 screenPosition)
        {
            var e = PointerDown(screenPosition);
            PointerUp(e, screenPosition);
            return e.pointerPressRaycast.gameObject;
        }

        // A press at from, a move to to in the given number of steps, and the release there.
        internal void Drag(Vector2 from, Vector2 to, int steps = 5)
        {
            var e = PointerDown(from);
            if (steps < 1) steps = 1;
            for (int i = 1; i <= steps; i++) PointerMove(e, Vector2.Lerp(from, to, i / (float)steps));
            PointerUp(e, to);
        }
    }

    public class StandaloneInputModule : UIBehaviour { }
}
