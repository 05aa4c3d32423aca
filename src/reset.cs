/*
 * Runs the level flow around the player: pausing and resuming, advancing or wiping saved progress,
 * keeping the best score, and leaving for the menu or restarting the tower. Start caches
 * components by tag and reads the saved level, so the other methods rely on it having run.
 * Progress is stored in PlayerPrefs and takes effect when the active scene reloads. The paused
 * flag ties PauseGame, UnPauseGame, StopPause and Update together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Facebook.Unity;
using Facebook;

public class reset : MonoBehaviour {

	public GameObject Banner;
	public GameObject PauseScreen;
	public GameObject bannerStart;
	public int level;
	public GameObject FloorProgress;
	GameObject EventSyst;
	GameObject exit;
	/// <summary>
	/// When true, Resetet wipes the run; when false, it advances one level.
	/// </summary>
	public bool BUTTON;
	int lvl;
	public int DiamondValue;

	DataScript data;
	AudioSource audioAmbiance;
	MenuSounds menuSounds;

	bool paused;
	Camera cam;
	public LayerMask uiMask;
	PlayerScript playerScript;

	public void ShowRateTheGame() {
		NativeReviewRequest.RequestReview ();
	}

	void OnApplicationPause(bool pause) {
		// Only pauses when the start banner is hidden, so leaving the app before play begins
		// changes nothing.
		if (pause && bannerStart.activeSelf == false) {
			pause = false;
			PauseGame ();
		} 
	}

	public void PauseGame () {
		// Refuses while paused is still true, which includes the 0.1 s after an unpause.
		if (playerScript.health > 0 && playerScript.fall == false && playerScript.enabled == true && paused == false && playerScript.started == true) {
			paused = true;
			menuSounds.PlayPauseSound ();
			audioAmbiance.Pause ();
			audioAmbiance.volume = 0f;
			Time.timeScale = 0;
			PauseScreen.SetActive (true);
		}
	}

	public void UnPauseGame () {
		menuSounds.PlayUnPauseSound ();
		audioAmbiance.UnPause ();
		audioAmbiance.volume = 0.13f;
		Time.timeScale = 1;
		// Shifts the panel's first child 200 units left before hiding it.
		PauseScreen.transform.GetChild (0).position += new Vector3 (-200, 0, 0);
		PauseScreen.SetActive (false);
		StartCoroutine (StopPause ());
	}

	IEnumerator StopPause() {
		// Realtime wait, so the delay does not depend on the time scale.
		yield return new WaitForSecondsRealtime (0.1f);
		paused = false;
	}

	// Use this for initialization
	void Start () {
		data = GameObject.FindGameObjectWithTag ("gameData").GetComponent<DataScript> ();
		audioAmbiance = GameObject.FindGameObjectWithTag ("AudioAmbiance").GetComponent<AudioSource> ();
		menuSounds = GameObject.FindGameObjectWithTag ("MenuSounds").GetComponent<MenuSounds> ();
		playerScript = GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerScript> ();
		cam = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<Camera> ();
		
		// Read once, so every Resetet call in this scene writes the same next level.
		lvl = PlayerPrefs.GetInt ("Level");
		EventSyst = GameObject.FindGameObjectWithTag ("EventSystem");
	}

	public void Resetet () {
		if (BUTTON) {
			PlayerPrefs.SetInt ("Health", 0);
			PlayerPrefs.SetInt ("Level", 0);
			PlayerPrefs.SetFloat ("TimeScore", 0);
			PlayerPrefs.SetInt ("Continue", 0);
			Time.timeScale = 1;
			SceneManager.LoadScene (SceneManager.GetActiveScene ().name);
		//restart Level 0 
		} else {
			// With lvl 3 saved at Start, level 4 is stored before the reload.
			PlayerPrefs.SetInt ("Level", lvl + 1);
			SceneManager.LoadScene (SceneManager.GetActiveScene ().name);
		}

	}

	public void FinalScore() {
		DataScript dataScript = GameObject.FindGameObjectWithTag ("gameData").GetComponent<DataScript> ();
		int score;
		int scoreDisplay;

		score = dataScript.BestScore;
		scoreDisplay = GameObject.FindGameObjectWithTag ("Generation").GetComponent<HighScore> ().scoreDisplay;

		// Keeps the larger value and saves only when it improves: best 40 and display 55 saves 55;
		// display 30 leaves 40.
		if (score < scoreDisplay)
		{
			score = scoreDisplay;
			dataScript.BestScore = score;
			dataScript.Save ();
		}
	}

	public void BackToMenu (int shop) {
		if (playerScript.started == true) {
			// Disabling the event system blocks further UI input during the transition.
			GameObject.FindGameObjectWithTag ("EventSystem").SetActive(false);
			data.goToShop = shop;
			StartCoroutine (CoBackToMenu());
		}
	}

	IEnumerator CoBackToMenu()
	{
		// WaitForSeconds uses scaled time, so with a time scale of 0 the wait below would never
		// end.
		Time.timeScale = 1;
		Everyplay.StopRecording ();
		exit = GameObject.FindGameObjectWithTag ("Transition").transform.GetChild (0).gameObject;
		// Toggled off then on, so the transition object is freshly enabled even if it was already
		// active.
		if (exit.activeSelf) {
			exit.SetActive(false);
		}
		exit.SetActive(true);
		yield return new WaitForSeconds(2.5f);
		SceneManager.LoadScene ("SettingsMenu");
	}

	public void BackToBottom () {
		GameObject.FindGameObjectWithTag ("EventSystem").SetActive(false);
		StartCoroutine (CoBackToBottom());
		PlayerPrefs.SetInt ("TowerRate", PlayerPrefs.GetInt("TowerRate")+1);
		// Requests a review on every twentieth call: counts 20, 40, 60 and so on.
		if (PlayerPrefs.GetInt ("TowerRate") % 20 == 0){
	    	ShowRateTheGame();
		}
	}

	IEnumerator CoBackToBottom()
	{
		Time.timeScale = 1;
		Everyplay.StopRecording ();
		PlayerPrefs.SetInt ("Health", 0);
		PlayerPrefs.SetInt ("HealthTemp", 0);
		PlayerPrefs.SetInt ("Continue", 0);
	
		if (PlayerPrefs.GetInt ("CharaRandom") > 0) {
			// Random.Range with ints excludes the upper bound, so the index stays within the list.
			PlayerPrefs.SetInt ("CharaCount", data.NumbCharaUnlocked [Random.Range (0, data.NumbCharaUnlocked.Count)]);
		}
		if (PlayerPrefs.GetInt ("WeaponRandom") > 0) {
			PlayerPrefs.SetInt ("SwordCount", data.NumbWeaponUnlocked [Random.Range (0, data.NumbWeaponUnlocked.Count)]);
			// Swords 31 to 35 map to shields 2 to 6, and 27 maps to 7; 27 is tested before the
			// catch-all for 24 and above, which gives 1; anything lower gives 0.
			if (PlayerPrefs.GetInt ("SwordCount") == 31) {
				PlayerPrefs.SetInt ("ShieldCount", 2);
			} else if (PlayerPrefs.GetInt ("SwordCount") == 32) {
				PlayerPrefs.SetInt ("ShieldCount", 3);
			} else if (PlayerPrefs.GetInt ("SwordCount") == 33) {
				PlayerPrefs.SetInt ("ShieldCount", 4);
			} else if (PlayerPrefs.GetInt ("SwordCount") == 34) {
				PlayerPrefs.SetInt ("ShieldCount", 5);
			} else if (PlayerPrefs.GetInt ("SwordCount") == 35) {
				PlayerPrefs.SetInt ("ShieldCount", 6);
			} else if (PlayerPrefs.GetInt ("SwordCount") == 27) {
				PlayerPrefs.SetInt ("ShieldCount", 7);
			} else if (PlayerPrefs.GetInt ("SwordCount") >= 24) {
				PlayerPrefs.SetInt ("ShieldCount", 1);
			} else {
				PlayerPrefs.SetInt ("ShieldCount", 0);
			}
		}

		exit = GameObject.FindGameObjectWithTag ("Transition").transform.GetChild (0).gameObject;
		exit.SetActive (true);
		GameObject.FindGameObjectWithTag ("AdvertScript").GetComponent<AdvertScript> ().InterstitialFunction ();
		yield return new WaitForSeconds(0.39f);
		SceneManager.LoadScene (SceneManager.GetActiveScene().name);
	}

	void Update () {
		if (Input.GetMouseButtonDown (0) && paused && Time.timeScale == 0) {
			// A short rightward ray against uiMask tests whether the click landed on pause UI.
			RaycastHit2D hit = Physics2D.Raycast (cam.ScreenToWorldPoint (Input.mousePosition), Vector2.right, 0.1f, uiMask);
			
			// A click outside that UI resumes the game.
			if (!hit) {
				UnPauseGame ();
			}
		}
		
		if (Time.timeScale == 0 && Input.GetKeyDown (KeyCode.Escape)) {
			UnPauseGame ();
		} else if (Input.GetKeyDown(KeyCode.Escape) && Banner.activeSelf == true && EventSyst.activeSelf == true)
		{
			Application.Quit();
		}
	}

	void OnCollisionEnter2D(Collision2D coll) {
		// Touching the player applies Resetet in whichever mode BUTTON selects.
		if (coll.transform.tag == "Player")
		// Start Level
		{
			Resetet ();
		}
	}

}
