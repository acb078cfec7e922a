// Stand-in for uGUI's Text (UnityEngine.UI): the string and its font settings; sizes are estimated, nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        public string text = "";
        public Font font;
        public int fontSize = 14;
        public TextAnchor alignment = TextAnchor.UpperLeft;
        public HorizontalWrapMode horizontalOverflow = HorizontalWrapMode.Wrap;
        public VerticalWrapMode verticalOverflow = VerticalWrapMode.Truncate;

        // A rough preferred size: CJK characters one em wide, others about half, lines 1.15 em high.
        internal float PreferredSize(int axis)
        {
            if (string.IsNullOrEmpty(text)) return 0f;
            float fs = fontSize > 0 ? fontSize : 14;
            var lines = text.Split('\n');
            if (axis == 0)
            {
                float w = 0f;
                foreach (var l in lines) w = System.Math.Max(w, LineWidth(l, fs));
                return w;
            }
            var rt = rectTransform;
            float wrap = horizontalOverflow == HorizontalWrapMode.Wrap && rt != null ? rt.rect.width : 0f;
            int count = 0;
            foreach (var l in lines)
            {
                float lw = LineWidth(l, fs);
                count += wrap > 0f && lw > wrap ? (int)System.Math.Ceiling(lw / wrap) : 1;
            }
            return count * fs * 1.15f;
        }

        static float LineWidth(string line, float fs)
        {
            float w = 0f;
            foreach (var ch in line) w += ch >= 0x2E80 ? fs : fs * 0.55f;
            return w;
        }
    }
}
