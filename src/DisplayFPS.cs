/*
 * Draws a red frame-time and frame-rate readout in the top-left corner from a smoothed frame time.
 */
using UnityEngine;

public class DisplayFPS : MonoBehaviour
{
	private float deltaTime;

	private void Update()
	{
		// Moves a tenth of the way toward each new frame time: an average of 0.02 and a frame of
		// 0.03 give 0.021.
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
	}

	private void OnGUI()
	{
		int width = Screen.width;
		int height = Screen.height;
		GUIStyle style = new GUIStyle();
		Rect position = new Rect(0f, 0f, width, height * 2 / 100);
		style.alignment = TextAnchor.UpperLeft;
		style.fontSize = height * 7 / 100;
		style.normal.textColor = new Color(1f, 0f, 0f, 1f);
		float milliseconds = deltaTime * 1000f;
		float fps = 1f / deltaTime;
		GUI.Label(position, $"{milliseconds:0.0} ms ({fps:0.} fps)", style);
	}
}
