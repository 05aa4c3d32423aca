/*
 * Plays a chosen clip on a given AudioSource, but only when this object is within 5 units of the
 * main camera vertically, scaling its volume by the saved sound setting.
 */
using UnityEngine;

public class PlayStoneSounds : MonoBehaviour {

	private GameObject cam;
	public AudioSource audi01;
	public AudioClip hitWall;
	public AudioClip Squish;
	public AudioClip Move;
	float soundMultiplier;

	public void PlaySound(AudioSource source, AudioClip sound, float pitch, float volume)
	{
		// Only plays when the object is within 5 units of the camera.
		if (Mathf.Abs(transform.position.y - cam.transform.position.y) < 5)
		{
			source.clip = sound;       			// Sets the audio for the audio source
			source.volume = volume * soundMultiplier;                // Sets the volume of the audio source
			source.pitch = pitch;                // Sets the pitch of the audio source
			source.Play();                      // Plays the audio source
		}
	}

	void Start()
	{
		audi01 = GetComponent<AudioSource>();
		cam = GameObject.FindGameObjectWithTag("MainCamera");
		// VolumeSound defaults to 1; as a factor, 0 mutes every clip played through PlaySound.
		soundMultiplier = PlayerPrefs.GetInt ("VolumeSound", 1);
	}
}
