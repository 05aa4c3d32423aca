/*
 * Settings menu buttons that toggle music, sound and a REC flag stored in PlayerPrefs, where a
 * stored 1 means on and 0 means off, with 1 as the default when a key is unset. Each toggle flips
 * the stored value and shows the matching cross object while that feature is off. Start hides the
 * crosses for settings that are on, so the crosses begin active in the scene. Other buttons open a
 * Twitter profile, unlock all characters and weapons, or delete the save and return to the splash
 * scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SetSettings : MonoBehaviour
{

    /// <summary>
    /// Cross objects that are shown while the matching setting is off.
    /// </summary>
    public GameObject musicCross, soundCross, recCross;
    AudioAmbiance music;
    MenuSounds sounds;

    private void Start()
    {
        // Both lookups need objects with these tags in the scene, because the music and sound
        // toggles use the components found here.
        music = GameObject.FindGameObjectWithTag("AudioAmbiance").GetComponent<AudioAmbiance>();
        sounds = GameObject.FindGameObjectWithTag("MenuSounds").GetComponent<MenuSounds>();
        if (PlayerPrefs.GetInt("VolumeMusic", 1) == 1)
        {
            musicCross.SetActive(false);
        }
        if (PlayerPrefs.GetInt("VolumeSound", 1) == 1)
        {
            soundCross.SetActive(false);
        }
        if (PlayerPrefs.GetInt("REC", 1) == 1)
        {
            recCross.SetActive(false);
        }

    }

    //REC Button
    public void ControlREC()
    {
        // A stored value other than 0 or 1 matches neither branch, so the flag and its cross stay
        // unchanged.
        if (PlayerPrefs.GetInt("REC", 1) == 1)
        {
            PlayerPrefs.SetInt("REC", 0);
            recCross.SetActive(true);


        }
        else if (PlayerPrefs.GetInt("REC", 1) == 0)
        {
            PlayerPrefs.SetInt("REC", 1);
            recCross.SetActive(false);


        }
    }

    //Volume Music Buton Script
    public void MusicVolume()
    {
        // Turning music on resumes playback at volume 0.1 with multiplier 1.3, while turning it
        // off pauses the source and sets the multiplier to zero.
        if (PlayerPrefs.GetInt("VolumeMusic", 1) == 0)
        {
            music.GetComponent<AudioSource>().Play();
            music.GetComponent<AudioSource>().volume = 0.1f;
            music.MusicMultiplier = 1.3f;
            PlayerPrefs.SetFloat("VolumeMusic", 1.3f);
            musicCross.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("VolumeMusic", 1) == 1)
        {
            music.GetComponent<AudioSource>().Pause();
            music.MusicMultiplier = 0f;
            PlayerPrefs.SetInt("VolumeMusic", 0);
            musicCross.SetActive(true);
        }
    }

    //Volume Sound Button  Script

    public void SoundVolume()
    {
        if (PlayerPrefs.GetInt("VolumeSound", 1) == 0)
        {
            // Sound effects are scaled by soundMultiplier, so 1 restores them and 0 mutes them.
            sounds.soundMultiplier = 1f;
            PlayerPrefs.SetInt("VolumeSound", 1);
            soundCross.SetActive(false);

        }
        else if (PlayerPrefs.GetInt("VolumeSound", 1) == 1)
        {
            sounds.soundMultiplier = 0f;
            PlayerPrefs.SetInt("VolumeSound", 0);
            soundCross.SetActive(true);

        }
    }
    /// <summary>
    /// Set by any pause callback, and CoOpenTwitter reads it to tell whether the app URL took the
    /// user away.
    /// </summary>
    bool mIsAppLeft = false;

    void OnApplicationPause(bool inIsPause)

    {
        mIsAppLeft = true;

    }
   
    public void OpenTwitter(string username)
    {
        StartCoroutine(CoOpenTwitter(username));
    }

    IEnumerator CoOpenTwitter(string username)
    {
        // The Twitter app URL is tried first. If no pause arrives within one second, the web
        // profile opens instead; when a pause did arrive, the flag is cleared so a later call
        // starts fresh.
        Application.OpenURL("twitter:///user?screen_name=" + username); yield return new WaitForSeconds(1); if (mIsAppLeft)
        {
            mIsAppLeft = false;
        }
        else
        {
            Application.OpenURL("http://www.twitter.com/" + username);
        }
    }

    public void UnlockAll()
    {
        // Every character and weapon flag is set to true, then the active scene reloads so the
        // menus read the new flags.
        DataScript data = GameObject.FindGameObjectWithTag("gameData").GetComponent<DataScript>();
        for( int i = 0;  i < data.CharactersUnlocked.Count; i++)
        {
            data.CharactersUnlocked[i] = true;
        }
        for (int i = 0; i < data.WeaponUnlocked.Count; i++)
        {
            data.WeaponUnlocked[i] = true;
        }
        UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

    }



    public void DeleteAll()
    {

        // This needs an object tagged gameData, and the coroutine leaves the scene after the save
        // is deleted.
        DataScript data = GameObject.FindGameObjectWithTag("gameData").GetComponent<DataScript>();
        data.DeleteSave();
        StartCoroutine(WaitAndLeave());
       
    }

   IEnumerator WaitAndLeave()
    {
        // The save is deleted first, then one second passes before SplashScene loads. The old
        // DataScript, kept across scenes, is destroyed first, so the splash makes a fresh one.
        yield return new WaitForSeconds(1f);
        Destroy(DataScript.gameData.gameObject);
        DataScript.gameData = null;
        UnityEngine.SceneManagement.SceneManager.LoadScene("SplashScene");
    }

    
}
