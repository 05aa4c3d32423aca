// Stand-in for Unity's UnityEngine.UI.Image: sprite, colour, fill amount and the element's
// RectTransform (sizeDelta), kept but never drawn.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = Color.white;

        public float fillAmount { get; set; } = 1f;

        public RectTransform rectTransform => GetComponent<RectTransform>() ?? gameObject.AddComponent<RectTransform>();
    }
}
