/*
 * Awards score, defeat tallies and loot when an enemy or breakable object is killed, squished or
 * falls. Points are sent at most once per enable, guarded by pointing, and loot spawns once, after
 * which drop blocks further drops. Spawned loot and point popups reuse an inactive child with the
 * prefab's name under LootList or PointsList, and a new copy is made only when none is free. Each
 * item waits one fixed update, and Drop2 to Drop5 stagger their items a fixed update apart at set
 * offsets around the object. The points are multiplied by combo, or by combo + 2 when the object
 * falls into a hole.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections;
using System.Collections.Generic;

public class DropLoot : MonoBehaviour
{
	public bool EightBall;
	public bool GoldenKaktus;
	public bool Blob;
	public bool Goblin;
	public bool Wizard;
	public bool Kaktus;
	public bool Pot;
	public bool Barrel;
	public bool Bomb;
	public bool Pit;
	/// <summary>
	/// Read only by DropFall: when Pit is set, points are scored only if this is true.
	/// </summary>
	public bool damaged;

	HighScore scoreScript;

	public List<GameObject> Loot;
	GameObject LootList;
	public GameObject PointDrop;
	/// <summary>
	/// Set by SendPoints and cleared only in OnEnable, so repeated death calls score once.
	/// </summary>
	bool pointing;
	public int points;
	GameObject PointsList;

	public int numberToDrop;
	public float dropChance;
	/// <summary>
	/// Reset to 1 on enable; 1 or less scores plain points.
	/// </summary>
	public int combo;

	/// <summary>
	/// Once true, every Drop method returns at once until the object is enabled again.
	/// </summary>
	bool drop;
	bool squish;

	void Start()
	{
		// All three tagged objects must exist when Start runs, or the later score and pooling
		// calls fail.
		scoreScript = GameObject.FindGameObjectWithTag("Generation").GetComponent<HighScore>();
		PointsList = GameObject.FindGameObjectWithTag("PointsList");
		LootList = GameObject.FindGameObjectWithTag("LootList");
	}

	/// <summary>
	/// Clears the per-use flags so a pooled object that is disabled and enabled again can score and
	/// drop anew.
	/// </summary>
	void OnEnable()
	{
		combo = 1;
		pointing = false;
		squish = false;
		drop = false;
		Pit = false;
	}

	//POINTS FUNCTION**************************************************************************
	void SendPoints(bool hole)
	{
		if (!pointing)
		{
			pointing = true;
			StartCoroutine(CoSendPoints(hole));
		}
	}
	public void RibbonPoints()
	{
		SendPoints(false);
	}

	IEnumerator CoSendPoints(bool hole)
	{
		if (hole)
		{
			// For example, with points 10 and combo 1 this adds 30, and the popup shows after a
			// 0.07 s wait.
			scoreScript.pointScore += points * (combo + 2);
			yield return new WaitForSeconds(0.07f);
		}
		else
		{
			// Any combo of 1 or less, including 0, adds points unmultiplied.
			if (combo > 1)
				scoreScript.pointScore += points * combo;
			else
				scoreScript.pointScore += points;
		}
		StartCoroutine(CoPointDrop (new Vector3 (0, 0.1f, 0), hole));
	}

	void SendScoreDeath()
	{
		// Only the first flag that is set is counted, so an object flagged both Goblin and Pot
		// counts as a goblin.
		if (Goblin)
			scoreScript.GoblinDefeated++;
		else if (Blob)
			scoreScript.BlobDefeated++;	
		else if (Wizard)
			scoreScript.WizardDefeated++;
		else if (Kaktus)
			scoreScript.KaktusDefeated++;
		else if (Pot)
			scoreScript.PotBroken++;
		else if (Barrel)
			scoreScript.BarrelBroken++;
	}
		

	//DROP FUNCTIONS **************************************************************************
	public void DropDeath()
	{
		if (!drop)
		{
			if (!Bomb)
				SendPoints(false);
			SendScoreDeath ();

			// The unlock at index 36 is written once; the PlayerPrefs keys are set only on that
			// first unlock.
			if (GoldenKaktus && !GameObject.FindGameObjectWithTag ("gameData").GetComponent<DataScript> ().WeaponUnlocked [36]) {
                GameObject.FindGameObjectWithTag("gameData").GetComponent<DataScript>().WeaponUnlocked[36] = true;
                PlayerPrefs.SetInt("WeaponRandom", 0);
                PlayerPrefs.SetInt("SwordCount", 36);
            }
                
            
            // Loot drops when the roll exceeds dropChance, so a dropChance of 0.3 drops about 70%
            // of the time. If the roll fails, drop stays false and a later call can roll again.
            if (dropChance == 0 || Random.value > dropChance)
			{
				drop = true;
				// Five or more still drops five; one or less drops a single item straight above.
				if (numberToDrop >= 5)
					StartCoroutine(Drop5());
				else if (numberToDrop >= 4)
					StartCoroutine(Drop4());
				else if (numberToDrop >= 3)
					StartCoroutine(Drop3());
				else if (numberToDrop >= 2)
					StartCoroutine(Drop2());
				else
					StartCoroutine(CoDrop(new Vector3(0, 0.2f, 0)));
			}
		}
	}

	public void DropSquish()
	{
		if (!drop)
		{
			if (!Bomb)
				SendPoints(false);
			SendScoreDeath ();
			
			if (dropChance == 0 || Random.value > dropChance)
			{
				// squish must be set before the drop coroutines run, because CoDrop reads it for
				// each item it drops.
				squish = true;
				drop = true;
				// A squish drops one more item than numberToDrop, up to five; for example, 3 picks
				// Drop4.
				if (numberToDrop >= 5)
					StartCoroutine(Drop5());
				else if (numberToDrop >= 4)
					StartCoroutine(Drop5());
				else if (numberToDrop >= 3)
					StartCoroutine(Drop4());
				else if (numberToDrop >= 2)
					StartCoroutine(Drop3());
				else
					StartCoroutine(Drop2());
			}
		}
	}

	public void DropFall()
	{
		if (!drop)
		{
			// In a pit, points count only for a damaged object that is not EightBall. Outside a
			// pit, the hole bonus is used. An undamaged object in a pit scores nothing but still
			// drops.
			if (Pit && damaged && !EightBall)
			{
				SendPoints(false);
				SendScoreDeath();
				scoreScript.EnemiesFall += 1;
			}
			else if (!Pit)
			{
				SendPoints(true);
				SendScoreDeath();
				scoreScript.EnemiesFall += 1;
			}
				
			
			drop = true;
			// This Instantiate skips the pool and leaves the name unchanged. An EightBall that
			// falls into a pit drops nothing.
			if (EightBall && !Pit)
			{

				Instantiate (Loot [0], transform.position, Quaternion.identity, LootList.transform);
				if (!GameObject.FindGameObjectWithTag ("gameData").GetComponent<DataScript> ().WeaponUnlocked [37]) {
                    GameObject.FindGameObjectWithTag("gameData").GetComponent<DataScript>().WeaponUnlocked[37] = true;
                    PlayerPrefs.SetInt("WeaponRandom", 0);
                    PlayerPrefs.SetInt("SwordCount", 37);
                }
			}
			else if (!EightBall)
			{
				if (numberToDrop >= 5)
					StartCoroutine(Drop5());
				else if (numberToDrop >= 4)
					StartCoroutine(Drop5());
				else if (numberToDrop >= 3)
					StartCoroutine(Drop4());
				else if (numberToDrop >= 2)
					StartCoroutine(Drop3());
				else
					StartCoroutine(Drop2());
			}
		}
	}


	/// <summary>
	/// Offsets are relative to the object's position in world units.
	/// </summary>
	IEnumerator Drop5()
	{
		StartCoroutine(CoDrop(new Vector3(0, 0.35f, 0)));
		yield return new WaitForFixedUpdate();
		StartCoroutine(CoDrop(new Vector3(0.3f, 0.15f, 0)));
		yield return new WaitForFixedUpdate();
		StartCoroutine(CoDrop(new Vector3(-0.3f, 0.15f, 0)));
		yield return new WaitForFixedUpdate();
		StartCoroutine(CoDrop(new Vector3(0.2f, -0.15f, 0)));
		yield return new WaitForFixedUpdate();
		StartCoroutine(CoDrop(new Vector3(-0.2f, -0.15f, 0)));
	}

	IEnumerator Drop4()
	{
		StartCoroutine(CoDrop(new Vector3(0.2f, 0.25f, 0)));
		yield return new WaitForFixedUpdate();
		StartCoroutine(CoDrop(new Vector3(-0.2f, 0.25f, 0)));
		yield return new WaitForFixedUpdate();
		StartCoroutine(CoDrop(new Vector3(0.2f, -0.2f, 0)));
		yield return new WaitForFixedUpdate();
		StartCoroutine(CoDrop(new Vector3(-0.2f, -0.2f, 0)));
	}

	IEnumerator Drop3()
	{
		StartCoroutine(CoDrop(new Vector3(0f, 0.25f, 0)));
		yield return new WaitForFixedUpdate();
		StartCoroutine(CoDrop(new Vector3(0.25f, -0.15f, 0)));
		yield return new WaitForFixedUpdate();
		StartCoroutine(CoDrop(new Vector3(-0.25f, -0.15f, 0)));
	}

	IEnumerator Drop2()
	{
		StartCoroutine(CoDrop(new Vector3(0.2f, 0.15f, 0)));
		yield return new WaitForFixedUpdate();
		StartCoroutine(CoDrop(new Vector3(-0.2f, -0.15f, 0)));
	}
	/// <summary>
	/// Waits one fixed update so the staggered calls from Drop2 to Drop5 settle before the pool is
	/// searched.
	/// </summary>
	IEnumerator CoDrop(Vector3 pos)
	{
		yield return new WaitForFixedUpdate();
		for (int a = 0; a < LootList.transform.childCount; a++)
		{
			// Matching by name works because copies made below are renamed to the prefab's name.
			if (LootList.transform.GetChild(a).name == Loot[0].name)
			{
				if (LootList.transform.GetChild(a).gameObject.activeSelf == false)
				{
					LootList.transform.GetChild(a).position = new Vector3(transform.position.x, transform.position.y, 0f) + pos;
					// When the root is mirrored on x, the loot is mirrored too.
					if (transform.root.localScale.x < 0)
					{
						LootList.transform.GetChild(a).localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
					}
					LootList.transform.GetChild(a).gameObject.SetActive(true);
					if (squish)
					{
						// The loot prefab's second child must carry a GoldScript.
						LootList.transform.GetChild(a).GetChild(1).GetComponent<GoldScript>().OnSquish();
					}
					// Reuses one pooled item per call.
					yield break;
				}
			}
		}
		GameObject copy =
		Instantiate(Loot[0], transform.position + pos, Quaternion.identity, LootList.transform);
		copy.name = Loot[0].name;
		if (squish)
		{
			copy.transform.GetChild(1).GetComponent<GoldScript>().OnSquish();
		}
	}

	IEnumerator CoPointDrop(Vector3 pos, bool hole)
	{
		yield return new WaitForFixedUpdate();
		for (int a = 0; a < PointsList.transform.childCount; a++)
		{
			if (PointsList.transform.GetChild(a).name == PointDrop.name)
			{
				if (PointsList.transform.GetChild(a).gameObject.activeSelf == false)
				{
					PointsList.transform.GetChild(a).position = transform.position + pos;
					PointsList.transform.GetChild(a).gameObject.SetActive(true);
					GetPointText(PointsList.transform.GetChild(a), hole);
					yield break;
				}
			}
		}
		GameObject copy =
		Instantiate(PointDrop, transform.position + pos, Quaternion.identity, PointsList.transform);
		copy.name = PointDrop.name;
		copy.transform.position = transform.position + pos;
		GetPointText(copy.transform, hole);
	}

	/// <summary>
	/// Needs a fixed child layout: a Text with a combo label as child 0 and an outline Text under
	/// child 1. Both copies get the same number, matching what CoSendPoints added.
	/// </summary>
	void GetPointText(Transform point, bool hole)
	{
		if (hole)
		{
			point.GetChild(0).GetComponent<Text>().text = "+" + (points * (combo + 2));
			point.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().text =  Language.Get("COMBO").Replace("{0}", (combo + 2).ToString());
			point.GetChild(0).GetChild(1).GetChild(0).GetComponent<Text>().text = "+" + (points * (combo + 2));
			point.GetChild(0).GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().text = Language.Get("COMBO").Replace("{0}", (combo + 2).ToString());
		}
		else if (combo > 1)
		{
			point.GetChild(0).GetComponent<Text>().text = "+" + (points * combo).ToString();
			point.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().text = Language.Get("COMBO").Replace("{0}", combo.ToString());
			point.GetChild(0).GetChild(1).GetChild(0).GetComponent<Text>().text = "+" + (points * combo).ToString();
			point.GetChild(0).GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().text = Language.Get("COMBO").Replace("{0}", combo.ToString());
		}
		else
		{
			point.GetChild(0).GetComponent<Text>().text = "+" + points;
			// A plain hit clears both combo labels, because a reused popup may still show an old
			// combo.
			point.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().text = string.Empty;
			point.GetChild(0).GetChild(1).GetChild(0).GetComponent<Text>().text = "+" + points;
			point.GetChild(0).GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().text = string.Empty;
		}
	}
}
