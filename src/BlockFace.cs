/*
 * When enabled, shows the face objects chosen for the current generation theme, using one on/off
 * list per theme whose entries match Faces by index.
 */
using UnityEngine;
using System.Collections.Generic;

public class BlockFace : MonoBehaviour {

	public List<GameObject> Faces;
	public List<bool> FacePrairie;
	public List<bool> FaceForest;
	public List<bool> FaceDesert;
	public List<bool> FaceNight;
	GenerationInfinite gen;
	// Use this for initialization
	void SetFace (List<bool> themeFaces){
		// Loops over the theme list, so it must not be longer than Faces; any extra Faces keep
		// their current state.
		for (int a = 0; a < themeFaces.Count; a++) {
			if (themeFaces [a]) {
				Faces [a].SetActive (true);
			} else if (!themeFaces [a]) {
				Faces [a].SetActive (false);
			}
		}
	}
	void OnEnable () {
		gen = GameObject.FindGameObjectWithTag ("Generation").GetComponent<GenerationInfinite> ();
		// A theme outside 0 to 3 changes no face.
		if (gen.theme == 0) {
			SetFace (FacePrairie);
		} else	if (gen.theme == 1) {
			SetFace (FaceForest);
		} else if (gen.theme == 2) {
			SetFace (FaceDesert);
		} else if (gen.theme == 3) {
			SetFace (FaceNight);
		}
	}

	
}
