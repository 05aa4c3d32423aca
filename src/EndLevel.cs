using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Floor-end chest. Touching it freezes the player, rolls a reward, opens on taps, grants the
/// reward, then reloads the scene on the next level.
/// </summary>
public class EndLevel : MonoBehaviour
{
	public List<GameObject> Rewards;
	public List<Sprite> SpriteChest; 

	public GameObject GoldIcon;
	public List<int> GoldrewardValues;
	public List<GameObject> GoldObj;
	public GameObject DiamondIcon;
	public List<int> DiamondrewardValues;
	public List<GameObject> DiamondObj;

	public GameObject HeartIcon;
	public GameObject HeartShieldIcon;
	public List<int> HeartrewardValues;
	public List<GameObject> HeartObj;

	public List<int> TempHeartrewardValues;
	public List<GameObject> TempHeartObj;

	float rewardRarity;
	float rewardChoice;
	public int rewardchosen;
	int rewardnumb;

	bool lastfloor;

	public Text RewardValueText;

	public GameObject playerSpot;
	public GameObject hole;
	Camera cam;
	GameObject pit;
	GameObject clock;
	Animator anim;
	Animator animChest;
	
	GameObject exit;
	GameObject reward;
	public LayerMask uiMask;
	int continueUsed;
	private DataScript data;
    private int lvl;

	public GameObject grad;
	Vector3 chestTarget;
	bool gothere;
	bool moveSide;
	bool rewardGot;

	int numberRumble;

	bool chestReady;

	AudioSource audioSource;
	public AudioClip collide;
	public AudioClip tap;
	public AudioClip Open;
	public AudioClip Spring;
	float soundMultiplier;

	// How long the object should shake for.
	float duration = 0.2f;

	// Amplitude of the shake. A larger value shakes the camera harder.
	float magnitude = 0.15f;

	void Start()
	{
		audioSource = GetComponent<AudioSource>();

		data = GameObject.FindGameObjectWithTag("gameData").GetComponent<DataScript>();
		// Read as an int and used as a multiplier, so a setting of 0 mutes every clip played
		// through PlaySound.
		soundMultiplier = PlayerPrefs.GetInt("VolumeSound", 1);

		cam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		pit = GameObject.FindGameObjectWithTag("Pit");
		anim = transform.parent.GetComponent<Animator>();
		animChest = transform.GetChild(0).GetComponent<Animator>();
		clock = GameObject.FindGameObjectWithTag("Clock");

		reward = transform.GetChild(3).gameObject;
		exit = GameObject.FindGameObjectWithTag("Transition").transform.GetChild(0).gameObject;

		lvl = PlayerPrefs.GetInt("Level");
		anim.enabled = false;


		// Decided once per chest. Above 0.95 is rare and above 0.7 uncommon, so the two chances
		// are 5% and 25%. SelectReward and GoUp read the same value again.
		rewardRarity = UnityEngine.Random.value;
		if (rewardRarity > 0.95f)
		{
			transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = SpriteChest[2];
		}
		else if (rewardRarity > 0.7f)
		{
			transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = SpriteChest[1];
		}
	}

	void PlaySound(AudioClip sound)
	{
		// This multiplies the current volume and does not set it; with a setting of 1 it stays the
		// same.
		audioSource.volume = audioSource.volume * soundMultiplier;
		audioSource.clip = sound;
		audioSource.Play();
	}

	void GiveGold(int gold)
	{
		Text GoldTx = GameObject.FindGameObjectWithTag("Gold").GetComponent<Text>();
		Animator GoldAnim = GameObject.FindGameObjectWithTag("Gold").transform.parent.GetComponent<Animator>();;
		data.EarnGold(gold);
		GoldTx.text = data.Gold.ToString();
		GoldAnim.SetTrigger("Pulse");
	}
	void RestoreHealth(int health)
	{
		HealthScript healthscript = GameObject.FindGameObjectWithTag("HeartPlayer").GetComponent<HealthScript>();
		healthscript.RestoreHearts(health);
	}
	void AddTempHeart(int hearts)
	{

		HealthScript healthscript = GameObject.FindGameObjectWithTag("HeartPlayer").GetComponent<HealthScript>();
		healthscript.AddTempHeart(hearts);
		// Stores how many temporary hearts were granted; SelectReward reads this back to cap
		// further temporary hearts.
		PlayerPrefs.SetInt("HealthTemp", hearts);
	}

