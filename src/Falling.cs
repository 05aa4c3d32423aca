using UnityEngine;

/// <summary>
/// A fall effect under the player's visuals: when the player falls into the pit it plays once, at
/// the ball, and done records that; a continue clears done.
/// </summary>
public class Falling : MonoBehaviour
{
	public bool done;
	public GameObject effect;

	PlayerScript player;

	void Start()
	{
		player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
	}

	void Update()
	{
		if (player.fall && !done)
		{
			done = true;
			effect.transform.position = new Vector3(player.transform.position.x, player.transform.position.y, effect.transform.position.z);
			// Off then on restarts an effect still showing from an earlier fall.
			effect.SetActive(false);
			effect.SetActive(true);
		}
		else if (!player.fall && !done && effect.activeSelf)
		{
			effect.SetActive(false);
		}
	}
}
