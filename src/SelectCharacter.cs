using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Character panel preview: while random hero (PlayerPrefs CharaRandom) or random weapon
/// (WeaponRandom) is on, the shown character or weapon keeps switching between unlocked ones until
/// the tower starts and Startgame stops it.
/// </summary>
public class SelectCharacter : MonoBehaviour
{
    public SpriteRenderer charaShown;
    public SpriteRenderer weaponShown;
    /// <summary>
    /// Indexed by character and weapon number, as in DataScript's unlock lists.
    /// </summary>
    public List<Sprite> CharaSprites;
    public List<Sprite> WeaponSprites;
    public float showTime = 0.1f;

    DataScript data;
    Coroutine randoChara;
    Coroutine randoWeapon;

    void Start()
    {
        StartCoroutine(CoStart());
    }

    IEnumerator CoStart()
    {
        // Same short wait as Startgame, so the gameData object exists before it is looked up.
        yield return new WaitForSeconds(0.07f);
        data = GameObject.FindGameObjectWithTag("gameData").GetComponent<DataScript>();
        RandomChara(PlayerPrefs.GetInt("CharaRandom"));
        RandomWeapon(PlayerPrefs.GetInt("WeaponRandom"));
    }

    /// <summary>
    /// Random hero toggle: 1 turns it on and starts the preview, 0 turns it off.
    /// </summary>
    public void RandomChara(int on)
    {
        PlayerPrefs.SetInt("CharaRandom", on);
        StopShowRandoChara();
        if (on > 0)
        {
            randoChara = StartCoroutine(ShowRando(data.NumbCharaUnlocked, CharaSprites, charaShown));
        }
    }

    public void RandomWeapon(int on)
    {
        PlayerPrefs.SetInt("WeaponRandom", on);
        StopShowRandoWeapon();
        if (on > 0)
        {
            randoWeapon = StartCoroutine(ShowRando(data.NumbWeaponUnlocked, WeaponSprites, weaponShown));
        }
    }

    public void StopShowRandoChara()
    {
        if (randoChara != null)
        {
            StopCoroutine(randoChara);
            randoChara = null;
        }
    }

    public void StopShowRandoWeapon()
    {
        if (randoWeapon != null)
        {
            StopCoroutine(randoWeapon);
            randoWeapon = null;
        }
    }

    /// <summary>
    /// The unlocked list is read on every turn, so something unlocked meanwhile joins the preview.
    /// </summary>
    IEnumerator ShowRando(List<int> unlocked, List<Sprite> sprites, SpriteRenderer shown)
    {
        while (true)
        {
            if (unlocked.Count > 0)
            {
                shown.sprite = sprites[unlocked[Random.Range(0, unlocked.Count)]];
            }
            yield return new WaitForSeconds(showTime);
        }
    }
}
