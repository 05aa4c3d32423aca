// Stand-in for TextMesh Pro (TMPro): TextMeshProUGUI keeps its text and colour, never drawn;
// TMP_FontAsset is a named font object.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        public string text { get; set; } = "";

        public Color color { get; set; } = Color.white;
    }

    public class TMP_FontAsset : Object
    {
    }
}
