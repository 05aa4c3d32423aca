using UnityEngine;

/// <summary>
/// The player's visuals (child 0 of the player's parent) stay on the ball, except once it has
/// fallen into the pit, when they stay where it fell.
/// </summary>
public class followBall : MonoBehaviour
{
	public bool fall;

	Transform ball;

	void Start()
	{
		ball = GameObject.FindGameObjectWithTag("Player").transform;
	}

	void LateUpdate()
	{
		if (!fall)
		{
			transform.position = new Vector3(ball.position.x, ball.position.y, transform.position.z);
		}
	}
}
