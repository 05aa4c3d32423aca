/*
 * Keeps the trap object switching: off for scds seconds, then on for scds seconds, repeating by
 * restarting the coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Trap : MonoBehaviour {

    public GameObject trap;
    public float scds;
    // Use this for initialization
	void Start () {
        StartCoroutine(Activate());
	}

    IEnumerator Activate()
    {
        trap.SetActive(false);
        yield return new WaitForSeconds(scds);
        trap.SetActive(true);
        yield return new WaitForSeconds(scds);
        StartCoroutine(Activate());
    }
}
