/*
 * A stone block that slides from waypoint to waypoint each time MoveStone is called, crushing
 * characters caught against walls. Start spawns the stone prefab at the first point and keeps its
 * physics body and two probe children. GoThere moves the body one physics step at a time,
 * restarting itself until it arrives. Meanwhile FixedUpdate casts short rays from both probes
 * toward the target: a wall hit shakes the camera, and a wall plus a character hit squashes that
 * character.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StoneScript : MonoBehaviour {

    /// <summary>
    /// Visited in list order; after the last point the stone heads back to index 0.
    /// </summary>
    public List<Transform> points;
    int targetIndex;
    public GameObject stone;
    public GameObject Stone;
    public Rigidbody2D rb2d;
    /// <summary>
    /// speed is the fraction of the remaining distance covered per physics step; speedStart is its
    /// value at the start of each move.
    /// </summary>
    public float speedStart, speed;
    public LayerMask walls, chara;
    public Transform target;
    public bool moving;
    CamFollow cam;
    bool shake;
    PlayStoneSounds stoneSounds;

    // Use this for initialization
    void Start () {
        cam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CamFollow>();


        var go = Instantiate(stone, points[0].position, Quaternion.identity, transform);
        go.transform.localScale = transform.localScale;

        // The stone body is the prefab's second child; its own first two children are the probe
        // points the rays start from.
        Stone = go.transform.GetChild(1).gameObject;
        stoneSounds = Stone.GetComponent<PlayStoneSounds>();
        rb2d = Stone.GetComponent<Rigidbody2D>();
        target = points[1];

        targetIndex = 1;
        moving = false;

        // A product below zero means the object is mirrored on exactly one axis, so the probe
        // offsets are negated to match.
        if (transform.localScale.x * transform.localScale.y < 0f)
        {
            Stone.transform.GetChild(0).localPosition = -Stone.transform.GetChild(0).localPosition;
            Stone.transform.GetChild(1).localPosition = -Stone.transform.GetChild(1).localPosition;
        }


        transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
        transform.GetChild(1).GetChild(0).gameObject.SetActive(false);
    }

    void FixedUpdate () {

        // Wall rays reach 0.4 units and character rays 0.2, all aimed from the probes along the
        // stone-to-target direction.
        RaycastHit2D obstacle01 = Physics2D.Raycast(Stone.transform.GetChild(0).position,(target.position - Stone.transform.position).normalized,0.4f,walls);
        RaycastHit2D obstacle02 = Physics2D.Raycast(Stone.transform.GetChild(1).position, (target.position - Stone.transform.position).normalized, 0.4f,walls);

        Debug.DrawRay(Stone.transform.GetChild(0).position, (target.position - Stone.transform.position).normalized * 0.4f, Color.red);
        Debug.DrawRay(Stone.transform.GetChild(1).position, (target.position - Stone.transform.position).normalized * 0.4f, Color.red);

        RaycastHit2D CharaObs01 = Physics2D.Raycast(Stone.transform.GetChild(0).position, (target.position - Stone.transform.position).normalized, 0.2f, chara);
        RaycastHit2D CharaObs02 = Physics2D.Raycast(Stone.transform.GetChild(1).position, (target.position - Stone.transform.position).normalized, 0.2f, chara);

        if (obstacle01)
        {
            // Shaking happens only when the stone is within 5 units vertically of the camera, and
            // not when the ray hits the stone itself.
            if (Mathf.Abs(Stone.transform.position.y - cam.transform.position.y) < 5f && obstacle01.transform != Stone.transform)
            StartCoroutine(ShakeWall());
        }

        // A character is squashed only while a wall is also detected ahead; the first probe's
        // character wins when both see one.
        if (((obstacle01) && obstacle01.transform != Stone.transform) || ((obstacle02) && obstacle02.transform != Stone.transform))
        {

            if ((CharaObs01) || (CharaObs02))
            {
                if (CharaObs01)
                Squash(CharaObs01.transform.gameObject);
                else if (CharaObs02)
                Squash(CharaObs02.transform.gameObject);
            }

        }
    }

    /// <summary>
    /// Plays the squish sound, then calls Squish on the victim's script chosen by tag; any other
    /// tag gets only the sound.
    /// </summary>
    void Squash(GameObject victim)
    {
        stoneSounds.PlaySound(stoneSounds.audi01, stoneSounds.Squish, 1f, 0.23f);

        if (victim.tag == "Player")
            victim.GetComponent<PlayerScript>().Squish();
        else if (victim.tag == "Enemy")
            victim.GetComponent<EnemyScript>().Squish();
        else if (victim.tag == "Props")
            victim.GetComponent<Cactus>().Squish();
        
    }

    IEnumerator ShakeWall()
    {
        // FixedUpdate starts this every step while a wall is hit; the shake flag lets only one
        // sound and one shake through per 0.5 s.
        if (!shake)
        {
            stoneSounds.PlaySound(stoneSounds.audi01, stoneSounds.hitWall, 1f, 0.2f);

            shake = true;
            cam.StartScreenShake(0.07f, 0.1f);
            yield return new WaitForSeconds(0.5f);
            shake = false;
        }
    }

    /// <summary>
    /// Each step covers speed times the remaining gap, so the stone eases in; speed grows by a
    /// third per step up to 1. With speedStart 0.3 it goes 0.3, 0.4, 0.533, 0.711, 0.948, then 1,
    /// at which point it reaches there in one step.
    /// </summary>
    IEnumerator GoThere(Transform there)
    {
  
        moving = true;

        if(Vector3.Distance(Stone.transform.position,there.position) > 0.11f)
        {
            rb2d.MovePosition(Stone.transform.position + (there.position - Stone.transform.position) * speed);

            if (speed < 1)
            {
                speed = Mathf.Min(speed + speed / 3, 1);
            }
            else
                speed = 1;

            yield return new WaitForFixedUpdate();

            StartCoroutine(GoThere(target));
            yield break;
        }
        else
        {
            // Within 0.11 units the stone snaps onto the point, targets the next one and flips the
            // probe offsets for the new direction.
            Stone.transform.position = there.transform.position;

            targetIndex++;

            if (targetIndex > points.Count - 1)
            {
                targetIndex = 0;
            }

            target = points[targetIndex];
            Stone.transform.GetChild(0).localPosition = -Stone.transform.GetChild(0).localPosition;
            Stone.transform.GetChild(1).localPosition = -Stone.transform.GetChild(1).localPosition;
            moving = false;
        }

    }

    public void MoveStone()
    {
        // Calls made while a move is running are ignored; otherwise the speed restarts from
        // speedStart.
        if (!moving)
        {
            stoneSounds.PlaySound(stoneSounds.audi01, stoneSounds.Move, 1f, 0.2f);

            speed = speedStart;
            StartCoroutine(GoThere(target));
        }
    }
}
