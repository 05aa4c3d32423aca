/*
 * At start, shows sprite BG[rdm], or when Connection is set, the sprite at the theme index of the
 * GenerationInfinite on the Generation-tagged object.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomBackground : MonoBehaviour {

	public List<Sprite> BG;
	public int rdm;
	public bool Connection;

	void Start () {
		
		if (Connection == false) {
			gameObject.GetComponent<SpriteRenderer> ().sprite = BG [rdm];

		} else {
			gameObject.GetComponent<SpriteRenderer> ().sprite =  BG [GameObject.FindGameObjectWithTag ("Generation").GetComponent<GenerationInfinite> ().theme];
		}
	}
}
