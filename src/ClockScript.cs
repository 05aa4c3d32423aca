using UnityEngine;

/// <summary>
/// The run's clock on the Clock object: it starts with the player's first launch, counts PreTime
/// plus the time since timeStart while timerRun, and holds while pitSpeed is 0.
/// </summary>
public class ClockScript : MonoBehaviour
{
	public float timeTotal;
	public float PreTime;
	public float timeStart;
	public bool timerRun;
	public float pitSpeed = 1f;

	PlayerScript player;
	bool stopped;

	void Start()
	{
		player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
		// A run that goes on to the next floor keeps its time; level 0 is a new run.
		if (PlayerPrefs.GetInt("Level") > 0)
		{
			PreTime = PlayerPrefs.GetFloat("TimeScore");
		}
		timeTotal = PreTime;
	}

	void Update()
	{
		if (!timerRun && !stopped && player.started)
		{
			timeStart = Time.time;
			timerRun = true;
		}
		if (timerRun)
		{
			if (pitSpeed == 0)
			{
				// Held: the time so far is banked and the start moves along with now.
				PreTime = timeTotal;
				timeStart = Time.time;
			}
			else
			{
				timeTotal = PreTime + (Time.time - timeStart);
			}
		}
	}

	public void StopTimer()
	{
		if (timerRun && pitSpeed != 0)
		{
			timeTotal = PreTime + (Time.time - timeStart);
		}
		timerRun = false;
		stopped = true;
		PlayerPrefs.SetFloat("TimeScore", timeTotal);
	}
}
