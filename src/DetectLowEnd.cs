/*
 * Measures the frame rate for three seconds, starting one second after the scene starts, on at
 * most three runs unless the device has already been flagged. A one-second average under 30 fps
 * marks the shared data as low-end and loads the dungeon scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DetectLowEnd : MonoBehaviour
{
	private int m_frameCounter;

	private float m_timeCounter;

	private float m_refreshTime = 1f;

	private float m_lastFramerate;

	private int numbCheck;

	private bool checking;

	private DataScript data;

	private void Start()
	{
		data = GameObject.FindGameObjectWithTag("gameData").GetComponent<DataScript>();
		if (!data.lowEndDevice && data.numbCheckLowEnd < 3)
		{
			data.numbCheckLowEnd++;
			StartCoroutine(CoStart());
		}
	}

	private System.Collections.IEnumerator CoStart()
	{
		yield return new WaitForSeconds(1f);
		checking = true;
		yield return new WaitForSeconds(3f);
		checking = false;
	}

	private void Update()
	{
		if (!checking)
		{
			return;
		}
		if (m_timeCounter < m_refreshTime)
		{
			m_timeCounter += Time.deltaTime;
			m_frameCounter++;
			return;
		}
		// Frames counted over about one second, divided by the elapsed time: 45 frames in 1.02 s
		// gives 44.1 fps.
		m_lastFramerate = m_frameCounter / m_timeCounter;
		m_frameCounter = 0;
		m_timeCounter = 0f;
		numbCheck++;
		if (!(m_lastFramerate >= 30f))
		{
			data.lowEndDevice = true;
			SceneManager.LoadScene("Infinite_Dungeon");
		}
	}
}
