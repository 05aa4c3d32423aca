using System.Collections;
using UnityEngine;

/// <summary>
/// A cactus prop (tag Props) with its DropLoot: hits break it once its health is gone, a squish
/// crushes it, and a fall into a hole or the pit goes through DropFall. DropLoot's Kaktus flag
/// counts it for the run. Pooled, so every life starts again in OnEnable.
/// </summary>
public class Cactus : MonoBehaviour
{
	public int health = 1;
	public float vanishDelay = 0.5f;

	int healthStart;
	bool broken;
	DropLoot loot;

	void Start()
	{
		healthStart = health;
		loot = GetComponent<DropLoot>();
	}

	/// <summary>
	/// A pooled cactus enabled again gets its health back and is no longer hit.
	/// </summary>
	void OnEnable()
	{
		if (loot != null)
		{
			health = healthStart;
			broken = false;
			loot.damaged = false;
		}
	}

	public void Damage(int damage)
	{
		if (broken)
			return;
		loot.damaged = true;
		health -= damage;
		if (health <= 0)
		{
			loot.DropDeath();
			Break();
		}
	}

	public void Squish()
	{
		if (broken)
			return;
		loot.DropSquish();
		Break();
	}

	void OnTriggerEnter2D(Collider2D coll)
	{
		if (broken)
			return;
		if (coll.tag == "Hole" || coll.tag == "Pit")
		{
			loot.Pit = coll.tag == "Pit";
			loot.DropFall();
			Break();
		}
	}

	void Break()
	{
		broken = true;
		StartCoroutine(Vanish());
	}

	IEnumerator Vanish()
	{
		yield return new WaitForSeconds(vanishDelay);
		gameObject.SetActive(false);
	}
}
