/*
 * Holds the level's background and hole art, and shortly after start puts a gradient under the
 * main camera's first child: GradientFinal when lvl equals numberFloors, Gradient otherwise.
 */
using UnityEngine;
using System.Collections;

public class BackgroundSelect : MonoBehaviour {

	public GameObject background;
	public GameObject Gradient;
    public GameObject GradientFinal;
    public Sprite HoleUp;
	public Sprite HoleBottom;
	public Color HoleUpColor = Color.white;
	public Color HoleBottomColor = Color.white;
    // Use this for initialization
    void Start () {
		StartCoroutine (CoStart ());
	}

	IEnumerator CoStart(){
		Transform cam = GameObject.FindGameObjectWithTag ("MainCamera").transform.GetChild (0);
		// GenerationInfinite's lvl and numberFloors are compared only after this short wait, not
		// during Start.
		yield return new WaitForSeconds (0.001f);
		if (GetComponent<GenerationInfinite> ().lvl == GetComponent<GenerationInfinite> ().numberFloors) {
            Instantiate(GradientFinal, cam);
        }
        else {
            Instantiate(Gradient, cam);
        }
    }
}
