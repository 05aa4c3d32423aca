using System.Collections;
using UnityEngine;

/// <summary>
/// An enemy (tag Enemy) with its DropLoot: hits take its health down, and a defeat, a squish or a
/// fall into a hole or the pit goes through DropLoot and is counted for the run. Pooled, so every
/// life starts again in OnEnable.
/// </summary>
public class EnemyScript : MonoBehaviour
{
	public int health = 1;
	public float vanishDelay = 0.5f;

	int healthStart;
	bool defeated;
	DropLoot loot;
	HighScore highscore;

	void Start()
	{
		healthStart = health;
		loot = GetComponent<DropLoot>();
		highscore = GameObject.FindGameObjectWithTag("Generation").GetComponent<HighScore>();
	}

	/// <summary>
	/// A pooled enemy enabled again gets its health back and is no longer hit.
	/// </summary>
	void OnEnable()
	{
		if (loot != null)
		{
			health = healthStart;
			defeated = false;
			loot.damaged = false;
		}
	}

	public void Damage(int damage)
	{
		if (defeated)
			return;
		loot.damaged = true;
		health -= damage;
		if (health <= 0)
		{
			loot.DropDeath();
			Defeat(true);
		}
	}

	public void Squish()
	{
		if (defeated)
			return;
		loot.DropSquish();
		Defeat(true);
	}

	void OnTriggerEnter2D(Collider2D coll)
	{
		if (defeated)
			return;
		if (coll.tag == "Hole" || coll.tag == "Pit")
		{
			loot.Pit = coll.tag == "Pit";
			// Counted as DropLoot scores it: a hole always, the pit only once hit, never the eight
			// ball.
			bool counts = !loot.Pit || (loot.damaged && !loot.EightBall);
			loot.DropFall();
			Defeat(counts);
		}
	}

	void Defeat(bool counts)
	{
		defeated = true;
		if (counts)
		{
			// A bomb blows itself up through its Bomb script; it counts as a bomb, not an enemy.
			if (loot.Bomb)
				highscore.BombsDestroyed++;
			else
				highscore.EnemyDefeated++;
		}
		if (!loot.Bomb)
			StartCoroutine(Vanish());
	}

	IEnumerator Vanish()
	{
		yield return new WaitForSeconds(vanishDelay);
		gameObject.SetActive(false);
	}
}
