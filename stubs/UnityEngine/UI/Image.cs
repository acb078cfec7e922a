// Stand-in for uGUI's Image (UnityEngine.UI): sprite, fill amount and native size; no pixels.
using System;

namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        [SerializeField] float m_FillAmount = 1f;

        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Math.Clamp(value, 0f, 1f); }

        public override void SetNativeSize()
        {
            if (sprite == null) return;
            var rt = rectTransform;
            rt.anchorMax = rt.anchorMin;
            // Uses the sprite rect's size as is, without Unity's division by pixelsPerUnit.
            rt.sizeDelta = sprite.rect.size;
            SetAllDirty();
        }

        internal float PreferredSize(int axis) => sprite == null ? 0f : axis == 0 ? sprite.rect.width : sprite.rect.height;
    }
}
