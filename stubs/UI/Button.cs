// Stand-in for Unity's UnityEngine.UI.Button: only whether it can be pressed (interactable).
namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public bool interactable { get; set; } = true;
    }
}
