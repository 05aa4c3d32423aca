// Stand-in for the BlendModes sprite-effect plug-in (BlendModes.BlendModeEffect and its
// RenderMode): a component that keeps its render mode; nothing is drawn.
using UnityEngine;

namespace BlendModes
{
	public enum RenderMode { SelfWithScreen, Framebuffer, Grab, UnifiedGrab }

	public class BlendModeEffect : MonoBehaviour
	{
		public RenderMode RenderMode { get; set; } = RenderMode.Framebuffer;
	}
}
