// Stand-in for Unity's immediate-mode GUI: GUI.Label keeps the last label drawn (position, text,
// style) for the host to read; GUIStyle holds alignment, font size and text colour.
namespace UnityEngine
{
    public static class GUI
    {
        /// <summary>Host-facing: the text of the last label drawn, or null.</summary>
        public static string lastLabelText { get; private set; }

        public static Rect lastLabelPosition { get; private set; }

        public static GUIStyle lastLabelStyle { get; private set; }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            lastLabelPosition = position;
            lastLabelText = text;
            lastLabelStyle = style;
        }

        internal static void ResetStandIn()
        {
            lastLabelText = null;
            lastLabelPosition = default;
            lastLabelStyle = null;
        }
    }

    public class GUIStyle
    {
        public TextAnchor alignment { get; set; }

        public int fontSize { get; set; }

        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
    }

    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight,
    }
}
