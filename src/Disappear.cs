/*
 * Despawns a pooled object after disTime. It hides the trail, plays the vanish animation and
 * sound, disables the collider, parks the object off-screen, resets the animator and deactivates
 * the parent. Re-enabling it restores the collider, rearms the timer and turns the trail back on.
 */
using System.Collections;
using UnityEngine;

public class Disappear : MonoBehaviour
{
    public Animator anim;

    public GameObject trail;

    public float disTime;

    private AudioSource audioSource;

    private float soundMultiplier;

    private void PlaySound(AudioSource source, float pitch, float volume)
    {
        source.volume = volume * soundMultiplier;
        source.pitch = pitch;
        source.Play();
    }

    private void Start()
    {
        audioSource = GetComponent<AudioSource>();
        // Scales the 0.1 vanish volume: a stored 0 mutes it, and the default 1 keeps it at 0.1.
        soundMultiplier = PlayerPrefs.GetInt("VolumeSound", 1);
        StartCoroutine(Disapear());
    }

    private void OnEnable()
    {
        GetComponent<CircleCollider2D>().enabled = true;
        anim.SetBool("Restart", false);
        // The first activation's despawn starts in Start, which runs after this once.
        if (audioSource != null)
            StartCoroutine(Disapear());
        StartCoroutine(ActivateTrail());
    }

    private IEnumerator ActivateTrail()
    {
        yield return new WaitForFixedUpdate();
        trail.SetActive(true);
    }

    private IEnumerator Disapear()
    {
        yield return new WaitForSeconds(disTime);
        trail.SetActive(false);
        anim.SetTrigger("Disapear");
        GetComponent<CircleCollider2D>().enabled = false;
        PlaySound(audioSource, 1f, 0.1f);
        yield return new WaitForSeconds(0.5f);
        // Parked off-screen with the collider already off for the last 0.3 s before deactivation.
        transform.position = new Vector3(-1000f, -1000f, 0f);
        yield return new WaitForFixedUpdate();
        anim.SetBool("Restart", true);
        yield return new WaitForSeconds(0.3f);
        transform.parent.gameObject.SetActive(false);
    }
}