	/// <summary>
	/// Picks the reward type in rewardnumb and the tier index in rewardchosen: 0 gold, 1 diamonds,
	/// 2 healing, 3 temporary hearts. It also shows the matching reward object.
	/// </summary>
	void SelectReward()
	{
		rewardChoice = UnityEngine.Random.value;
		PlayerScript player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();

		if (((PlayerPrefs.GetInt("NumberFloors")-1) == PlayerPrefs.GetInt("Level")))
			lastfloor = true;

		// Healing is offered only when the player is below starting health; otherwise the roll
		// falls through to gold.
		if (rewardChoice > 0.7f && player.health != player.healthStart)
		{
			rewardnumb = 2;
			if (rewardRarity > 0.95f)
			{
				rewardchosen = 2;
				PlayerPrefs.SetInt("ShieldCount", 4);
			}
			else if (rewardRarity > 0.7f)
			{
				rewardchosen = 1;
			}
			else
			{
				rewardchosen = 0;
			}

			RewardValueText.text = "x" + HeartrewardValues[rewardchosen];
			HeartObj[rewardchosen].SetActive(true);

			if (rewardchosen == 2)
			{
				RewardValueText.text = "x2     x1";
				RewardValueText.fontSize = 60;
				HeartIcon.SetActive(false);
				HeartShieldIcon.SetActive(true);
			}

		}
		else if (rewardChoice > 0.3f)
		{
			rewardnumb = 0;
			if (rewardRarity > 0.95f)
			{
				rewardchosen = 4;
			}
			else if (rewardRarity > 0.7f)
			{
				rewardchosen = 3;
			}
			else
			{
				rewardchosen = UnityEngine.Random.Range(0, 3);
			}
			RewardValueText.text = "x" + GoldrewardValues[rewardchosen];
			GoldObj[rewardchosen].SetActive(true);

			// Shifts the icon left to make room for a wider number; for example, 100 has three
			// digits.
			if (GoldrewardValues[rewardchosen] >= 100)
				GoldIcon.transform.position = GoldIcon.transform.position - new	Vector3(0.08f, 0, 0);
		}
		else if (rewardChoice > 0.1f && PlayerPrefs.GetInt("HealthTemp") < TempHeartrewardValues[2])
		{
			rewardnumb = 3;
			if (rewardRarity > 0.95f && PlayerPrefs.GetInt("HealthTemp") < TempHeartrewardValues[2])
			{
				rewardchosen = 2;
				PlayerPrefs.SetInt("ShieldCount", 3);
			}
			else if (rewardRarity > 0.7f && PlayerPrefs.GetInt("HealthTemp") < TempHeartrewardValues[1])
			{
				rewardchosen = 1;
				PlayerPrefs.SetInt("ShieldCount", 2);
			}
			else if (PlayerPrefs.GetInt("HealthTemp") < TempHeartrewardValues[0])
			{
				rewardchosen = 0;
				PlayerPrefs.SetInt("ShieldCount", 1);
			}
			else
			{
				rewardnumb = 0;
				rewardchosen = 3;
				RewardValueText.text = "x" + GoldrewardValues[rewardchosen];
				GoldObj[rewardchosen].SetActive(true);
			}
			if (rewardnumb == 3)
			{
				RewardValueText.text = "x" + TempHeartrewardValues[rewardchosen];
				TempHeartObj[rewardchosen].SetActive(true);
			}
		}
		else
		{
			rewardnumb = 1;
			if (rewardRarity > 0.95f)
			{
				rewardchosen = 4;
			}
			else if (rewardRarity > 0.7f)
			{
				rewardchosen = 3;
			}
			else
			{
				rewardchosen = UnityEngine.Random.Range(0, 3);
			}
			RewardValueText.text = "x" + DiamondrewardValues[rewardchosen];
			DiamondObj[rewardchosen].SetActive(true);

			if (DiamondrewardValues[rewardchosen] >= 10)
				DiamondIcon.transform.position = DiamondIcon.transform.position - new Vector3(0.08f, 0, 0);
		}

		Rewards[rewardnumb].SetActive(true);
	}


