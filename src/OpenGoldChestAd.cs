/*
 * Runs the gold-chest reward sequence. OpenChest switches off the EventSystem, shows the backdrop
 * and sets a target 50 units in front of the camera, toward which Update glides the chest. Each
 * tap after that increments numberRumble and starts Rumble: the first tap opens the chest, shakes
 * the camera and reveals the reward, then sets rewardGot. The next tap runs GoAway, which pays
 * GoldToGive through GiveGold, slides the reward off to the right, and after 0.3 s turns the
 * EventSystem back on and hides the chest. Start must run before OpenChest, because it looks up
 * the camera, sounds, data and ad script by tag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Facebook.Unity;
using UnityEngine.Analytics;

public class OpenGoldChestAd : MonoBehaviour
{
    public bool notif;
    public int GoldToGive;
    public GameObject chest;
    public GameObject reward;
    public Vector3 Chestscale;
    public GameObject grad;

    /// <summary>
    /// Set by OpenChest so that Update starts moving and scaling the chest toward chestTarget and
    /// Chestscale.
    /// </summary>
    bool gothere;
    /// <summary>
    /// Lets taps reach Rumble once the chest has been opened; it is never reset here.
    /// </summary>
    bool chestReady;
    /// <summary>
    /// Becomes true 0.4 s after the reward appears; the next tap starts GoAway, which clears it
    /// again.
    /// </summary>
    bool rewardGot;
    bool moveSide;
    bool waiting;
    Vector3 chestTarget;
    public GameObject eventSyst;
    Camera cam;
    MenuSounds menuSounds;
    DataScript data;
    /// <summary>
    /// Maximum shake offset on each axis, in world units, before damping.
    /// </summary>
    float magnitude = 0.15f;
    float duration = 0.15f;
    int numberRumble;
    Animator animChest;
    AdvertScript adScript;
    // Start is called before the first frame update
    void Start()
    {
        menuSounds = GameObject.FindGameObjectWithTag("MenuSounds").GetComponent<MenuSounds>();
        data = GameObject.FindGameObjectWithTag("gameData").GetComponent<DataScript>();
        eventSyst = GameObject.FindGameObjectWithTag("EventSystem");
        cam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        // Child 0 of the chest holds the sprite and the Animator that receives the Open trigger;
        // child 1 is shown when the chest opens and child 2 is hidden at that point.
        animChest = chest.transform.GetChild(0).GetComponent<Animator>();
        adScript = GameObject.FindGameObjectWithTag("AdvertScript").GetComponent<AdvertScript>();

    }

    public void WatchAdGoldChest()
    {
        adScript.PlayRewardedVideo(AdvertScript.AD_REWARD_CHEST_GOLD);
    }

    public void OpenChest()
    {
        menuSounds.PlayHalo();
        transform.GetChild(0).gameObject.SetActive(false);
        // The EventSystem reference may be missing here, so it is looked up again before input is
        // blocked. Without input blocked, UI buttons would react while the chest is on screen.
        if (eventSyst == null)
        {
            eventSyst = GameObject.FindGameObjectWithTag("EventSystem");
        }
        if (eventSyst != null)
        {
            eventSyst.SetActive(false);
        }
       

        // The target follows the camera's current position: 1 unit higher and 50 units along z. A
        // camera at (0, 20, -10) gives (0, 21, 40).
        chestTarget = new Vector3(cam.transform.position.x, cam.transform.position.y + 1f, cam.transform.position.z + 50f);
        grad.gameObject.SetActive(true);
        chest.transform.GetChild(2).gameObject.SetActive(true);
        // A sorting order of 102 draws the chest sprite above sprites with lower orders in the
        // same sorting layer.
        chest.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = 102;
        gothere = true;
        chestReady = true;
    }


    IEnumerator GoAway()
    {
        GiveGold(GoldToGive);

        rewardGot = false;
        moveSide = true;
        grad.GetComponent<OpacityUp>().Opa();
        // Reaching 1000 gold through this reward also shows the prize button on the game-over
        // screen.
        if (data.Gold >= 1000)
        {
            GameObject.FindGameObjectWithTag("GameOver").GetComponent<OverGame>().GetAPrizeButton.SetActive(true);
        }
        yield return new WaitForSeconds(0.3f);
        moveSide = false;
        if (eventSyst != null)
        {
            eventSyst.SetActive(true);
        }
        chest.SetActive(false);
        if (cam.GetComponent<MenuCamera>() != null)
        {
            cam.GetComponent<MenuCamera>().enabled = true;
        }
        yield return null;
    }

    /// <summary>
    /// Adds the gold, refreshes the on-screen total found by the Gold tag, pulses its parent's
    /// Animator, and saves so the reward survives a restart.
    /// </summary>
    void GiveGold(int gold)
    {
        Text goldText;
        Animator animGold;
        goldText = GameObject.FindGameObjectWithTag("Gold").GetComponent<Text>();
        animGold = GameObject.FindGameObjectWithTag("Gold").transform.parent.GetComponent<Animator>();
        data.EarnGold(gold);
        goldText.text = data.Gold.ToString();

        animGold.SetTrigger("Pulse");

        data.Save();
    }


    void StartNotif(System.DateTime date)
    {
    }
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown("k"))
        {
            OpenChest();
        }

        if ((Input.GetMouseButtonDown(0) && rewardGot))
        {
            StartCoroutine(GoAway());

        }

        // Both position and scale must still differ from their targets. Each frame closes 10% of
        // the remaining gap, so after 10 frames about 65% of the distance is covered (1 - 0.9^10).
        if (chest.transform.position != chestTarget && chest.transform.localScale != Chestscale && gothere)
        {
            chest.transform.localScale = Vector3.Lerp(chest.transform.localScale, Chestscale, 0.1f);
            chest.transform.position = Vector3.Lerp(chest.transform.position, chestTarget, 0.1f);
        }



        // Taps are counted only up to 7, but Rumble acts only on the first one.
        if (Input.GetMouseButtonDown(0) && chestReady && numberRumble <= 6)
        {
            numberRumble++;
            StartCoroutine(Rumble());


        }

        if (moveSide)
        {

            // Lerping 10% of the way toward a point 5 units to the right moves the reward 0.5
            // units per frame while moveSide is true.
            reward.transform.position = Vector3.Lerp(reward.transform.position, reward.transform.position + Vector3.right * 5f, 0.1f);


        }
    }

    IEnumerator Rumble()
    {
        // On the first tap the open animation plays, the camera shakes through whichever camera
        // script is present, and the reward shows. rewardGot is set last, so the tap that opened
        // the chest cannot also dismiss it.
        if (numberRumble == 1)
        {
            menuSounds.PlayOpenSound();
            menuSounds.StopLoop();
            animChest.GetComponent<Animator>().SetTrigger("Open");
            yield return new WaitForSeconds(0.5f);
            chest.transform.GetChild(1).gameObject.SetActive(true);
            chest.transform.GetChild(2).gameObject.SetActive(false);



            if (cam.GetComponent<MenuCamera>() != null)
            {
                cam.GetComponent<MenuCamera>().StartScreenShake(0.1f, 0.1f);
            }
            else
            {
                cam.GetComponent<CamFollow>().StartScreenShake(0.1f, 0.1f);
            }
            yield return new WaitForSeconds(0.1f);
            reward.SetActive(true);
            menuSounds.PlayRewardSound(2);
            yield return new WaitForSeconds(0.3f);
            rewardGot = true;
            yield break;
        }

        if (numberRumble > 1)
        {
            yield break;
        }
        menuSounds.PlayTapSound();


        float elapsed = 0.0f;
        // The shake centres on the resting target chestTarget, not the current position, so repeated
        // shakes never drift.
        Vector3 originalChestPos = chestTarget;
        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;

            float percentComplete = elapsed / duration;
            // The damper stays at 1 for the first 75% of the shake, then falls linearly to 0. At
            // 87.5% it gives 1 - (3.5 - 3) = 0.5.
            float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);


            // map noise to [-1, 1]
            float x = Random.value * 2.0f - 1.0f;
            float y = Random.value * 2.0f - 1.0f;
            x *= magnitude * damper;
            y *= magnitude * damper;

            chest.transform.position = new Vector3(originalChestPos.x + x, originalChestPos.y + y, originalChestPos.z);

            yield return null;
        }

        yield return new WaitForSeconds(0.3f);



        // The chest is snapped back to the exact target, so the last random offset does not
        // remain.
        chest.transform.position = chestTarget;

    }
}
