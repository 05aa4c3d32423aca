using System.Collections;
using UnityEngine;

/// <summary>
/// The dungeon camera: while enabled it rises with the player (never down) and it can shake.
/// </summary>
public class CamFollow : MonoBehaviour
{
	public float offsetY = 2f;
	public float smooth = 0.1f;

	GameObject player;
	bool shake;
	Vector3 shakeOffset;

	void Start()
	{
		player = GameObject.FindGameObjectWithTag("Player");
	}

	void LateUpdate()
	{
		float target = player.transform.position.y + offsetY;
		if (target > transform.position.y - shakeOffset.y)
		{
			float y = Mathf.Lerp(transform.position.y - shakeOffset.y, target, smooth);
			transform.position = new Vector3(transform.position.x, y + shakeOffset.y, transform.position.z);
		}
	}

	public void StartScreenShake(float duration, float magnitude)
	{
		StartCoroutine(ScreenShake(duration, magnitude));
	}

	/// <summary>
	/// As the menu camera's shake: one at a time, full strength for the first 75% then fading to 0,
	/// then 0.3 s before the next. The offset is added on top of the following.
	/// </summary>
	IEnumerator ScreenShake(float duration, float magnitude)
	{
		if (!shake)
		{
			shake = true;
			float elapsed = 0.0f;
			while (elapsed < duration)
			{
				elapsed += Time.deltaTime;
				float percentComplete = elapsed / duration;
				float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);
				float x = Random.value * 2.0f - 1.0f;
				float y = Random.value * 2.0f - 1.0f;
				Vector3 offset = new Vector3(x * magnitude * damper, y * magnitude * damper, 0);
				transform.position = transform.position - shakeOffset + offset;
				shakeOffset = offset;
				yield return null;
			}
			transform.position = transform.position - shakeOffset;
			shakeOffset = Vector3.zero;
			yield return new WaitForSeconds(0.3f);
			shake = false;
		}
	}
}
