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
                // This stub returns the most recently enabled system, while Unity returns the
                // first system in its list.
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
    }

    /// <summary>
    /// This stub's module is empty, while Unity's reads pointer and key input and sends UI events.
    /// </summary>
    public class StandaloneInputModule : UIBehaviour { }
}
