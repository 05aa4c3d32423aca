/*
 * Gives this sprite one of the first two backgrounds held by the parent block's background object,
 * mirrored when the parent is flipped horizontally.
 */
using UnityEngine;

public class BGFlip : MonoBehaviour {

    // Use this for initialization
    void Start () {
		// The integer Range(0, 2) yields 0 or 1, so only BG[0] and BG[1] are used.
		GetComponent<SpriteRenderer>().sprite = transform.parent.GetComponent<BlockScript>().background.GetComponent<RandomBackground>().BG[Random.Range(0, 2)];
        if (transform.parent.localScale.x < 0)
        {
            transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
        }
    }
	
}
