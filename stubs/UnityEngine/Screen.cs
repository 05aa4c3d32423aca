// Stand-in for Unity's Screen: the display's size in pixels and its dpi, set by the host.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1080;

        public static int height { get; set; } = 1920;

        public static float dpi { get; set; } = 420f;

        internal static void ResetStandIn()
        {
            width = 1080;
            height = 1920;
            dpi = 420f;
        }
    }
}
