using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs the first-play tutorial in the game scene, and turns itself off once the first daily chest
/// has been opened. Otherwise it hides the menu UI, pauses the pit and clock, puts game over in
/// tutorial mode, shows the hint animation and spawns the tutorial blocks. The hint hides on each
/// press and may come back a second after release. When the player first climbs past y 35, the pit,
/// clock and music start.
/// </summary>
public class TutorialScript : MonoBehaviour
{


    public GameObject tutoBlocks, menuButtons, bannerStart, dailyRewardButton, dailyRewardScript, bigArrow;
    GameObject tuto, player;
    Animator anim;
    bool done;

    // Use this for initialization
    void Start()
    {
        // The tutorial is for a new player: once the first daily quest chest is opened, it no
        // longer runs.
        if (GameObject.FindGameObjectWithTag("gameData").GetComponent<DataScript>().FirstDailyChest)
        {
            gameObject.SetActive(false);
            return;
        }
        GameObject.FindGameObjectWithTag("AudioAmbiance").GetComponent<AudioSource>().Play();

        menuButtons.SetActive(false);
        bannerStart.SetActive(false);
        dailyRewardButton.SetActive(false);
        dailyRewardScript.SetActive(false);

        // Pit speed and movement stay off until Update sees the player above y 35.
        GameObject.FindGameObjectWithTag("Clock").GetComponent<ClockScript>().pitSpeed = 0f;

        GameObject.FindGameObjectWithTag("Pit").GetComponent<MovingPIT>().enabled = false;

        GameObject.FindGameObjectWithTag("GameOver").GetComponent<OverGame>().tuto = true;

        tuto = GameObject.FindGameObjectWithTag("Tutorial").transform.GetChild(0).gameObject;

        anim = tuto.GetComponent<Animator>();


        tuto.SetActive(true);

        player = GameObject.FindGameObjectWithTag("Player");

      GameObject blocks =  Instantiate(tutoBlocks);
        
        // Game over is handed the first child of the spawned blocks as its tutorial arrow.
        GameObject.FindGameObjectWithTag("GameOver").GetComponent<OverGame>().tutoArrowObj = blocks.transform.GetChild(0).gameObject;

        bigArrow.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {

        if (Input.GetMouseButtonDown(0))
            tuto.SetActive(false);

        // Each release starts its own delayed check, so quick taps queue several.
        if (Input.GetMouseButtonUp(0))
            StartCoroutine(waitAndactivate());

        // done makes the resume happen only once.
        if (player.transform.position.y > 35 && !done)
        {
            bigArrow.GetComponent<Animator>().SetBool("Stop", true);
            done = true;
            GameObject.FindGameObjectWithTag("Pit").GetComponent<MovingPIT>().enabled = true;
            GameObject.FindGameObjectWithTag("Clock").GetComponent<ClockScript>().pitSpeed = 1f;

            GameObject.FindGameObjectWithTag("AudioAmbiance").GetComponent<AudioAmbiance>().StartMusicNow();
        }



    }

    IEnumerator waitAndactivate()
    {
        yield return new WaitForSeconds(1f);
        // After a second, a player below y 2 who is not falling gets the hint with Side false;
        // below 3.9 it shows with Side true. Higher or falling players get no hint.
        if (player.transform.position.y < 2f && !player.GetComponent<PlayerScript>().fall)
        {
            tuto.SetActive(true);
            anim.SetBool("Side", false);

        }
        else if (player.transform.position.y < 3.9f && !player.GetComponent<PlayerScript>().fall)
        {
            tuto.SetActive(true);
            anim.SetBool("Side", true);
        }
    }
}
