// Stand-in for uGUI's Mask and Shadow (UnityEngine.UI): a mask clips raycasts to its rectangle; a shadow is only a type.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Mask : UIBehaviour
    {
        [SerializeField] internal bool showMaskGraphic = true;

        internal bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
            => !isActiveAndEnabled || RectTransformUtility.RectangleContainsScreenPoint(transform as RectTransform, screenPoint, eventCamera);
    }

    public class Shadow : UIBehaviour
    {
        [SerializeField] internal Color effectColor = new Color(0f, 0f, 0f, 0.5f);
        [SerializeField] internal Vector2 effectDistance = new Vector2(1f, -1f);
    }
}
