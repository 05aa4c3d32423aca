using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The coin of a loot drop (child 1 of the pooled loot object). A squish throws it out; the player
/// touching it collects it: the gold is earned and saved, and it counts for the coin quests.
/// </summary>
public class GoldScript : MonoBehaviour
{
	public int value = 1;
	public float throwSpeed = 4f;

	Vector3 startLocalPosition;
	bool started;
	bool collected;

	void Start()
	{
		startLocalPosition = transform.localPosition;
		started = true;
	}

	/// <summary>
	/// A pooled coin comes back still on its loot object's spot, ready to be collected again.
	/// </summary>
	void OnEnable()
	{
		collected = false;
		if (started)
		{
			transform.localPosition = startLocalPosition;
			GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		}
	}

	public void OnSquish()
	{
		// Out and up, to a random side.
		Vector2 dir = new Vector2(Random.Range(-1f, 1f), 1.5f).normalized;
		GetComponent<Rigidbody2D>().velocity = dir * throwSpeed;
	}

	void OnTriggerEnter2D(Collider2D coll)
	{
		if (coll.tag == "Player")
			Collect();
	}

	void OnCollisionEnter2D(Collision2D coll)
	{
		if (coll.transform.tag == "Player")
			Collect();
	}

	void Collect()
	{
		if (collected)
			return;
		collected = true;
		DataScript data = GameObject.FindGameObjectWithTag("gameData").GetComponent<DataScript>();
		data.EarnGold(value);
		data.Save();
		GameObject.FindGameObjectWithTag("Generation").GetComponent<HighScore>().CoinsCollected += value;

		GameObject gold = GameObject.FindGameObjectWithTag("Gold");
		gold.GetComponent<Text>().text = data.Gold.ToString();
		gold.transform.parent.GetComponent<Animator>().SetTrigger("Pulse");

		// The loot object goes back to the pool, where DropLoot looks for inactive copies.
		transform.parent.gameObject.SetActive(false);
	}
}
