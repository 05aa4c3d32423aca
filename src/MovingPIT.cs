/*
 * Raises a pit below the player. After a 1 s delay it climbs 0.002 × speed per physics tick while
 * it sits more than 1.5 units below the camera and the player has health and is not squished. It
 * is never left more than maxpos below the player.
 */
using UnityEngine;
using System.Collections;

public class MovingPIT : MonoBehaviour {
    GameObject player, cam;
    PlayerScript playerScript;
    public float speed;
    public float maxpos;

    bool wait, tapped;
	// Use this for initialization
	void Start ()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        playerScript = player.GetComponent<PlayerScript>();
        cam = GameObject.FindGameObjectWithTag("MainCamera");
        StartCoroutine(Wait());
    }

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(1.0f);
        wait = true;
    }

    void Update()
    {
        // Taps are read each frame and kept for the next physics tick, which a frame may lack.
        tapped |= Input.GetMouseButtonDown(0);
    }

    void FixedUpdate()
    {
        // A tap while the player is at or below y = 0 is used up without starting the pit.
        if (speed == 0 && tapped) //TURN ON PIT AFTER PLAYER STARTS
        {
            tapped = false;
            if (player.transform.position.y > 0)
                speed = 1;
        }

        if (transform.position.y < cam.transform.position.y - 1.5f && wait && playerScript.health > 0 && !playerScript.squish)
        transform.position = new Vector3(transform.position.x, transform.position.y + (0.002f * speed), transform.position.z);

        if (player.transform.position.y - transform.position.y > maxpos && player.activeSelf && wait)
        {
            // Snaps up to the limit: maxpos 5, with the player at 20 and the pit at 12, moves the
            // pit to 15.
            transform.position = new Vector3(transform.position.x, player.transform.position.y - maxpos, transform.position.z);
        }
	}
}