	void OnCollisionEnter2D(Collision2D coll)
	{
		if (coll.transform.tag == "Player")
		{
			PlaySound(collide);
			SelectReward();

			// Parents the player to the chest spot and disables its physics, control and collider,
			// so it cannot move or be hit during the reward sequence.
			coll.transform.parent.transform.SetParent (playerSpot.transform);
			transform.GetChild(0).GetComponent<SpriteRenderer>().sortingLayerName = "UI";
			coll.transform.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
			coll.transform.GetComponent<Rigidbody2D>().isKinematic = true;
			coll.transform.GetComponent<CircleCollider2D>().enabled = false;
			coll.transform.GetComponent<PlayerScript>().enabled = false;
			coll.transform.GetComponent<PlayerScript>().invicible = true;
            coll.transform.parent.GetChild(0).GetChild(1).gameObject.SetActive(false);
            coll.transform.parent.GetChild(0).GetChild(2).gameObject.SetActive(false);
			transform.GetComponent<CircleCollider2D>().enabled = false;

            pit.GetComponent<MovingPIT>().enabled = false;
			// Moves the pit 10 units down, out of the way while the chest sequence plays.
			pit.transform.position = new Vector3(pit.transform.position.x, pit.transform.position.y - 10, pit.transform.position.z);
			clock.GetComponent<ClockScript>().StopTimer();
			clock.GetComponent<ClockScript>().enabled = false;


			StartCoroutine(FloorChest());
		}
	}
	IEnumerator FloorChest()
	{
		chestTarget = new Vector3(cam.transform.position.x, cam.transform.position.y + 1, cam.transform.position.z + 1);
		transform.GetChild(1).gameObject.SetActive(true);
		grad.gameObject.SetActive(true);
		gothere = true;
		chestReady = true;

		yield return null;
	}

	void AnalyticEndFloor()
	{
		ClockScript clockScript = GameObject.FindGameObjectWithTag("Clock").GetComponent<ClockScript>();
		HighScore generationScore = GameObject.FindGameObjectWithTag("Generation").GetComponent<HighScore>();

		if (PlayerPrefs.GetInt("Continue") > 0)
			continueUsed = 100;
	}
	void Reset()
	{
		StartCoroutine(CoReset());
	}
	/// <summary>
	/// Saves before the delays so the reward is kept even if the scene changes early. The level is
	/// raised just before the same scene reloads.
	/// </summary>
	IEnumerator CoReset()
	{
		data.Save();
		AnalyticEndFloor();
		yield return new WaitForSeconds(0.2f);
		anim.enabled = true;
		anim.SetTrigger("Bounce");
		PlaySound(Spring);
		hole.GetComponent<PolygonCollider2D>().enabled = true;
		yield return new WaitForSeconds(1f);
        GameObject.FindGameObjectWithTag("AdvertScript").GetComponent<AdvertScript> ().InterstitialFunction ();
        if (!exit.activeSelf)
			exit.SetActive(true);
		yield return new WaitForSeconds(1.75f);
		PlayerPrefs.SetInt("Level", lvl + 1);
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}

