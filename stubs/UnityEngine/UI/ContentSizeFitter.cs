// Stand-in for uGUI's ContentSizeFitter (UnityEngine.UI): sets its rect's size to the layout's minimum or preferred size.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }

        /// <summary>
        /// Plain fields; unlike Unity's properties, setting one does not mark the layout for
        /// rebuild.
        /// </summary>
        public FitMode horizontalFit = FitMode.Unconstrained;
        public FitMode verticalFit = FitMode.Unconstrained;

        internal void SetLayout(int axis)
        {
            var fit = axis == 0 ? horizontalFit : verticalFit;
            var rt = transform as RectTransform;
            if (fit == FitMode.Unconstrained || rt == null) return;
            UIFrame.LayoutSizes(rt, axis, out var min, out var preferred, out _);
            UIFrame.SetSizeWithCurrentAnchors(rt, axis, fit == FitMode.MinSize ? min : preferred);
        }
    }
}
