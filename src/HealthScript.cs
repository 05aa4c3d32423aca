using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's hearts on the HeartPlayer object: one icon a point of health, the ones past
/// healthStart being temporary hearts. The health shown is kept for the next floor.
/// </summary>
public class HealthScript : MonoBehaviour
{
	public List<GameObject> Hearts = new List<GameObject>();
	public List<GameObject> TempHearts = new List<GameObject>();

	PlayerScript player;
	int shownHealth = -1;

	void Start()
	{
		player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
	}

	void Update()
	{
		if (player.health != shownHealth)
		{
			ShowHearts();
		}
	}

	void ShowHearts()
	{
		shownHealth = player.health;
		for (int i = 0; i < Hearts.Count; i++)
		{
			Hearts[i].SetActive(i < Mathf.Min(player.health, player.healthStart));
		}
		for (int i = 0; i < TempHearts.Count; i++)
		{
			TempHearts[i].SetActive(i < player.health - player.healthStart);
		}
		PlayerPrefs.SetInt("Health", player.health);
	}

	/// <summary>
	/// After a continue the player is back at healthStart: temporary hearts are gone.
	/// </summary>
	public void ResetHearts()
	{
		player.health = player.healthStart;
		PlayerPrefs.SetInt("HealthTemp", 0);
		ShowHearts();
	}

	/// <summary>
	/// Heals by hearts, never above healthStart; temporary hearts already held are kept.
	/// </summary>
	public void RestoreHearts(int hearts)
	{
		if (player.health < player.healthStart)
		{
			player.health = Mathf.Min(player.health + hearts, player.healthStart);
		}
		ShowHearts();
	}

	/// <summary>
	/// Adds hearts over healthStart.
	/// </summary>
	public void AddTempHeart(int hearts)
	{
		player.health += hearts;
		ShowHearts();
	}
}
