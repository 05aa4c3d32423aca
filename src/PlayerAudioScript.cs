/*
 * Holds the player's audio sources and clip lists. Start fills most lists from UpgradeScript's
 * sound tables for the character and weapon stored in PlayerPrefs, and PlaySound plays a clip on a
 * given source at a scaled volume.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerAudioScript : MonoBehaviour
{
	public AudioSource soundAudioBounce;
	public AudioSource soundAudioLaunch;
	//BOUNCE
	#region BOUNCE
	#endregion
	//ATTACK
	#region ATTACK
	public AudioSource soundAudioAttack;
	public AudioSource soundAudioAttackParticle;
	public List<AudioClip> Attack;
	public List<AudioClip> AttackParticle;
	#endregion
	//HURT
	#region HURT
	public List<AudioClip> GetHit;
	public AudioClip GetSquished;

	//LAUNCH
	#endregion
	#region LAUNCH

	public List<AudioClip> LaunchLow;
	public List<AudioClip> LaunchMedium;
	public List<AudioClip> LaunchHigh;
	public List<AudioClip> LaunchBasic;
	public List<AudioClip> PrepLaunch;
	#endregion
	//PLAYER

	public List<AudioClip> Fall;
	public List<AudioClip> Bounce;
	public List<AudioClip> Death;
	public AudioClip Revive;

	public float pitchChara;

	float volumeStart;
	float soundMultiplier;

	/// <summary>
	/// The final volume is volume * 0.5 * the VolumeSound setting: volume 1 gives 0.5, and a
	/// setting of 0 mutes. Before Start runs, both factors are 0.
	/// </summary>
	public void PlaySound(AudioSource source, AudioClip sound, float pitch, float volume)
	{

		source.clip = sound;
		source.pitch = pitch;
		source.volume = (volume * volumeStart) * soundMultiplier;
		source.Play();


	}
	// Start is called before the first frame update
	void Start()
	{
		volumeStart = 0.5f;
		// An unset VolumeSound key counts as 1, so sound is on by default.
		soundMultiplier = PlayerPrefs.GetInt("VolumeSound", 1);
		pitchChara = 1;
		int CharacterChosen = PlayerPrefs.GetInt("CharaCount");
		PlayerSounds charaSounds = GameObject.FindGameObjectWithTag("UpgradeSheet").GetComponent<UpgradeScript>().CharacterSounds[CharacterChosen];

		LaunchLow = charaSounds.LaunchLow;
		LaunchMedium = charaSounds.LaunchMedium;
		LaunchHigh = charaSounds.LaunchHigh;
		GetHit = charaSounds.GetHit;
		Fall = charaSounds.Fall;
		Death = charaSounds.Death;
		Bounce = charaSounds.Bounce;
		PrepLaunch = charaSounds.PrepLaunch;
        // A pitch of 0 is treated as unset and the default of 1 is kept.
        if (charaSounds.pitch !=0)
        {
			pitchChara = charaSounds.pitch;
		}


		// Attack clips come from the weapon table instead. LaunchBasic and GetSquished keep their
		// Inspector values.
		int weaponChosen = PlayerPrefs.GetInt("SwordCount");
		PlayerSounds weaponSounds = GameObject.FindGameObjectWithTag("UpgradeSheet").GetComponent<UpgradeScript>().SwordSounds[weaponChosen];
		Attack = weaponSounds.Weapon;
		AttackParticle = weaponSounds.WeaponParticle;
	
	}


}
