// Stand-in for uGUI's BaseEventData, PointerEventData and RaycastResult (UnityEngine.EventSystems).
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        internal readonly EventSystem eventSystem;

        public BaseEventData(EventSystem eventSystem) { this.eventSystem = eventSystem; }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Camera pressEventCamera { get; internal set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
        internal int depth;
        internal int sortingOrder;
        internal float distance;
        internal Vector2 screenPosition;
        internal Camera eventCamera;

        /// <summary>
        /// This stub's text shows only name, depth and sortingOrder, while Unity's also lists
        /// distance, index and more.
        /// </summary>
        public override string ToString() => "Name: " + (gameObject != null ? gameObject.name : "null") + " depth: " + depth + " sortingOrder: " + sortingOrder;
    }
}
