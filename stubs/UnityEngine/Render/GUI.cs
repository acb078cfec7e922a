// Stand-in for UnityEngine's IMGUI (GUI, GUISkin, GUIStyle) and Gizmos: nothing is drawn; controls return their input values.
namespace UnityEngine
{
    public sealed class GUIStyle
    {
        public int fontSize;
        public GUIStyle() { }
    }

    public sealed class GUISkin
    {
        public GUIStyle button = new GUIStyle();
        public GUIStyle label = new GUIStyle();
        public GUIStyle textField = new GUIStyle();
        internal GUIStyle box = new GUIStyle();
    }

    public static class GUI
    {
        public static GUISkin skin { get; set; } = new GUISkin();

        public static void Box(Rect position, string text) { }
        public static void Label(Rect position, string text) { }
        /// <summary>
        /// Nothing is drawn and no input is read: Button always returns false, where Unity's
        /// returns true on the frame it is clicked, and Toggle returns the value it is given.
        /// </summary>
        public static bool Button(Rect position, string text) => false;
        public static bool Toggle(Rect position, bool value, string text) => value;
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) => value;
        public static string TextField(Rect position, string text) => text;
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical) => scrollPosition;
        public static void EndScrollView() { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