	IEnumerator GoUp()
	{
		if (rewardnumb == 0)
		{
			GiveGold(GoldrewardValues[rewardchosen]);
		}
		else if (rewardnumb == 1)
		{
			GiveGold(DiamondrewardValues[rewardchosen]);
		}
		else if (rewardnumb == 2)
		{
			RestoreHealth(HeartrewardValues[rewardchosen]);
			// Rare healing rewards also add the smallest temporary heart value.
			if (rewardRarity > 0.95f)
			{
				AddTempHeart(TempHeartrewardValues[0]);
			}
		}
		else if (rewardnumb == 3)
		{
			AddTempHeart(TempHeartrewardValues[rewardchosen]);
		}

		grad.GetComponent<OpacityUp>().Opa();
		if (lastfloor) {
			GameObject.FindGameObjectWithTag ("AudioAmbiance").GetComponent<AudioAmbiance> ().VolDown (0f, 0.01f);
		}
		moveSide = true;
		yield return new WaitForSeconds(0.3f);
		Reset();
	}

	void Update()
	{
#if UNITY_EDITOR
		if (Input.GetKeyDown("b"))
			AddTempHeart(3);
#endif
		//*************************BUTTON****************************
		if (Input.GetMouseButtonDown(0))
		{
			if (rewardGot)
			{
				// A tap anywhere except on UI in uiMask collects the reward. rewardGot is cleared
				// first so GoUp runs once.
				RaycastHit2D hit = Physics2D.Raycast(cam.ScreenToWorldPoint(Input.mousePosition), Vector2.right, 0.1f, uiMask);
				if (!hit)
				{
					rewardGot = false;
					StartCoroutine(GoUp());
				}
			}
		}
		// Before the chest moves, z follows the viewport y, so chests higher on screen sit further
		// back.
		if (transform.position != new Vector3(transform.position.x, transform.position.y, cam.WorldToViewportPoint(transform.position).y) && !gothere)
		{
			transform.position = new Vector3(transform.position.x, transform.position.y, cam.WorldToViewportPoint(transform.position).y);
		}
		if (moveSide)
		{
			reward.transform.position = Vector3.Lerp(reward.transform.position, reward.transform.position + Vector3.right * 5, 0.1f);
		}
		if (Input.GetMouseButtonDown(0) && chestReady)
		{
			// numberRumble counts to 1 at most, so only the first tap opens the chest.
			if (numberRumble < 1)
			{
				numberRumble++;
				StartCoroutine(Rumble());
			}
		}
		// Eases the chest toward the spot in front of the camera at twice its scale, moving 10% of
		// the remaining gap each frame.
		if (transform.position != chestTarget && transform.localScale != new Vector3(2, 2, 1) && gothere)
		{
			transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(2, 2, 1), 0.1f);
			transform.position = Vector3.Lerp(transform.position, chestTarget, 0.1f);
		}
	}


	IEnumerator Rumble()
	{
		if (numberRumble == 1)
		{
			animChest.GetComponent<Animator>().SetTrigger("Open");
			PlaySound(Open);
			yield return new WaitForSeconds(0.5f);
			transform.GetChild(2).gameObject.SetActive(true);
			transform.GetChild(1).gameObject.SetActive(false);
			cam.GetComponent<CamFollow>().StartScreenShake(0.1f, 0.1f);
			yield return new WaitForSeconds(0.1f);
			reward.SetActive(true);
			yield return new WaitForSeconds(0.3f);
			rewardGot = true;
		}
		else if (numberRumble <= 1)
		{
			PlaySound(tap);
			float elapsed = 0.0f;

			Vector3 originalChestPos = chestTarget;

			while (elapsed < duration)
			{
				elapsed += Time.deltaTime;

				float percentComplete = elapsed / duration;
				// Full shake for the first 75% of the duration, then it fades linearly to zero; at
				// 0.875 the damper is 0.5.
				float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);

				float x = UnityEngine.Random.value * 2.0f - 1.0f;
				float y = UnityEngine.Random.value * 2.0f - 1.0f;
				x *= magnitude * damper;
				y *= magnitude * damper;
				transform.position = new Vector3(originalChestPos.x + x, originalChestPos.y + y, originalChestPos.z);

				yield return null;
			}
			yield return new WaitForSeconds(0.3f);
			transform.position = chestTarget;
		}
	}
}
