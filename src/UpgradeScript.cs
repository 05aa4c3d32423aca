using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The sheet of sounds on the UpgradeSheet object: one PlayerSounds a character and one a weapon,
/// indexed by PlayerPrefs CharaCount and SwordCount.
/// </summary>
public class UpgradeScript : MonoBehaviour
{
	public List<PlayerSounds> CharacterSounds = new List<PlayerSounds>();
	public List<PlayerSounds> SwordSounds = new List<PlayerSounds>();
}
