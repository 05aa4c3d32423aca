/*
 * Each physics step moves this object 0.1 units toward trajectory and grows its scale by up to 0.1
 * toward MaxSize. Reset puts it back at the local origin at scale 0.3 once per second, restarting
 * itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StoneSpitFire : MonoBehaviour {

    public GameObject trajectory;
    public float MaxSize;
	// Use this for initialization
	void Start () {
		
	}
	
	void FixedUpdate () {

        // MoveTowards lands exactly on its target, so both checks end up equal and the updates
        // stop.
        if (transform.position != trajectory.transform.position || transform.localScale != new Vector3(MaxSize,MaxSize,1))
        {
            transform.position =  Vector3.MoveTowards(transform.position, trajectory.transform.position, 0.1f);
            transform.localScale = Vector3.MoveTowards(transform.localScale, new Vector3(MaxSize, MaxSize, 1), 0.1f);
        }
    }

    IEnumerator Reset()
    {
        yield return new WaitForSeconds(1);
        transform.localPosition = Vector3.zero;
        transform.localScale =new Vector3(0.3f,0.3f,1);
        StartCoroutine(Reset());
    }
}
