/*
 * Acts as a height marker. At start it shows the height in metres and, above medal 2, a platinum
 * count. The first time the player enters its trigger, Break freezes the game for 0.1 s, plays a
 * sound and awards points. It raises the stored best medal, reports the matching achievement,
 * unlocks weapon 38 at medal 2 and shakes the camera. FixedUpdate then eases the medal toward
 * goThere relative to the camera while the distance texts fade. After about four more seconds the
 * medal and this object are deactivated.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class BreakRibbon : MonoBehaviour {

	public int medalNumb;
	public Text PlatinumNumber;
	public Text distance;
	public GameObject medal;
	public GameObject ribbon;
	public GameObject ribbonBroken;
    GameObject cam;
    bool done;
    float goThere;
    DataScript data;

    public List<AudioClip> audioClips;
    private float soundMultiplier;

    private const string GOLD_MEDAL_ACHV_ID = "GOLD_MEDAL_ACHIEVEMENT_ID";
    private const string SILVER_MEDAL_ACHV_ID = "SILVER_MEDAL_ACHIEVEMENT_ID";
    private const string BRONZE_MEDAL_ACHV_ID = "BRONZE_MEDAL_ACHIEVEMENT_ID";



    /// <summary>
    /// Plays only while the ribbon is between 7 below and 10 above the camera's y; with the camera
    /// at y 20, that means y between 13 and 30.
    /// </summary>
    void PlaySound(AudioSource source, AudioClip sound, float pitch, float volume){
		if (cam != null) {
            if (transform.position.y < (cam.transform.position + new Vector3(0, 10, 0)).y)
            {
                if (transform.position.y > (cam.transform.position + new Vector3(0, -7, 0)).y)
                {
                    source.clip = sound;
                    source.volume = volume*soundMultiplier;
                    source.pitch = pitch;
                    source.Play();
                }
            }
        }
	}


    void Start()
    {
        // The stored int scales every volume, so a saved 0 mutes these sounds; the default is 1.
        soundMultiplier = PlayerPrefs.GetInt("VolumeSound", 1);
        cam = GameObject.FindGameObjectWithTag("MainCamera");
        data = GameObject.FindGameObjectWithTag("gameData").GetComponent<DataScript>();
        if (medalNumb > 2)
        {
            // Example: medalNumb 4 shows "2".
            PlatinumNumber.text = (medalNumb - 2).ToString();
        }
        // Example: y 11.5 gives (11.5 - 1.5) * 10 = 100, shown as "100m" on the text and on its
        // first child.
        float height = (transform.position.y - 1.5f) * 10;
        distance.text = height.ToString() + "m";
        distance.transform.GetChild(0).GetComponent<Text>().text = height.ToString() + "m";
        // DropLoot.RibbonPoints runs in Break, after points has been set to 1000 here.
        GetComponent<DropLoot>().points = 1000;
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.transform.tag == "Player")
        {
            // done is set here, so triggers during the 0.1 s freeze do not start Break again.
            if (!done)
            {
                done = true;
                StartCoroutine(Break());
            }
        }
    }

    /// <summary>
    /// Reports 100% progress only when a local user is signed in; the result is only logged.
    /// </summary>
    void ReportAchievements(string achievementName){
        if (Social.localUser.authenticated) {
            Social.ReportProgress(achievementName, 100.0, (bool result) => {
                Debug.Log(result ? "Reported achievement" : "Failed to report achievement");
            });

        }
    }

    IEnumerator Break(){
        goThere = 4.3f;
        // A realtime wait is needed because a scaled wait would not advance while timeScale is 0.
        Time.timeScale = 0;
        yield return new WaitForSecondsRealtime(0.1f);
        Time.timeScale = 1;
        PlaySound(GetComponent<AudioSource>(), audioClips[0], 1f, 0.3f);
        GetComponent<DropLoot>().RibbonPoints();
        // data.Medal stores medalNumb + 1 and only ever grows; medal 0 raises it to at least 1.
        if (medalNumb+1 > data.Medal)
        {
            data.Medal = medalNumb+1;
        }
        if (medalNumb == 0)
        {
            ReportAchievements(BRONZE_MEDAL_ACHV_ID);
        }
        else if(medalNumb == 1)
        {
            ReportAchievements(SILVER_MEDAL_ACHV_ID);
        }
        else if (medalNumb == 2)
        {
            ReportAchievements(GOLD_MEDAL_ACHV_ID);
            // The unlock and the two PlayerPrefs writes happen only the first time weapon 38 is
            // unlocked.
            if (!data.WeaponUnlocked[38])
            {
                data.WeaponUnlocked[38] = true;
                PlayerPrefs.SetInt("WeaponRandom", 0);
                PlayerPrefs.SetInt("SwordCount", 38);
            }
        }
        cam.GetComponent<CamFollow>().StartScreenShake(0.15f, 0.15f);
        // Reparenting makes the medal's localPosition relative to the camera, which FixedUpdate
        // relies on.
        medal.transform.parent = cam.transform;
        ribbon.SetActive(false);
        ribbonBroken.SetActive(true);
        yield return new WaitForSeconds(3f);
        // After three seconds the medal target moves from 4.3 to 7 above the camera.
        goThere = 7;
        PlaySound(GetComponent<AudioSource>(), audioClips[1], 1f, 2f);
        yield return new WaitForSeconds(1f);
        medal.SetActive(false);
        transform.gameObject.SetActive(false);
    }

    void FixedUpdate()
    {
        if (done)
        {
            // Each physics step covers 10% of the remaining gap; moving from y 0 toward 4.3, the
            // first step reaches 0.43.
            medal.transform.localPosition = Vector3.Lerp(medal.transform.localPosition, new Vector3(0, goThere, 1), 0.1f);
            medal.transform.localScale = Vector3.Lerp(medal.transform.localScale, new Vector3(0.3f, 0.3f, 0), 0.1f);
            // Alpha drops by 0.1 each physics step, so starting from 1 the texts become
            // transparent in about ten steps.
            distance.color = distance.color - new Color(0, 0, 0, 0.1f);
            distance.transform.GetChild(0).GetComponent<Text>().color = distance.transform.GetChild(0).GetComponent<Text>().color - new Color(0, 0, 0, 0.1f);
        }
    }
}
