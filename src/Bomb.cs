/*
 * Works as a fused bomb. The first collision lights it. Two seconds later it shows the explosion,
 * then hits the player and every Enemy- and Props-tagged object within 2 units. Each target has
 * its velocity cleared, is pushed straight away from the bomb with a force of 1000 and takes
 * strengh damage. After another 0.1 s the bomb's parent object is deactivated.
 */
using UnityEngine;
using System.Collections;

public class Bomb : MonoBehaviour {

	public int strengh;
	public GameObject explosion;
	public GameObject[] Enemies;
	public GameObject[] Props;
    GameObject player;
    bool lit;
	// Use this for initialization
	void Start () {

	}

	IEnumerator BlowUp(){
		// Targets are gathered when the fuse is lit, so objects that appear during the two-second
		// wait are not hit.
		Enemies = GameObject.FindGameObjectsWithTag ("Enemy");
        Props = GameObject.FindGameObjectsWithTag("Props");
        player = GameObject.FindGameObjectWithTag("Player");
		yield return new WaitForSeconds (2f);
		explosion.SetActive (true);

        if (Vector2.Distance(transform.position, player.transform.position) < 2) {
            // The direction is normalized, so the push is the same at any distance inside the
            // radius. Example: bomb at (0, 0) and player at (1, 1) gives distance 1.41 and
            // direction (0.71, 0.71).
            Vector2 dir = player.transform.position - transform.position;
            dir.Normalize();
            // Velocity is cleared first so earlier motion does not weaken the push.
            player.transform.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            player.transform.GetComponent<Rigidbody2D>().AddForce(dir * 1000f);

            player.transform.GetComponent<PlayerScript>().Damage(strengh);
        }

		for (int a = 0; a < Enemies.Length; a++) {
			if (Vector2.Distance (transform.position, Enemies [a].transform.position) < 2) {
				Vector2 dir = Enemies [a].transform.position - transform.position;
				dir.Normalize();
				Enemies [a].transform.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
				Enemies [a].transform.GetComponent<Rigidbody2D>().AddForce(dir * 1000f);

				Enemies[a].transform.GetComponent<EnemyScript> ().Damage (strengh);
			}	
		}
        for (int a = 0; a < Props.Length; a++) {
            if (Vector2.Distance(transform.position, Props[a].transform.position) < 2) {
                Vector2 dir = Props[a].transform.position - transform.position;
                dir.Normalize();
                Props[a].transform.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                Props[a].transform.GetComponent<Rigidbody2D>().AddForce(dir * 1000f);

                // Every Props-tagged object in range must have a Rigidbody2D and a Cactus
                // component.
                Props[a].transform.GetComponent<Cactus>().Damage(strengh);
            }
        }
        yield return new WaitForSeconds(0.1f);
        // Deactivating the parent also hides the bomb itself and stops its scripts.
        transform.parent.gameObject.SetActive(false);
    }

	void OnCollisionEnter2D(Collision2D coll){
		// Only the first collision lights the fuse; later ones do not blow it up again.
		if (!lit) {
			lit = true;
			StartCoroutine (BlowUp ());
		}
	}
}
