// Stand-in for Unity's RectTransform, reduced to the size a UI element asks for (sizeDelta).
// Here it is an extra component beside the object's Transform, found or added by Image.rectTransform.
namespace UnityEngine
{
    public class RectTransform : Component
    {
        public Vector2 sizeDelta { get; set; }
    }
}
