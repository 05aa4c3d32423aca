/*
 * Holds inspector-filled data: a pitch and one clip list per player event, from hits and launches
 * to death and weapon effects, with no logic of its own.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerSounds : MonoBehaviour
{
    public float pitch;
    public List<AudioClip> GetHit;
    public List<AudioClip> LaunchLow;
    public List<AudioClip> LaunchMedium;
    public List<AudioClip> LaunchHigh;
    public List<AudioClip> PrepLaunch;
    public List<AudioClip> Fall;
    public List<AudioClip> Bounce;
    public List<AudioClip> Death;
    public List<AudioClip> Weapon;
    public List<AudioClip> WeaponParticle;
}
