/*
 * Plays menu sounds. Each public method sends one fixed clip with a fixed pitch and volume through
 * PlaySound to one of three AudioSources. A new sound on a source therefore cuts off whatever that
 * source was playing. Volumes are scaled by soundMultiplier. Some sounds are delayed 0.1 s or
 * chained through coroutines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Expects an AudioSource on this object and on its first two children: uiSource for UI clicks,
/// scrollSource for scroll and reward sounds, loopSource for loops.
/// </summary>
public class MenuSounds : MonoBehaviour
{
    AudioSource uiSource, scrollSource, loopSource;
    public AudioClip Select, Select02, Board, Unlock, Cancel, Tap, Open, turn;
    public List<AudioClip> reward;
    public AudioClip scrollSide, scrollLoop, Halo, Fillup, PauseSound, UnPauseSound;

    public float soundMultiplier;

    void Start()
    {
        uiSource = GetComponent<AudioSource>();
        scrollSource = transform.GetChild(0).GetComponent<AudioSource>();
        loopSource = transform.GetChild(1).GetComponent<AudioSource>();

        // Read as an integer with a default of 1, so a stored 0 mutes every sound and 1 leaves the
        // written volumes unchanged.
        soundMultiplier = PlayerPrefs.GetInt("VolumeSound", 1);
    }

    public void PlayPauseSound()
    {
        PlaySound(uiSource, PauseSound, 1, 0.3f);
    }
    public void PlayUnPauseSound()
    {
        PlaySound(uiSource, UnPauseSound, 1, 0.3f);
    }
    public void PlayScrollSideSound()
    {
        PlaySound(scrollSource, scrollSide, 1, 0.2f);
    }

    public void PlayScrollSideLowSound()
    {
        PlaySound(scrollSource, scrollSide, 0.7f, 0.1f);
    }

    public void PlayScrollLoop()
    {
        // Starts only when the loop source is idle; MenuCamera calls this on every drag frame, and
        // restarting would cut the clip each time.
        if (!loopSource.isPlaying)
        {
            loopSource.volume = 0.1f * soundMultiplier;
            loopSource.clip = scrollLoop;
            loopSource.Play();

        }
    }
    /// <summary>
    /// Unlike the other loopSource sounds this interrupts whatever is playing.
    /// </summary>
    public void PlayHalo()
    {
            loopSource.volume = 0.35f * soundMultiplier;
            loopSource.clip = Halo;
            loopSource.Play();
    }
    public void PlayFillup()
    {
        if (!loopSource.isPlaying)
        {
            loopSource.volume = 0.35f * soundMultiplier;
            loopSource.clip = Fillup;
            loopSource.Play();

        }
    }

    public void StopLoop()
    {
        // Stops whatever loopSource holds, including Halo or Fillup.
        loopSource.Stop();
    }

    public void PlayRewardSound(int charaweapongem)
    {
        StartCoroutine(CoReward(charaweapongem));
    }
    IEnumerator CoReward(int charaweapongem)
    {
        PlaySound(scrollSource, turn, 1, 0.2f);
        // Waits for the turn clip to finish first. charaweapongem must be a valid index into
        // reward, or the second step throws.
        while (scrollSource.isPlaying)
            yield return null;

        PlaySound(scrollSource, reward[charaweapongem], 1, 0.25f);
    }

    public void PlayOpenSound()
    {

        PlaySound(uiSource, Open, 1, 0.3f);
    }

    public void PlayTapSound()
    {
        PlaySound(uiSource, Tap, 1, 0.3f);
    }

    public void PlayButtonSound()
    {
        PlaySound(uiSource, Select, 1, 0.15f);
    }

    public void PlayButton02Sound()
    {
        PlaySound(uiSource, Select02, 0.7f, 0.2f);
    }
    public void PlayWrongButtonSound()
    {
        // Same clip as PlayButtonSound, at half pitch.
        PlaySound(uiSource, Select, 0.5f, 0.2f);
    }

    public void PlayBoardSound()
    {
        StartCoroutine(CoPlayBoardSound());
    }

    IEnumerator CoPlayBoardSound()
    {
        // These delays run as coroutines on this component, so deactivating its object drops any
        // sound still pending.
        yield return new WaitForSeconds(0.1f);
        PlaySound(uiSource, Board, 1, 0.2f);
    }
    public void PlayUnlockSound()
    {
        StartCoroutine(CoPlayUnlockSound());
    }

    IEnumerator CoPlayUnlockSound()
    {
        yield return new WaitForSeconds(0.1f);
        PlaySound(uiSource, Unlock, 1, 0.25f);
    }

    public void PlayUnlockLowSound()
    {
        StartCoroutine(CoPlayUnlockLowSound());
    }

    IEnumerator CoPlayUnlockLowSound()
    {
        yield return new WaitForSeconds(0.1f);
        PlaySound(uiSource, Unlock, 0.7f, 0.25f);
    }

    public void PlayCancelSound()
    {
        PlaySound(uiSource, Cancel, 1, 0.2f);
    }

    void PlaySound(AudioSource source, AudioClip sound, float pitch, float volume)
    {
        // Every call sets clip, volume and pitch together, so a lowered pitch from an earlier call
        // never carries over.
        source.clip = sound;
        source.volume = volume * soundMultiplier;
        source.pitch = pitch;
        source.Play();
    }
}
