// Stand-in for Unity's UnityEngine.UI.Text: the label text, font size and colour, kept but never drawn.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; } = "";

        public int fontSize { get; set; } = 14;

        public Color color { get; set; } = new Color(0.196f, 0.196f, 0.196f, 1f);
    }
}
