using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Expects an AudioSource on this object and on its first two children: audi01 for UI clicks,
/// audi02 for scroll and reward sounds, audi03 for loops.
/// </summary>
public class MenuSounds : MonoBehaviour
{
    AudioSource audi01, audi02, audi03;
    public AudioClip Select, Select02, Board, Unlock, Cancel, Tap, Open, turn;
    public List<AudioClip> reward;
    public AudioClip scrollSide, scrollLoop, Halo, Fillup, PauseSound, UnPauseSound;

    public float soundMultiplier;

    void Start()
    {
        audi01 = GetComponent<AudioSource>();
        audi02 = transform.GetChild(0).GetComponent<AudioSource>();
        audi03 = transform.GetChild(1).GetComponent<AudioSource>();

        // Stored as an integer, so volume is effectively on (1) or off (0); defaults to on.
        soundMultiplier = PlayerPrefs.GetInt("VolumeSound", 1);
    }

    public void PlayPauseSound()
    {
        PlaySound(audi01, PauseSound, 1, 0.3f);
    }
    public void PlayUnPauseSound()
    {
        PlaySound(audi01, UnPauseSound, 1, 0.3f);
    }
    public void PlayScrollSideSound()
    {
        PlaySound(audi02, scrollSide, 1, 0.2f);
    }

    public void PlayScrollSideLowSound()
    {
        PlaySound(audi02, scrollSide, 0.7f, 0.1f);
    }

    public void PlayScrollLoop()
    {
        // Only starts when idle so per-frame calls while dragging do not restart the loop.
        if (!audi03.isPlaying)
        {
            audi03.volume = 0.1f * soundMultiplier;
            audi03.clip = scrollLoop;
            audi03.Play();

        }
    }
    /// <summary>
    /// Unlike the other audi03 sounds this interrupts whatever is playing.
    /// </summary>
    public void PlayHalo()
    {
            audi03.volume = 0.35f * soundMultiplier;
            audi03.clip = Halo;
            audi03.Play();
    }
    public void PlayFillup()
    {
        if (!audi03.isPlaying)
        {
            audi03.volume = 0.35f * soundMultiplier;
            audi03.clip = Fillup;
            audi03.Play();

        }
    }

    public void StopLoop()
    {
        audi03.Stop();
    }

    public void PlayRewardSound(int charaweapongem)
    {
        StartCoroutine(CoReward(charaweapongem));
    }
    /// <summary>
    /// Waits for the turn sound to finish before the reward clip; charaweapongem must be a valid
    /// index into reward.
    /// </summary>
    IEnumerator CoReward(int charaweapongem)
    {
        PlaySound(audi02, turn, 1, 0.2f);
        while (audi02.isPlaying)
            yield return null;

        // Reward clip for the given index, played on the same source once it falls silent.
        PlaySound(audi02, reward[charaweapongem], 1, 0.25f);
    }

    public void PlayOpenSound()
    {

        PlaySound(audi01, Open, 1, 0.3f);
    }

    public void PlayTapSound()
    {
        PlaySound(audi01, Tap, 1, 0.3f);
    }

    public void PlayButtonSound()
    {
        PlaySound(audi01, Select, 1, 0.15f);
    }

    public void PlayButton02Sound()
    {
        PlaySound(audi01, Select02, 0.7f, 0.2f);
    }
    public void PlayWrongButtonSound()
    {
        PlaySound(audi01, Select, 0.5f, 0.2f);
    }

    public void PlayBoardSound()
    {
        StartCoroutine(CoPlayBoardSound());
    }

    IEnumerator CoPlayBoardSound()
    {
        yield return new WaitForSeconds(0.1f);
        PlaySound(audi01, Board, 1, 0.2f);
    }
    public void PlayUnlockSound()
    {
        StartCoroutine(CoPlayUnlockSound());
    }

    IEnumerator CoPlayUnlockSound()
    {
        yield return new WaitForSeconds(0.1f);
        PlaySound(audi01, Unlock, 1, 0.25f);
    }

    public void PlayUnlockLowSound()
    {
        StartCoroutine(CoPlayUnlockLowSound());
    }

    IEnumerator CoPlayUnlockLowSound()
    {
        yield return new WaitForSeconds(0.1f);
        PlaySound(audi01, Unlock, 0.7f, 0.25f);
    }

    public void PlayCancelSound()
    {
        PlaySound(audi01, Cancel, 1, 0.2f);
    }

    /// <summary>
    /// Every one-shot replaces the clip on its source, so a new sound cuts off the previous one on
    /// that source.
    /// </summary>
    void PlaySound(AudioSource source, AudioClip sound, float pitch, float volume)
    {
        source.clip = sound;
        source.volume = volume * soundMultiplier;
        source.pitch = pitch;
        source.Play();
    }
}
