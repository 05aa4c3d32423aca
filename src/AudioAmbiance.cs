/*
 * Keeps a single music player alive across scenes. Awake keeps the first instance through scene
 * loads and destroys later copies. OnSceneLoaded starts music in the settings menu and counts
 * dungeon loads. StartMusic plays a dungeon track, which turns random after five loads, or a
 * random menu track, then fades it in. Fades step toward target times MusicMultiplier, and the
 * multiplier is 0 when music is off in PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;

public class AudioAmbiance : MonoBehaviour
{
    public float MusicMultiplier;
    public static AudioAmbiance audioScript;
    public List<AudioClip> dungeonMusic;
    public List<AudioClip> MenuMusic;
    public List<AudioClip> Interlude;
    int tower;
    string sceneNow;
    int musicNumb;
    bool switched;
    AudioSource audioSource;

    void Start()
    {
        // Awake runs before Start, so audioSource is already set here.
        if (PlayerPrefs.GetInt("VolumeMusic", 1) == 0)
        {
            MusicMultiplier = 0;
            audioSource.Stop();
        }
    }
    
    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.name == "SettingsMenu")
        {
            StartCoroutine(StartMusic(scene));
        } 
        else if (scene.name == "Infinite_Dungeon")
        {
            // Each dungeon load raises the counter that StartMusic reads, and clearing switched
            // lets the next StartMusic choose a track again.
            GameObject.FindGameObjectWithTag("gameData").GetComponent<DataScript>().numberOfLevelLoaded++;
            switched = false;
        }
    }

    public void SwitchSong(int song)
    {
        StartCoroutine(CoSwitchSong(song));
    }

    /// <summary>
    /// Silences the source at once, starts a fade-down, and after 0.7 s plays the chosen dungeon
    /// clip and fades up to 0.1 of the multiplier. StartMusic later compares tower with the saved
    /// Tower value.
    /// </summary>
    IEnumerator CoSwitchSong(int song)
    {
        VolDown(0, 0.007f);
        audioSource.time = 0;
        audioSource.volume = 0;
        yield return new WaitForSeconds(0.7f);
        audioSource.clip = dungeonMusic[song];
        audioSource.loop = true;
        audioSource.Play();
        tower = song;
        VolUp(0.1f, 0.005f);
    }

    public void StartMusicNow()
    {
        StartCoroutine(StartMusic(SceneManager.GetActiveScene()));
    }

    IEnumerator StartMusic(Scene scene)
    {
        // Restarts only when the scene changed, the saved Tower differs from tower, or the source
        // is silent.
        if (sceneNow != scene.name || PlayerPrefs.GetInt("Tower") != tower || audioSource.volume == 0)
        {
            sceneNow = scene.name;
            audioSource.time = 0;
            audioSource.volume = 0;
            if (scene.name == "Dungeon" || scene.name == "Infinite_Dungeon")
            {
                // After five or more dungeon loads, the track is random among the first four clips
                // and the counter restarts; otherwise it is the first clip. switched keeps that
                // choice until the next dungeon load.
                if (GameObject.FindGameObjectWithTag("gameData").GetComponent<DataScript>().numberOfLevelLoaded >= 5 && !switched)
                {                
                    switched = true;
                    musicNumb = Random.Range(0, 4);
                    GameObject.FindGameObjectWithTag("gameData").GetComponent<DataScript>().numberOfLevelLoaded = 0;
                    print(musicNumb);
                } 
                else if(!switched)
                {
                    musicNumb = 0;
                    switched = true;
                }
                print(musicNumb);
                audioSource.clip = dungeonMusic[musicNumb];
                audioSource.loop = true;
                audioSource.Play();
                tower = 0;
            }
            else
            {
                audioSource.clip = MenuMusic[Random.Range(0, MenuMusic.Count)];
                audioSource.loop = true;
                audioSource.Play();
            }
            audioSource.UnPause();

            yield return new WaitForSeconds(0.1f);

            // Fades in only if nothing raised the volume during the 0.1 s wait.
            if (audioSource.volume == 0)
            {
                audioSource.time = 0;
                VolUp(0.1f, 0.005f);
            }
        }
    }

    public void VolDown(float target, float speed)
    {
        StartCoroutine(ChangeVolumeDown(target, speed));
    }

    public void VolUp(float target, float speed)
    {
        StartCoroutine(ChangeVolumeUp(target, speed));
    }

    /// <summary>
    /// Each step lowers the volume by speed, waits 10 ms and starts a new coroutine for the next
    /// step, then snaps to the target once it is reached. Fading from 0.1 at 0.007 per step takes
    /// about 15 steps.
    /// </summary>
    IEnumerator ChangeVolumeDown(float target, float speed)
    {
        if (audioSource.volume > target * MusicMultiplier)
        {
            audioSource.volume = audioSource.volume - speed;
            yield return new WaitForSeconds(0.01f);
        }
        else
        {
            audioSource.volume = target * MusicMultiplier;
            yield break;
        }

        StartCoroutine(ChangeVolumeDown(target, speed));
    }

    /// <summary>
    /// Steps upward once per physics tick; with multiplier 1, target 0.1 and speed 0.005, the fade
    /// takes about 20 ticks.
    /// </summary>
    IEnumerator ChangeVolumeUp(float target, float speed)
    {
        if (audioSource.volume < target * MusicMultiplier)
        {
            audioSource.volume = audioSource.volume + speed;
            yield return new WaitForFixedUpdate();
        }
        else
        {
            audioSource.volume = target * MusicMultiplier;
            yield break;
        }

        StartCoroutine(ChangeVolumeUp(target, speed));

    }

    /// <summary>
    /// Only the first instance subscribes to sceneLoaded; any later copy is destroyed.
    /// </summary>
    void Awake()
    {
        if (audioScript == null)
        {
            DontDestroyOnLoad(gameObject);
            audioScript = this;
            SceneManager.sceneLoaded += OnSceneLoaded;
        }
        else
        {
            Destroy(gameObject);
        }
        
        if (audioSource == null)
        {
            audioSource = GetComponent<AudioSource>();
        }
    }
}
