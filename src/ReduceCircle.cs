/*
 * Animates a group of child dots: Start plays a shrink and turns the parent off after 1.3 seconds,
 * and enabling the object again replays the dots growing. After the wait delay, coroutines add one
 * child per frame to dots, and Update changes each listed dot's scale by 0.6 per frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ReduceCircle : MonoBehaviour {

    public bool Sound;
	public float wait, waitlonger;

	public List<GameObject> dots;
	bool shrink;
	bool grow;
	int lvl;

	void Start() {
		lvl = PlayerPrefs.GetInt ("Level");
		// Flags every fourth level: level 8 gives 8 and sets waitlonger to 0.6, while level 9 also
		// gives 8 and does not, and levels below 4 never qualify.
		int multipleOfFour = (int)(Mathf.Floor (lvl / 4) * 4);
		if (lvl == multipleOfFour && lvl >= 4) {
			waitlonger = 0.6f;
		}
		shrink = true;
		StartCoroutine (Shrink ());
		StartCoroutine (Deactivate ());
	}

	/// <summary>
	/// OnEnable runs before Start on the first enable, while shrink is still false, so only later
	/// re-enables call Grow.
	/// </summary>
	void OnEnable() {
		if (shrink) {
			Grow ();
		}
	}

	public void Grow(){
		for (int i = 0; i < transform.childCount; i++) {
			// Children start at zero scale and dots is emptied, so each dot is added again and
			// grows from nothing.
			transform.GetChild (i).localScale = Vector3.zero;
		}
		shrink = false;
		grow = true;
		dots.Clear ();
		StartCoroutine (CoGrow ());
	}
	IEnumerator Deactivate () {
		yield return new WaitForSeconds (1.3f);
		if (transform.parent.gameObject.activeSelf) {
			transform.parent.gameObject.SetActive (false);
		}
	}
		
	IEnumerator CoGrow () {
        yield return new WaitForSeconds(wait);
        if (Sound)
        {
            GetComponent<AudioSource>().volume = GetComponent<AudioSource>().volume * PlayerPrefs.GetInt("VolumeSound", 1);
            GetComponent<AudioSource>().pitch = 1.25f;
            GetComponent<AudioSource>().Play();
        }
        for (int i = 0; i < transform.childCount; i++) {
			dots.Add (transform.GetChild (i).gameObject);
			yield return null;
		}
	}

	IEnumerator Shrink () {
        yield return new WaitForSeconds(wait);
        if (Sound)
        {
            GetComponent<AudioSource>().volume = GetComponent<AudioSource>().volume * PlayerPrefs.GetInt("VolumeSound", 1);
            GetComponent<AudioSource>().pitch = 1.35f;
            GetComponent<AudioSource>().Play();
        }
        for (int i = 0; i < transform.childCount; i++) {
			dots.Add (transform.GetChild (i).gameObject);
			yield return null;
		}
	}

	void Update () {
		if (dots.Count>0 && shrink) {
			for (int i = 0; i < dots.Count; i++) {
				if (dots [i].transform.localScale.x > 0) {
					// A dot shrinking from 1.5 passes 0.9, 0.3 and -0.3 before the next frame
					// clamps it to zero; a growing dot goes 0, 0.6, 1.2, 1.8, then clamps to 1.5.
					dots [i].transform.localScale = new Vector3 (dots [i].transform.localScale.x - 0.6f, dots [i].transform.localScale.y - 0.6f, dots [i].transform.localScale.z);
				}else{
					dots [i].transform.localScale = Vector3.zero;
				}
			}
		} else if (dots.Count > 0 && grow) {
			for (int i = 0; i < dots.Count; i++) {
				if (dots [i].transform.localScale.x < 1.5f) {
					dots [i].transform.localScale = new Vector3 (dots [i].transform.localScale.x + 0.6f, dots [i].transform.localScale.y + 0.6f, dots [i].transform.localScale.z);
				}else{
					dots [i].transform.localScale = new Vector3 (1.5f, 1.5f, 1.5f);
				}
			}
		}
	}
}
