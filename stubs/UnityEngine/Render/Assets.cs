// Stand-in for UnityEngine's art assets (Sprite, Texture2D, Font, AudioClip): blank placeholders with their sizes, nothing to draw or play.
namespace UnityEngine
{
    public sealed class Texture2D : Object
    {
        static Texture2D s_White;
        internal int width = 4, height = 4;

        internal Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        public static Texture2D whiteTexture => s_White ?? (s_White = new Texture2D(4, 4) { name = "UnityWhite" });
    }

    public sealed class Sprite : Object
    {
        internal Texture2D texture;
        internal Rect rect = new Rect(0f, 0f, 100f, 100f);
        internal Vector2 pivot = new Vector2(50f, 50f);

        internal Sprite() { }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
            => new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height) };
    }

    public sealed class Font : Object
    {
        internal int size = 14;

        internal Font() { }

        public static Font CreateDynamicFontFromOSFont(string fontname, int size) => new Font { name = fontname ?? "", size = size };
        /// <summary>
        /// Returns a fixed list of two names, unlike Unity, which lists the fonts installed on the
        /// machine.
        /// </summary>
        public static string[] GetOSInstalledFontNames() => new[] { "Arial", "Noto Sans CJK SC" };
    }

    public sealed class AudioClip : Object
    {
        internal float length = 1f;
        internal AudioClip() { }
    }
}
