/*
 * Drives the tower-select menu: it opens and closes the difficulty panel, writes the run settings
 * to PlayerPrefs, then shows a transition and loads the tower's scene. A launch runs SetTower,
 * SetNumberOfFloors, CreateMap and LaunchTower in that order. StartTower waits out any transition
 * already running, shows the dots for two seconds and loads the scene by name. ChooseDiff locks
 * the difficulty button and SelectTower, and Close restores both.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Facebook.Unity;


public class Startgame : MonoBehaviour
{
    public GameObject settingsScreen;
    public int tower;
    public GameObject StartBtn;
    public GameObject diff;
    public Button chooseDifbtn;
    public GameObject dots, gradient, map;
    public Text best, bestDistance, AllTimeBest, flag, Gold, Diamond, Flags;
    public SpriteRenderer FlagSprtRdr;
    public List<Sprite> FlagSprite;
    public LayerMask uiMask;
    public SelectCharacter selectchara;

    DataScript data;
    AudioAmbiance audioAmbiance;
    private int bestScoreTower;
    private int bestScoreFloor;
    private int medalMinus;


    /// <summary>
    /// Found once in Start; Update's Escape shortcut acts only while this object is active.
    /// </summary>
    GameObject EventSyst;

    // Use this for initialization
    void Start()
    {


        EventSyst = GameObject.FindGameObjectWithTag("EventSystem");

        StartCoroutine(CoStart());
    }

    IEnumerator CoStart()
    {

        // The short wait gives the objects tagged "gameData" and "AudioAmbiance" time to exist
        // before they are looked up; data and audioAmbiance stay null until then, so SetNumberOfFloors or
        // SetTower called earlier would throw.
        yield return new WaitForSeconds(0.07f);
        data = GameObject.FindGameObjectWithTag("gameData").GetComponent<DataScript>();
        audioAmbiance = GameObject.FindGameObjectWithTag("AudioAmbiance").GetComponent<AudioAmbiance>();
        Gold.text = data.Gold.ToString();
    }

    public void Close()
    {
        StartCoroutine(CoClose());

    }

    /// <summary>
    /// Undoes ChooseDiff: the panel and gradient go at once, and after 0.1 s the button, its
    /// collider and SelectTower come back.
    /// </summary>
    IEnumerator CoClose()
    {
        gradient.SetActive(false);
        diff.SetActive(false);
        yield return new WaitForSeconds(0.1f);
        chooseDifbtn.interactable = true;
        chooseDifbtn.GetComponent<BoxCollider2D>().enabled = true;
        transform.root.GetComponent<SelectTower>().enabled = true;

    }
    public void ChooseDiff()
    {
        // Both the Button and its BoxCollider2D are turned off, so the button cannot be pressed
        // again while the panel is open.
        chooseDifbtn.interactable = false;
        chooseDifbtn.GetComponent<BoxCollider2D>().enabled = false;
        gradient.SetActive(true);
        diff.SetActive(true);
        StartCoroutine(CoChoose());

    }

    IEnumerator CoChoose()
    {

        // SelectTower is switched on for 0.3 s so MOVECenter and moving = false take effect, then
        // left off until CoClose turns it back on.
        transform.root.GetComponent<SelectTower>().enabled = false;
        yield return new WaitForSeconds(0.1f);
        transform.root.GetComponent<SelectTower>().enabled = true;
        transform.root.GetComponent<SelectTower>().MOVECenter();
        transform.root.GetComponent<SelectTower>().moving = false;
        yield return new WaitForSeconds(0.3f);
        transform.root.GetComponent<SelectTower>().enabled = false;

    }

    /// <summary>
    /// -1 floors marks the infinite tower; TowerMap reads it as the current level plus ten floors.
    /// </summary>
    public void StartInfiniteTower(int tower)
    {
        SetTower(tower);
        SetNumberOfFloors(-1);
        data.Save();
        CreateMap();
        LaunchTower("Infinite_Dungeon");
    }

    public void Update()
    {

        if (Input.GetKeyDown(KeyCode.Escape))
        {

            // Escape starts infinite tower 0, but not while the settings screen is open or the
            // event system object is inactive.
            if (EventSyst.activeSelf && !settingsScreen.activeSelf)
            {
                StartInfiniteTower(0);
            }
        }
    }

    public void SetExpert(int Difficulty)
    {
        PlayerPrefs.SetInt("Expert", Difficulty);
    }

    public void CreateMap()
    {
        // Replaces the inspector value of map with the first grandchild of the object tagged
        // Transition.
        map = GameObject.FindGameObjectWithTag("Transition").transform.GetChild(0).GetChild(0).gameObject;
        map.gameObject.SetActive(true);
    }

    public void LaunchTower(string Tower)
    {
        StartCoroutine(StartTower(Tower));
    }


    public void SetTower(int Tower)
    {
        PlayerPrefs.SetInt("Tower", Tower);
        data.Save();
    }
    public void SetNumberOfFloors(int numberFloors)
    {
        // Stores the tower's floor count (-1 for the infinite tower) and resets the per-run
        // counters before the scene loads, so every run starts at level 0 with Health 0.
        PlayerPrefs.SetInt("NumberFloors", numberFloors);
        PlayerPrefs.SetInt("Interstitial", 0);

        PlayerPrefs.SetInt("Health", 0);
        PlayerPrefs.SetInt("Level", 0);

        selectchara.StopShowRandoChara();
        selectchara.StopShowRandoWeapon();
        audioAmbiance.VolDown(0, 0.001f);

        // Random.Range with ints excludes its upper bound, so the index stays inside the unlocked
        // list; the pick replaces the saved character before the scene loads.
        if (PlayerPrefs.GetInt("CharaRandom") > 0)
        {
            PlayerPrefs.SetInt("CharaCount", data.NumbCharaUnlocked[Random.Range(0, data.NumbCharaUnlocked.Count)]);
        }

        if (PlayerPrefs.GetInt("WeaponRandom") > 0)
        {
            PlayerPrefs.SetInt("SwordCount", data.NumbWeaponUnlocked[Random.Range(0, data.NumbWeaponUnlocked.Count)]);
        }
    }


    IEnumerator StartTower(string tower)
    {

        // If the dots are already showing, this waits frame by frame until they are hidden before
        // starting its own transition.
        while (dots.activeSelf)
        {
            yield return null;
        }
        gradient.gameObject.SetActive(true);
        dots.SetActive(true);
        yield return new WaitForSeconds(2f);
        SceneManager.LoadScene(tower);

    }
}
