// Stand-in for UnityEngine.Screen: a fixed portrait phone screen (750x1334) the host may change.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; internal set; } = 750;
        public static int height { get; internal set; } = 1334;
    }
}
