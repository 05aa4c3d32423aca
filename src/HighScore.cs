using UnityEngine;

/// <summary>
/// The run's score on the Generation object: height reached, points, and the counts the daily
/// quests and the lifetime totals are taken from.
/// </summary>
public class HighScore : MonoBehaviour
{
	public int scoreDisplay;
	public int distance;
	public int pointScore;
	public int QuestScore;

	public int EnemyDefeated;
	public int GoblinDefeated;
	public int BlobDefeated;
	public int WizardDefeated;
	public int KaktusDefeated;
	public int PotBroken;
	public int BarrelBroken;
	public int EnemiesFall;
	public int BombsDestroyed;
	public int CoinsCollected;
	public int Deaths;

	// What has already been added to DataScript's lifetime totals, so a continue does not add
	// the same run twice.
	int metersCounted;
	int killsCounted;
	int breaksCounted;
	int fallsCounted;
	int deathsCounted;

	GameObject player;
	DataScript data;

	void Start()
	{
		player = GameObject.FindGameObjectWithTag("Player");
		data = GameObject.FindGameObjectWithTag("gameData").GetComponent<DataScript>();
	}

	void Update()
	{
		// Same rule as the ribbons: metres are (y - 1.5) * 10, and only the best height counts.
		int height = (int)((player.transform.position.y - 1.5f) * 10);
		if (height > distance)
		{
			distance = height;
		}
		scoreDisplay = distance + pointScore;
	}

	/// <summary>
	/// QuestScore becomes what the selected daily quest counts in this run (ids as in
	/// DailyChest.NameOfQuest). With raiseTotals the lifetime totals get what the run added since
	/// the last raise, and each death once.
	/// </summary>
	public void SetQuestScore(bool raiseTotals)
	{
		switch (data.QuestSelected)
		{
			case 0:
			case 4:
				QuestScore = distance;
				break;
			case 1:
			case 11:
				QuestScore = EnemyDefeated;
				break;
			case 2:
			case 12:
				QuestScore = PotBroken;
				break;
			case 3:
			case 9:
				QuestScore = CoinsCollected;
				break;
			case 5:
				QuestScore = GoblinDefeated;
				break;
			case 6:
				QuestScore = BlobDefeated;
				break;
			case 7:
				QuestScore = WizardDefeated;
				break;
			case 8:
			case 13:
				QuestScore = BombsDestroyed;
				break;
			case 10:
				QuestScore = KaktusDefeated;
				break;
			case 14:
				QuestScore = EnemiesFall;
				break;
		}

		if (raiseTotals)
		{
			data.metersTraveled += Mathf.Max(0, distance - metersCounted);
			metersCounted = Mathf.Max(metersCounted, distance);
			data.killTotal += EnemyDefeated - killsCounted;
			killsCounted = EnemyDefeated;
			data.breakTotal += (PotBroken + BarrelBroken) - breaksCounted;
			breaksCounted = PotBroken + BarrelBroken;
			data.fallTotal += EnemiesFall - fallsCounted;
			fallsCounted = EnemiesFall;
			data.deathTotal += Deaths - deathsCounted;
			deathsCounted = Deaths;
			data.Save();
		}
	}
}
