/*
 * Drives the game-over screen. OnEnable reads the score and decides whether a continue is offered.
 * Start then launches the Continue countdown only if continueEnded is still false, so the order
 * OnEnable-then-Start matters. When no continue is offered, YouDead runs directly. It waits for a
 * tap or 1.5 s, reports scores through SendScore, shows the menu and either the prize button or
 * the ad chest button, and logs a Game_over event. OneMoreTry revives the player: it stops the
 * countdown, records the continue in PlayerPrefs, repositions the pit and player below the camera,
 * restarts the clock and disables this component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Facebook.Unity;

using UnityEngine.Analytics;


public class OverGame : MonoBehaviour
{
	int medalMinus;
	public SpriteRenderer IphoneXHide;
	/// <summary>
	/// Vertical offset added to the hidden score panel's y and subtracted twice from the button
	/// rows' y.
	/// </summary>
	public float IphoneXFix;
	bool continueRunning;
	bool continueEnded;
	int score;
	int distance;
	int best;
	int bestWeekly;
	int ScoreTower;
	int ScoreFloor;
	public int hideScore;
	public GameObject moneyScore;
	public GameObject banner;
	public Button continueButton;
	public GameObject reviveAnim;
	public GameObject movingPit;
	public HealthScript healthPlayer;
	GameObject exit;
	public OpacityUp opa;
	AudioAmbiance AAS;

	public Text Timer;
	public GameObject newBest;
	public GameObject dailyBestStars;
	public Animator bestAnim;
	public TextMeshProUGUI bestscore;
	public TextMeshProUGUI bestscoreChild;
	public TextMeshProUGUI scoreTxt;
	/// <summary>
	/// ReduceTimer subtracts 1 before displaying, so the first number shown is 5.
	/// </summary>
	int timerTime = 6;
	bool dead;
	ClockScript clockScript;

	bool showscreen;
	DataScript data;
	public LeaderboardScript leaderboardScript;
	public GameObject DiamondContinueButton;
	public GameObject AdContinueButton;
	int continueUsedAnalytics;
	bool continueUsed;

	public GameObject GetAPrizeButton;
	public OpenGoldChestAd openAdChestScript;
	public RecordingScript record;
	public GameObject menuButtons;
	#region TUTO
	public bool tuto;
	public GameObject tutoArrowObj;
	#endregion

	#region AD
	public bool watchedAd;

	#endregion
	public void OpenGoldChest()
    {
		openAdChestScript.OpenChest();
    }

	public GameObject UnlockBoardprefab;

	GameObject UnlockBoard;

	/// <summary>
	/// The first call creates the board under the scene root at local z 100. Later calls only
	/// re-show its first child, and turn off the EventSystem, when that child is hidden.
	/// </summary>
	public void GetUnlockBoard()
    {
        if (UnlockBoard == null)
        {
			UnlockBoard = Instantiate(UnlockBoardprefab, Vector3.zero, Quaternion.identity);
			UnlockBoard.transform.parent = transform.root;
			UnlockBoard.transform.localPosition = new Vector3(0, 0, 100);
		}
        else
        {
            if (!UnlockBoard.transform.GetChild(0).gameObject.activeSelf)
            {
				GameObject.FindGameObjectWithTag("EventSystem").SetActive(false);
				UnlockBoard.transform.GetChild(0).gameObject.SetActive(true);
			}
        }
    }

    /// <summary>
    /// Counterpart of ShowAdButton: hides the parent object that holds the ad chest.
    /// </summary>
    public void HideAdRewardButton()
    {
		if(openAdChestScript.transform.parent != null)
        {
			openAdChestScript.transform.parent.gameObject.SetActive(false);
        }
    }

	public bool AllCharaWeaponAreBought;
	/// <summary>
	/// Sets AllCharaWeaponAreBought only when entries 0 to 35 of both unlock arrays are true. It
	/// stops at the first locked entry. YouDead uses the flag to withhold the prize button.
	/// </summary>
	IEnumerator CheckAvailability()
    {
		
        for (int i =0; i < 36; i++)
        {
            if (!data.CharactersUnlocked[i]) yield break;
            if (!data.WeaponUnlocked[i]) yield break;
        }
		AllCharaWeaponAreBought = true;         
    }

	void Start()
	{
		if(Screen.height/Screen.width <1.7) IphoneXFix =0;
		GameObject ClockFind;
		ClockFind = GameObject.FindGameObjectWithTag("Clock");
		if (!continueEnded)
		{
			StartCoroutine("Continue");
		}
		clockScript = ClockFind.GetComponent<ClockScript>();
		StartCoroutine(CheckAvailability());
	
	}
	/// <summary>
	/// Updates the quest score and the best-score labels. It reports a new best or a new distance
	/// record to the leaderboard and saves each record at once.
	/// </summary>
	void SendScore()
	{
		GameObject.FindGameObjectWithTag("Generation").GetComponent<HighScore>().SetQuestScore(false);
		if (best < score)
		{
			bestscore.text = Language.Get("NEW_BEST");
			bestscoreChild.text = Language.Get("NEW_BEST");
			best = score;
			data.BestScore = best;
			data.DailyBestScore = score;
			leaderboardScript.ReportScore(best, "Super_Tower_Best_Score");
			data.Save();
			bestAnim.enabled = true;
			dailyBestStars.SetActive(true);
			
			newBest.SetActive(true);
		}
		else
		{
			// This branch handles a run that is not an all-time best but is at least today's best.
			// For example, best 500, daily 300 and score 400 gives 400 > 300/3, so the run becomes
			// the daily best. Otherwise the label falls back to the all-time best.
			if (data.DailyBestScore <= score && best != score)
            {
				if ((score > (data.DailyBestScore /3)) || score > 2000)
				{
					print("dailyBest");
					bestscore.text = Language.Get("DAILY_BEST");
					bestscoreChild.text = Language.Get("DAILY_BEST");
					data.DailyBestScore = score;
					data.Save();
					bestAnim.enabled = true;
					dailyBestStars.SetActive(true);
				}
				else if (best != score)
				{
					bestscore.text = Language.Get("BEST_SCORE").Replace("{0}", best.ToString());
					bestscoreChild.text = Language.Get("BEST_SCORE").Replace("{0}", best.ToString());
				}
			}
			else if (best != score)
            {
				bestscore.text = Language.Get("BEST_SCORE").Replace("{0}", best.ToString());
				bestscoreChild.text = Language.Get("BEST_SCORE").Replace("{0}", best.ToString());
			
			}
		
		}

		// Distance is tracked separately from score, so a short, high-scoring run and a long run
		// can each set their own record.
		if (data.BestDistance < distance)
		{
			data.BestDistance = distance;
			leaderboardScript.ReportScore(distance, "Super_Tower_Max_Distance");
			data.Save();
		}
		scoreTxt.text = score.ToString();
		scoreTxt.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = score.ToString();
	}
	/// <summary>
	/// Looks the data up again because this runs from OnEnable, which Unity calls before Start.
	/// </summary>
	void GetScore()
	{
		data = GameObject.FindGameObjectWithTag("gameData").GetComponent<DataScript>();
		best = data.BestScore;
		score = GameObject.FindGameObjectWithTag("Generation").GetComponent<HighScore>().scoreDisplay;
		distance = GameObject.FindGameObjectWithTag("Generation").GetComponent<HighScore>().distance;
	}

	private void OnEnable()
	{
		// Touch controls are turned off so the game-over screen's taps do not steer the player.
		GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>().touchControl.SetActive(false);
		AAS = GameObject.FindGameObjectWithTag("AudioAmbiance").GetComponent<AudioAmbiance>();
        if (tuto)
        {
			// In the tutorial, a player who dies below y = 32 (8 * 4) is revived immediately. A
			// player who dies higher ends tutorial mode and gets the normal game-over flow.
			if (GameObject.FindGameObjectWithTag("Player").transform.position.y < (8 * 4))
			{
				OneMoreTry();
			}
			else
            {
				tuto = false;
            }
		}


		GetScore();
		if (tuto == false)
		{
			AAS.VolDown(0.01f, 0.001f);
        }

		// continueEnded true means the continue countdown is skipped and the final screen is shown
		// straight away.
		if(PlayerPrefs.GetInt("Continue") > 0||!data.FirstDailyChest)
        {
			continueEnded = true;
		}
		// No continue is offered without a loaded rewarded video or after an ad was already
		// watched. Otherwise the offer is logged as an Ad_offered event.
		if (!(IronSource.Agent.isRewardedVideoAvailable()) || watchedAd)
        {
			continueEnded = true;
        }
		else
        {
			SendAdPresentedEvent(AdvertScript.AD_REWARD_CONTINUE);
		}
		// The free first continue overrides the earlier checks and swaps the ad button for the
		// diamond button.
		if (!data.FirstContinueUsed && data.FirstDailyChest)
		{
			DiamondContinueButton.SetActive(true);
			AdContinueButton.SetActive(false);
			continueEnded = false;
		}

		if (continueEnded && tuto == false)
		{
			StartCoroutine(YouDead());
		}


	}
	/// <summary>
	/// The first continue is free and is recorded at once. After that a continue costs 250 gold.
	/// With less than 250 gold nothing happens.
	/// </summary>
	public void ContinueWithDiamonds()
    {
		if (!data.FirstContinueUsed)
		{
			data.FirstContinueUsed = true;
			data.Save();
            OneMoreTry();
		}
        else if (data.Gold >= 250)
        {
            data.SpendGold(250);
			data.Save();
			
			Text gold;
			Animator animGold;
			gold = GameObject.FindGameObjectWithTag("Gold").GetComponent<Text>();
			animGold = GameObject.FindGameObjectWithTag("Gold").transform.parent.GetComponent<Animator>();
			gold.text = data.Gold.ToString();
			animGold.SetTrigger("Pulse");
             OneMoreTry();
        }
    }

	/// <summary>
	/// The fallback delay before the final screen. Update can set showscreen sooner when the player
	/// taps.
	/// </summary>
	IEnumerator ShowScreen()
	{

		yield return new WaitForSeconds(1.5f);
		showscreen = true;

	}

	IEnumerator YouDead()
	{
		HighScore highscore = GameObject.FindGameObjectWithTag("Generation").GetComponent<HighScore>();
        highscore.SetQuestScore(true);
		// Unlocks character 37 for a run longer than 1000 distance with no enemy defeated. The
		// PlayerPrefs keys also select it as the current character.
		if (highscore.EnemyDefeated == 0 &&  highscore.distance >  1000&& !data.CharactersUnlocked[37] && data.FirstDailyChest)
        {
			data.CharactersUnlocked[37] = true;

			PlayerPrefs.SetInt("CharaRandom", 0);
			PlayerPrefs.SetInt("CharaCount",  37);
		}

        if (banner.activeSelf && continueUsed)
		{

			banner.SetActive(false);

		}
		banner.GetComponent<DailyChest>().dead = true;
		AAS.VolDown(0, 0.001f);
		dead = true;
		StartCoroutine(ShowScreen());
		while (!showscreen)
		{

			yield return null;
		}
		GetScore();
		yield return new WaitForFixedUpdate();
		SendScore();
		opa.gameObject.SetActive(true);

		transform.GetChild(1).gameObject.SetActive(true);
		// Before the first daily chest, the first child of the final panel is hidden and the menu
		// buttons are not brought in.
		if (!data.FirstDailyChest)
		{
			transform.GetChild(1).GetChild(0).gameObject.SetActive(false);
		}
		else
		{
			menuButtons.transform.localPosition = new Vector3(-100000, 30 - IphoneXFix * 2, 0);
			menuButtons.GetComponent<MoveText>().banner = false;
			menuButtons.GetComponent<MoveText>().moveAway = false;
			menuButtons.GetComponent<MoveText>().moveSpeed = new Vector3(10000, 0, 0);
			menuButtons.SetActive(true);
			// SendScore sets best to score on a new record, so equality here means this run
			// matched or set the best.
			if (best == score)
			{
				GameObject.FindGameObjectWithTag("Recording").GetComponent<RecordingScript>().ShowMiniature(true);
			}
            else
            {
				GameObject.FindGameObjectWithTag("Recording").GetComponent<RecordingScript>().ShowMiniature(false);
			}
        }
       
		banner.SetActive(true);
        // The prize button takes priority. The ad chest button appears only when the prize is not
        // shown and an ad can be played.
        if (data.Gold >= 1000 && !AllCharaWeaponAreBought)
        {
			GetAPrizeButton.SetActive(true);
		}
        else if(IronSource.Agent.isRewardedVideoAvailable() && data.FirstDailyChest &&!watchedAd)
        {
			ShowAdButton();
        }
		data.Save();
		AnalyticDeath();
	}

    public void ShowAdButton()
    {
		if(!GetAPrizeButton.activeSelf && IronSource.Agent.isRewardedVideoAvailable()&& data.FirstDailyChest&& !watchedAd)
		{
			openAdChestScript.transform.parent.gameObject.SetActive(true);
			SendAdPresentedEvent(AdvertScript.AD_REWARD_CHEST_GOLD);
		}


	}

	/// <summary>
	/// Sends the same event and parameters to Unity Analytics and, when the SDK is initialized, to
	/// Facebook app events.
	/// </summary>
	void SendAdPresentedEvent(int rewardIndex)
    {
		var rewardAdPlacement = AdvertScript.GetPlacementName(rewardIndex);
		var eventName = "Ad_offered";
		var parameters = new Dictionary<string, object>();
		parameters.Add("Reward", rewardAdPlacement);
		Analytics.CustomEvent(eventName, parameters);
		if (FB.IsInitialized)
		{

			FB.LogAppEvent(
				eventName,
				null,
				parameters
			);

		}


	}
    #region Tuto
    public void TutorialShowButtons()
    {
		transform.GetChild(1).GetChild(0).gameObject.SetActive(true);
		transform.GetChild(1).GetChild(0).localPosition = new Vector3(-20000, 251 - IphoneXFix * 2, 0);

		menuButtons.transform.localPosition = new Vector3(-100000, 30 - IphoneXFix * 2, 0);
		menuButtons.GetComponent<MoveText>().banner = false;
		menuButtons.GetComponent<MoveText>().moveAway = false;
		menuButtons.GetComponent<MoveText>().moveSpeed = new Vector3(10000, 0, 0);
		menuButtons.SetActive(true);

		// Marks the character-chest step of the tutorial as done and saves it.
		data.FirstCharaChest = true;
		data.Save();
	}



    #endregion


    void AnalyticDeath()
    {
        #region analyt
        // Continue_Used is reported as 100 when a continue was used at any point (the PlayerPrefs
        // key is above 0), and as 0 otherwise.
        if (PlayerPrefs.GetInt("Continue") > 0)
        {
			continueUsedAnalytics = 100;
        }
        var eventNameContinue = "Game_over";
		var paramsCont = new Dictionary<string, object>();
			paramsCont.Add("BestScore", best);
			paramsCont.Add("Score", score);
			paramsCont.Add("TimeScore", clockScript.timeTotal);
			paramsCont.Add("Continue_Used",continueUsedAnalytics);
			Analytics.CustomEvent(eventNameContinue, paramsCont);
		if (FB.IsInitialized)
		{

			FB.LogAppEvent(
				eventNameContinue,
				null,
				 paramsCont
			);

		}
		#endregion
	}

	public void OneMoreTry()
	{
		StartCoroutine(CoOneMoreTry());
	}

	IEnumerator CoOneMoreTry()
	{
		if(tuto == false)
		{
			AAS.VolUp(0.1f,0.001f);
			banner.GetComponent<DailyChest>().ContinueUsed = true;

		}
        else
        {
			// In the tutorial the audio and banner steps are skipped and a short pause is taken
			// instead.
			yield return new WaitForSeconds(0.3f);
		}
		// Unity stops a coroutine by string name only when it was started with the string
		// overload, which Start uses for Continue.
		StopCoroutine("Continue");
		continueEnded = true;
		continueUsed = true;
		// Persisting this key makes later calls to OnEnable skip the continue offer.
		PlayerPrefs.SetInt("Continue",1);
		if (opa.gameObject.activeSelf)
		{
			opa.Opa();
		}
		GameObject cam = GameObject.FindGameObjectWithTag("MainCamera");
		if (tuto == false)
		{
			movingPit.GetComponent<followPit>().revive = true;
			GameObject.FindGameObjectWithTag("Pit").GetComponent<MovingPIT>().enabled = false;

			// The pit is placed one 10-unit band below the camera: a camera at y 47 gives
			// floor(4.7) * 10 - 10 = 30. MovingPIT stays disabled until after the next fixed
			// update so the pit does not move off this spot.
			GameObject.FindGameObjectWithTag("Pit").transform.position = new Vector3(0, Mathf.Floor(cam.transform.position.y / 10) * 10 - 10, GameObject.FindGameObjectWithTag("Pit").transform.position.z);
		}
		yield return new WaitForSeconds(1);
		cam.GetComponent<CamFollow>().enabled = true;
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		PlayerScript playerscript = player.GetComponent<PlayerScript>();
		playerscript.health = playerscript.healthStart;
		Animator anim = player.transform.parent.GetChild(0).GetChild(0).GetChild(0).GetComponent<Animator>();
		anim.SetBool("Dead", false);
		anim.SetBool("Falling", false);
		anim.SetBool("Stunned", false);
		anim.SetBool("Squish", false);
		anim.SetTrigger("Restart");
		healthPlayer.ResetHearts();
		// The player is repositioned only after a fall, a squish or a tutorial death. Otherwise
		// they revive where they are.
		if ((playerscript.fall || playerscript.squish || tuto))
		{
			if (!playerscript.enabled)
			{
				playerscript.enabled = true;
			}
			player.transform.parent.GetChild(0).GetComponent<followBall>().fall = false;
			playerscript.fall = false;
			player.GetComponent<CircleCollider2D>().enabled = true;
			player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
			// Snaps the player to the camera's 10-unit band, clamped at 0. Camera y 47 gives 40;
			// camera y -3 gives -10, which is clamped to 0.
			float futurePlayerY = Mathf.Floor(cam.transform.position.y / 10) * 10;
			if (futurePlayerY <= 0)
			{
				futurePlayerY = 0;
			}
			player.transform.position = new Vector3(0, futurePlayerY, 0);
			playerscript.fallspeed = 0;
			player.transform.parent.GetChild(0).GetChild(1).GetComponent<Falling>().done = false;
			player.transform.parent.GetChild(0).GetChild(2).GetComponent<Falling>().done = false;

		}

		yield return new WaitForFixedUpdate();
		if (tuto == false)
		{
			GameObject.FindGameObjectWithTag("Pit").GetComponent<MovingPIT>().enabled = true;
			movingPit.GetComponent<followPit>().revive = false;

		}

		GameObject rev = Instantiate(reviveAnim, new Vector3(player.transform.position.x, player.transform.position.y, player.transform.position.z - 5), Quaternion.identity);

		GameObject revSound = GameObject.FindGameObjectWithTag("PlayerAudio");
		revSound.GetComponent<PlayerAudioScript>().PlaySound(revSound.GetComponent<PlayerAudioScript>().soundAudioLaunch, revSound.GetComponent<PlayerAudioScript>().Revive, 1, 1);


        


		// Storing the elapsed total in PreTime and restarting timeStart lets the run clock
		// continue from where it stopped.
		clockScript.PreTime = clockScript.timeTotal;
		clockScript.timeStart = Time.time;
		clockScript.timerRun = true;

		opa.gameObject.SetActive(false);
		yield return null;
		yield return new WaitForSeconds(0.7f);
		banner.SetActive(false);
		transform.GetChild(0).gameObject.SetActive(false);
		rev.SetActive(false);
		// Disabling the component stops Update. The next death re-enables it and runs OnEnable
		// again.
		enabled = false;
	}

	public void StopContinue()
	{

		StopCoroutine("Continue");
		continueRunning = false;
		// WaitForSeconds uses scaled time, so a time scale of 0 also freezes every timed wait in
		// this class.
		Time.timeScale = 0f;

	}

	/// <summary>
	/// Counts down once every 1.5 s by restarting itself until zero. With no taps, 6 reaches 0
	/// after 7.5 s. Taps handled in Update lower the value faster.
	/// </summary>
	IEnumerator ReduceTimer()
	{
		timerTime = timerTime - 1;
		Timer.text = timerTime.ToString();
		if (timerTime > 0)
		{
			yield return new WaitForSeconds(1.5f);
			StartCoroutine(ReduceTimer());

		}
		else
		{
			Timer.text = "0";

		}
	}

	/// <summary>
	/// Zeroing the timer ends the wait loop in Continue, which then proceeds to YouDead.
	/// </summary>
	public void MoveContinueAway()
    {
	
			timerTime = 0;
			Timer.text = "0";
	
	}
	IEnumerator Continue()
	{	
		SendScore();
		continueRunning = true;
		yield return new WaitForSeconds(1f);
		opa.gameObject.SetActive(true);
		banner.SetActive(true);
		transform.GetChild(0).gameObject.SetActive(true);

		StartCoroutine(ReduceTimer());
		// Waits until the countdown reaches zero, whether by ReduceTimer, taps, Escape or
		// MoveContinueAway.
		while (timerTime > 0)
		{
			yield return null;
		}
		if (timerTime < 0)
		{
			timerTime = 0;
		}
		yield return new WaitForSeconds(0.2f);
		print("contend IS HERE");
		continueEnded = true;
		// Setting showscreen here lets YouDead skip its 1.5 s wait.
		showscreen = true;
		continueButton.interactable = false;
		yield return new WaitForSeconds(0.2f);
		StartCoroutine(YouDead());
	}

	// Update is called once per frame
	void Update()
	{

		if (Input.GetMouseButtonDown(0) && !showscreen && dead)
		{
			showscreen = true;
		}
		// Moves the score panel up to 50 units per frame toward its hidden spot, raising the
		// overlay's alpha by 0.1 each frame until it arrives.
		if (moneyScore.transform.localPosition != new Vector3(-812, hideScore + IphoneXFix, 0) && dead)
		{
			moneyScore.transform.localPosition = Vector3.MoveTowards(moneyScore.transform.localPosition, new Vector3(-812, hideScore + IphoneXFix, 0), 50f);
            IphoneXHide.color += new Color(0, 0, 0, 0.1f);

        }
		// Each tap during the countdown shortens it by one. The else branch pulls a negative value
		// back to 0.
		if (continueRunning && Input.GetMouseButtonDown(0) && timerTime > 0)
		{
			timerTime = timerTime - 1;
			Timer.text = timerTime.ToString();
		}
		else if (timerTime < 0)
		{
			timerTime = 0;
		}

		// Once continueEnded is set, the continue panel slides right, faster each frame by a tenth
		// of its x, until x reaches 10.
		if (transform.GetChild(0).position.x < 10 && continueEnded)
		{
			transform.GetChild(0).position = new Vector3(transform.GetChild(0).position.x + 0.2f + transform.GetChild(0).position.x / 10, transform.GetChild(0).position.y, transform.GetChild(0).position.z);
		}
		if (continueUsed && !dead && tuto == false)
		{

			banner.transform.position = banner.transform.position + new Vector3(0.2f + banner.transform.position.x / 10, 0, 0);
		}

		// Escape first skips the countdown. Once the final panel is showing, it returns to the
		// bottom through the Respawn object.
		if (Input.GetKeyDown(KeyCode.Escape))
		{

			if (timerTime > 0)
			{
				timerTime = 0;

			}
			else if(transform.GetChild(1).gameObject.activeSelf)
			{
				GameObject.FindGameObjectWithTag("Respawn").GetComponent<reset>().BackToBottom();
			}

		}
	}
}
