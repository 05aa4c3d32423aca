using UnityEngine;
using BlendModes;

/**
 * This script changes the render mode of the BlendModeEffect from framebuffer to grab.
 * **/
public class BlendModeToGrab : MonoBehaviour {

	public bool deactivateBlend;
	public Material spriteDefault;
	public Sprite spriteAndroid;
	public Color newColor;
	static DataScript data;

	// Use this for initialization
	void Start () {
		// Switches the blend effect to grab mode for every device before the low-end check.
		GetComponent<BlendModeEffect> ().RenderMode = RenderMode.Grab; //change rendermode of BlendModeEffect component attached to the sprite to "grab" instead of Framebuffer/Legacy

		// Shared across instances, so the data object is looked up once.
		if (data == null) {
			data = GameObject.FindGameObjectWithTag ("gameData").GetComponent<DataScript> ();
		}
		if (data.lowEndDevice) {
			// On low-end devices, flagged sprites fall back to a plain material; all others are
			// hidden entirely.
			if (deactivateBlend) {
				GetComponent<BlendModeEffect> ().enabled = false;
				GetComponent<SpriteRenderer> ().material = spriteDefault;
				if (spriteAndroid != null) {
					GetComponent<SpriteRenderer> ().sprite = spriteAndroid;
					GetComponent<SpriteRenderer> ().color = newColor;
				}
			} else {
				gameObject.SetActive (false);
			}
				
		}
	}

}
