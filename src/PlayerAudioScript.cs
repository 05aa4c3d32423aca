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

	public void PlaySound(AudioSource source, AudioClip sound, float pitch, float volume)
	{

		source.clip = sound;
		source.pitch = pitch;
		// The final volume is the volume passed in, times 0.5, times the saved sound setting; a
		// setting of 0 mutes it.
		source.volume = (volume * volumeStart) * soundMultiplier;
		source.Play();


	}
	// Start is called before the first frame update
	void Start()
	{
		volumeStart = 0.5f;
		// The saved int is 1 unless set, and acts as an on/off volume multiplier.
		soundMultiplier = PlayerPrefs.GetInt("VolumeSound", 1);
		pitchChara = 1;
		int CharacterChosen = PlayerPrefs.GetInt("CharaCount");
		// The saved character index picks this character's sound set; it must be within the
		// CharacterSounds range.
		PlayerSounds ps = GameObject.FindGameObjectWithTag("UpgradeSheet").GetComponent<UpgradeScript>().CharacterSounds[CharacterChosen];

		LaunchLow = ps.LaunchLow;
		LaunchMedium = ps.LaunchMedium;
		LaunchHigh = ps.LaunchHigh;
		GetHit = ps.GetHit;
		Fall = ps.Fall;
		Death = ps.Death;
		Bounce = ps.Bounce;
		PrepLaunch = ps.PrepLaunch;
        // A pitch of 0 is treated as unset, and the default of 1 is kept.
        if (ps.pitch !=0)
        {
			pitchChara = ps.pitch;
		}


		int weaponChosen = PlayerPrefs.GetInt("SwordCount");
		PlayerSounds wps = GameObject.FindGameObjectWithTag("UpgradeSheet").GetComponent<UpgradeScript>().SwordSounds[weaponChosen];
		Attack = wps.Weapon;
		AttackParticle = wps.WeaponParticle;
	
	}


}
