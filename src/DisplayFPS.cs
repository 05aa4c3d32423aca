using UnityEngine;

public class DisplayFPS : MonoBehaviour
{
	private float deltaTime;

	private void Update()
	{
		// Exponential moving average with a 0.1 weight, which smooths single-frame spikes.
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
	}

	private void OnGUI()
	{
		int width = UnityEngine.Screen.width;
		int height = UnityEngine.Screen.height;
		GUIStyle gUIStyle = new GUIStyle();
		// The label rectangle is only 2% of screen height while the font is 7%. GUI.Label does not
		// clip by default, so the text still shows.
		Rect position = new Rect(0f, 0f, width, height * 2 / 100);
		gUIStyle.alignment = TextAnchor.UpperLeft;
		gUIStyle.fontSize = height * 7 / 100;
		gUIStyle.normal.textColor = new Color(1f, 0f, 0f, 1f);
		float num = deltaTime * 1000f;
		float num2 = 1f / deltaTime;
		string text = $"{num:0.0} ms ({num2:0.} fps)";
		GUI.Label(position, text, gUIStyle);
	}
}
