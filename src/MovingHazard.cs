/*
 * Spawns one hazard prefab at the first point and moves the prefab's second child. In translate
 * mode the child loops through points, pausing wait seconds at each. In rotate mode points[1]
 * spins while the rigidbody is pinned to points[0].
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//Simple moving hazards
public class MovingHazard : MonoBehaviour {

    public bool translate, rotate;
    public float speed;
    public float wait;
    public GameObject hazard;
    GameObject Hazard;
    public List<GameObject> points;

    int targetIndex;
    bool done;
    Rigidbody2D rb2d;
	// Use this for initialization
	void Start ()
    {

        // Starts toward points[1], so both modes need at least two points.
        targetIndex = 1;
        GameObject hazardObj = Instantiate(hazard, points[0].transform.position, Quaternion.identity);
        hazardObj.transform.localScale = transform.localScale;
        hazardObj.transform.localScale *= 0.9f;
        // Only child index 1 of the spawned copy moves, so the prefab needs at least two children.
        Hazard = hazardObj.transform.GetChild(1).gameObject;
        rb2d = Hazard.GetComponent<Rigidbody2D>();
        for (int i = 0; i < points.Count; i++)
        {
            points[i].GetComponent<SpriteRenderer>().enabled = false;
        }

    }

    void FixedUpdate ()
    {

        if (translate)
        {
            if (Hazard.transform.position != points[targetIndex].transform.position)
            {
                // Each tick steps speed / 100 plus deltaTime, so speed 5 at a 0.02 s step moves
                // 0.07 units. MoveTowards lands exactly on the target, so the equality branch
                // below is reached.
                Hazard.transform.position = Vector3.MoveTowards(Hazard.transform.position, points[targetIndex].transform.position,(speed /100) + Time.deltaTime);
            }

            else if (Hazard.transform.position == points[targetIndex].transform.position && done == false && !done)
            {
                // done stops a second Wait from starting during the pause.
                StartCoroutine(Wait());
            }
        }

        if (rotate && rb2d.GetComponent<CircleCollider2D>().enabled) //ROTATE
        {
            points[1].transform.Rotate(new Vector3(0, 0, speed * Time.deltaTime));
            rb2d.MovePosition(points[0].transform.position);
        }

    }

    IEnumerator Wait()
    {
        done = true;
        yield return new WaitForSeconds(wait);
        targetIndex += 1;
        // After the last point it returns to points[0], closing the loop.
        if (targetIndex >= points.Count)
            targetIndex = 0;
        done = false;
    }

}
