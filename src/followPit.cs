using UnityEngine;

/// <summary>
/// The pit's visual: it eases after the object tagged Pit, and stays put while revive is set so a
/// continue can move the pit without the visual jumping.
/// </summary>
public class followPit : MonoBehaviour
{
	public bool revive;
	public float smooth = 0.2f;

	Transform pit;
	Vector3 offset;

	void Start()
	{
		pit = GameObject.FindGameObjectWithTag("Pit").transform;
		offset = transform.position - pit.position;
	}

	void LateUpdate()
	{
		if (!revive)
		{
			transform.position = Vector3.Lerp(transform.position, pit.position + offset, smooth);
		}
	}
}
