/*
 * Spins its object about the z axis by speed degrees every physics step.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {

	public float speed;


	// Use this for initialization
	void Start () {
		
	}
	
	void FixedUpdate () {
		if (gameObject.activeSelf) {
			{
				transform.Rotate (new Vector3 (0, 0, speed));

			}
		}
	}
}
