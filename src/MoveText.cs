/*
 * Runs a banner that slides in from the left until it is within minDist of x = 0. A tap that
 * misses every uiMask collider dismisses it, once the player has started and the EventSystem is
 * on. Dismissal starts the ambient music, moves the banner by moveSpeed each frame and deactivates
 * it a second later. OnDisable restores the start position, so enabling it again replays the
 * slide-in.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MoveText : MonoBehaviour
{
    public float minDist;
    Vector3 startPos;
    public bool moveAway;
    public Vector3 moveSpeed;
    public bool reset;
    public bool banner;
    Camera cam;
    public LayerMask uiMask;
    public GameObject grad, chest;

    public bool equipButton;

    public GameObject tutoHand;
    PlayerScript playerScript;

    public GameObject dailyRewardButton;
    public GameObject dailyrewardObj;
    GameObject eventSystem;
	void Start ()
    {
        cam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        // Equip-button instances skip the player lookup, so they must keep banner off, because the
        // tap branch reads playerScript.
        if (!equipButton)
        playerScript = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
        startPos = transform.localPosition;

        if (tutoHand != null)
        {
            // Started by name so that StopCoroutine("ShowHand") can cancel it; the hand appears
            // after 8 s unless the banner is dismissed first.
            StartCoroutine("ShowHand");
        }

        if (banner)
            eventSystem = GameObject.FindGameObjectWithTag("EventSystem");
    }

    IEnumerator Disable()
    {
        yield return new WaitForSeconds(1);
        gameObject.SetActive(false);
        if (dailyrewardObj != null)
        {
            dailyrewardObj.SetActive(false);
            dailyRewardButton.SetActive(false);
        }
    }
    IEnumerator ShowHand()
    {
        yield return new WaitForSeconds(8);
        tutoHand.SetActive(true);
    }

    void Update ()
    {
        if (Input.GetMouseButtonDown(0) && banner)
        {
            // A 0.1-unit ray from the tap's world point; any hit on uiMask means the tap landed on
            // UI, and the banner stays.
            RaycastHit2D hitUI = Physics2D.Raycast(cam.ScreenToWorldPoint(Input.mousePosition), Vector2.right, 0.1f, uiMask);
            if (!hitUI)
            {
                // Blocks dismissal only when grad and chest are both active.
                if (!grad.activeSelf || !chest.activeSelf)
                {
                    if (playerScript.started && eventSystem.activeSelf)
                    {

                        // Clearing banner makes later taps skip this block, so the music and
                        // Disable start only once.
                        banner = false;
                        moveAway = true;

                        GameObject.FindGameObjectWithTag("AudioAmbiance").GetComponent<AudioAmbiance>().StartMusicNow();

                        StartCoroutine(Disable());
                    
                                
                        if (tutoHand != null)
                        {
                            StopCoroutine("ShowHand");
                            tutoHand.SetActive(false);
                        }
                    }
                }
            }
        }

        if (transform.localPosition.x < -minDist && !moveAway)
        {
            // Closes 10% of the gap to x = 0 per frame and stops once x reaches -minDist; from -10
            // the steps are -9, -8.1 and so on.
            transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(0, transform.localPosition.y, transform.localPosition.z), 0.1f);
        }

        else if(moveAway)
        {
            transform.localPosition += moveSpeed;
        }
	}

    void OnDisable()
    {
        transform.localPosition = startPos;
        moveAway = false;
    }
}
