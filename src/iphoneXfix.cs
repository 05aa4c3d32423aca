using System.Collections.Generic;
using UnityEngine;

public class IphoneXfix : MonoBehaviour
{
	private void Start()
	{
	}

	private void Awake()
	{
		// Both sizes are ints, so the division truncates; only screens at least twice as tall as
		// wide pass.
		if (Screen.height / Screen.width > 1.7f)
		{
			if (base.GetComponent<Camera>() != null)
			{
				base.GetComponent<Camera>().orthographicSize = 6f;
			}
			for (int i = 0; i < this.MoveUp.Count; i++)
			{
				this.MoveUp[i].transform.position += new Vector3(0f, 0.5f, 0f);
			}
			for (int i = 0; i < this.MoveUpper.Count; i++)
			{
				this.MoveUpper[i].transform.position += new Vector3(0f, 1f, 0f);
			}
			for (int i = 0; i < this.MoveDown.Count; i++)
			{
				this.MoveDown[i].transform.position += new Vector3(0f, -0.8f, 0f);
			}
			if (base.GetComponent<MenuCamera>() != null)
			{
				base.GetComponent<MenuCamera>().IphoneXFix = 1f;
			}
			// thisDown is an int, so this shift moves only in whole world units.
			if (this.thisDown != 0)
			{
				base.transform.position += new Vector3(0f, (float)this.thisDown, 0f);
			}
		}
	}

	public List<GameObject> MoveUp;

	public List<GameObject> MoveUpper;

	public List<GameObject> MoveDown;

	public int thisDown;
}
