/*
 * Checks once a second from Start onward: when the player is more than 200 units above this wall,
 * the wall moves 600 units up, so a wall at 0 with the player at 250 goes to 600.
 */
using UnityEngine;
using System.Collections;

public class moveWall : MonoBehaviour
{

    GameObject player;
	// Use this for initialization
	void Start ()
    {

        player = GameObject.FindGameObjectWithTag("Player");
        StartCoroutine(moveIT());
    }

    IEnumerator moveIT()
    {

        if ((player.transform.position.y - transform.position.y) > 200)
        {
            transform.position += new Vector3(0, 600, 0);
        }

        yield return new WaitForSeconds(1);
        StartCoroutine(moveIT());
    }
}
