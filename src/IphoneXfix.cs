using System.Collections.Generic;
using UnityEngine;

public class IphoneXfix : MonoBehaviour
{
	private void Start()
	{
	}

	private void Awake()
	{
		// Both sizes are ints, so the ratio is truncated before the comparison: 2436/1125 gives 2
		// and passes, while 1920/1080 gives 1 and fails.
		if (Screen.height / Screen.width > 1.7f)
		{
			if (GetComponent<Camera>() != null)
			{
				GetComponent<Camera>().orthographicSize = 6f;
			}
			// Each listed object is shifted once in world space, by 0.5, 1 and -0.8 units for the
			// three lists in turn.
			for (int i = 0; i < MoveUp.Count; i++)
			{
				MoveUp[i].transform.position += new Vector3(0f, 0.5f, 0f);
			}
			for (int i = 0; i < MoveUpper.Count; i++)
			{
				MoveUpper[i].transform.position += new Vector3(0f, 1f, 0f);
			}
			for (int i = 0; i < MoveDown.Count; i++)
			{
				MoveDown[i].transform.position += new Vector3(0f, -0.8f, 0f);
			}
			if (GetComponent<MenuCamera>() != null)
			{
				GetComponent<MenuCamera>().IphoneXFix = 1f;
			}
			// thisDown is an int, so this object moves by whole units only.
			if (thisDown != 0)
			{
				transform.position += new Vector3(0f, thisDown, 0f);
			}
		}
	}

	public List<GameObject> MoveUp;

	public List<GameObject> MoveUpper;

	public List<GameObject> MoveDown;

	public int thisDown;
}
