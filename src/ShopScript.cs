using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shop of the menu. A button sets the reward (type, number of rewards, price type, quantity)
/// and then calls GetChestNow with the chest to open. Reward type 0 is gold, 1 a character, 2 a
/// weapon; price type 0 is paid in gold, 1 is free after an ad, 2 was already paid in the store.
/// The chest flies in front of the camera, opens on a tap and goes back on the next tap.
/// </summary>
public class ShopScript : MonoBehaviour
{
    /// <summary>
    /// Price labels of the three gold pouches; Purchaser writes the store prices into them.
    /// </summary>
    public List<Text> DiamondText;
    /// <summary>
    /// Indexed by chest number. Each chest: child 0 the sprite with its Animator, whose child 1
    /// shows the reward as on the achievement cards; child 1 shown once open; child 2 the glow
    /// while it waits for the tap.
    /// </summary>
    public List<GameObject> Chests;
    /// <summary>
    /// Gold price of each chest, by chest number; only read for price type 0.
    /// </summary>
    public List<int> ChestPrices;
    /// <summary>
    /// Chest boards; 0 is the first chest board.
    /// </summary>
    public List<GameObject> Boards;
    /// <summary>
    /// The reward overlay (SpriteRenderer with OpacityUp), the same object as AchievementScript's
    /// gradient, which waits for it to close.
    /// </summary>
    public GameObject gradient;
    public Vector3 Chestscale;
    public Sprite GoldSprite;
    public List<Sprite> CharacterSprites;
    public List<Sprite> WeaponSprites;
    /// <summary>
    /// Chests only give characters and weapons below these numbers; later ones are won in the
    /// dungeon.
    /// </summary>
    public int CharactersInChests;
    public int WeaponsInChests;

    int rewardType;
    int numberReward;
    int priceType;
    int rewardQuantity;

    DataScript data;
    MenuSounds menuSounds;
    MenuCamera menuCam;
    Camera cam;
    GameObject eventSyst;

    GameObject chest;
    Vector3 chestStartPos;
    Vector3 chestStartScale;
    int chestStartOrder;
    Vector3 chestTarget;
    bool gothere;
    bool chestReady;
    bool rewardGot;
    int numberRumble;
    int rewardSound;

    void Start()
    {
        FindObjects();
    }

    /// <summary>
    /// MenuCamera.Start may call in before this Start ran, so every entry point looks up first.
    /// </summary>
    void FindObjects()
    {
        if (data == null)
        {
            data = GameObject.FindGameObjectWithTag("gameData").GetComponent<DataScript>();
            menuSounds = GameObject.FindGameObjectWithTag("MenuSounds").GetComponent<MenuSounds>();
            cam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
            menuCam = cam.GetComponent<MenuCamera>();
            eventSyst = GameObject.FindGameObjectWithTag("EventSystem");
        }
    }

    public void SetRewardType(int type)
    {
        rewardType = type;
    }

    public void SetNumberReward(int number)
    {
        numberReward = number;
    }

    public void SetPriceType(int type)
    {
        priceType = type;
    }

    public void SetRewardQuantity(int quantity)
    {
        rewardQuantity = quantity;
    }

    public void OpenBoardFirstChest()
    {
        FindObjects();
        menuSounds.PlayBoardSound();
        Boards[0].SetActive(true);
    }

    /// <summary>
    /// Refused, with nothing spent or given, when the gold is short or there are not enough locked
    /// characters or weapons left to give.
    /// </summary>
    public void GetChestNow(int chestNumber)
    {
        FindObjects();
        int price = 0;
        if (priceType == 0)
        {
            price = ChestPrices[chestNumber];
        }

        if (data.Gold < price || (rewardType != 0 && LockedInChests(rewardType).Count < numberReward))
        {
            menuSounds.PlayWrongButtonSound();
            return;
        }

        data.SpendGold(price);
        for (int i = 0; i < Boards.Count; i++)
        {
            Boards[i].SetActive(false);
        }
        OpenChest(Chests[chestNumber], rewardType, numberReward, rewardQuantity);
    }

    /// <summary>
    /// Opens a chest that is not one of the shop's, e.g. an achievement card's, with one reward.
    /// </summary>
    public void OpenSpecificChest(int type, int quantity, GameObject chestObject)
    {
        FindObjects();
        OpenChest(chestObject, type, 1, quantity);
    }

    /// <summary>
    /// The reward is given and saved at once, before the chest is shown, so it is kept even if
    /// the opening is cut short.
    /// </summary>
    void OpenChest(GameObject chestObject, int type, int number, int quantity)
    {
        Sprite icon = GoldSprite;
        int shownQuantity = number;
        if (type == 0)
        {
            shownQuantity = number * quantity;
            data.EarnGold(shownQuantity);
            rewardSound = 2;
        }
        else
        {
            List<bool> unlockList = type == 1 ? data.CharactersUnlocked : data.WeaponUnlocked;
            for (int n = 0; n < number; n++)
            {
                List<int> locked = LockedInChests(type);
                int won = locked[Random.Range(0, locked.Count)];
                unlockList[won] = true;
                icon = type == 1 ? CharacterSprites[won] : WeaponSprites[won];
            }
            data.GetNumbChara();
            // The character panel's badge tells there is something new; MenuCamera clears it.
            menuCam.CharaNotif.SetActive(true);
            // MenuSounds' reward clips: 0 character, 1 weapon, 2 gold.
            rewardSound = type - 1;
        }
        data.numberOfChestsOpened++;
        data.FirstCharaChest = true;
        data.Save();

        // Same reward display as the achievement cards: label, then the icon with the gold mark
        // (child 1) or the new-item mark (child 2).
        Transform display = chestObject.transform.GetChild(0).GetChild(1);
        display.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = "x" + shownQuantity;
        display.GetChild(1).GetChild(0).GetComponent<SpriteRenderer>().sprite = icon;
        display.GetChild(1).GetChild(1).gameObject.SetActive(type == 0);
        display.GetChild(1).GetChild(2).gameObject.SetActive(type != 0);

        StartCoroutine(ShowChest(chestObject));
    }

    List<int> LockedInChests(int type)
    {
        List<int> locked = new List<int>();
        if (type == 1)
        {
            for (int i = 0; i < CharactersInChests && i < data.CharactersUnlocked.Count; i++)
            {
                if (!data.CharactersUnlocked[i])
                {
                    locked.Add(i);
                }
            }
        }
        else if (type == 2)
        {
            for (int i = 0; i < WeaponsInChests && i < data.WeaponUnlocked.Count; i++)
            {
                if (!data.WeaponUnlocked[i])
                {
                    locked.Add(i);
                }
            }
        }
        return locked;
    }

    IEnumerator ShowChest(GameObject chestObject)
    {
        // Purchaser gives the menu back (EventSystem, MenuCamera) right after GetChestNow returns,
        // so the menu is taken away one frame later.
        yield return null;
        menuSounds.PlayHalo();
        eventSyst.SetActive(false);
        menuCam.enabled = false;

        chest = chestObject;
        chestStartPos = chest.transform.localPosition;
        chestStartScale = chest.transform.localScale;
        SpriteRenderer chestRenderer = chest.transform.GetChild(0).GetComponent<SpriteRenderer>();
        chestStartOrder = chestRenderer.sortingOrder;
        chestRenderer.sortingOrder = 102;
        chest.SetActive(true);
        chest.transform.GetChild(2).gameObject.SetActive(true);
        gradient.SetActive(true);

        // 1 unit above and 50 in front of the camera, as the other chests.
        chestTarget = new Vector3(cam.transform.position.x, cam.transform.position.y + 1f, cam.transform.position.z + 50f);
        numberRumble = 0;
        rewardGot = false;
        gothere = true;
        chestReady = true;
    }

    void Update()
    {
        if (gothere)
        {
            chest.transform.localScale = Vector3.Lerp(chest.transform.localScale, Chestscale, 0.1f);
            chest.transform.position = Vector3.Lerp(chest.transform.position, chestTarget, 0.1f);
        }

        if (Input.GetMouseButtonDown(0))
        {
            if (rewardGot)
            {
                StartCoroutine(GoAway());
            }
            else if (chestReady && numberRumble == 0)
            {
                numberRumble++;
                StartCoroutine(Open());
            }
        }
    }

    IEnumerator Open()
    {
        menuSounds.PlayOpenSound();
        menuSounds.StopLoop();
        chest.transform.GetChild(0).GetComponent<Animator>().SetTrigger("Open");
        yield return new WaitForSeconds(0.5f);
        chest.transform.GetChild(1).gameObject.SetActive(true);
        chest.transform.GetChild(2).gameObject.SetActive(false);
        menuCam.StartScreenShake(0.1f, 0.1f);
        yield return new WaitForSeconds(0.1f);

        GameObject gold = GameObject.FindGameObjectWithTag("Gold");
        gold.GetComponent<Text>().text = data.Gold.ToString();
        gold.transform.parent.GetComponent<Animator>().SetTrigger("Pulse");
        menuSounds.PlayRewardSound(rewardSound);
        yield return new WaitForSeconds(0.3f);
        rewardGot = true;
    }

    /// <summary>
    /// Puts the chest back where it was taken from and gives the menu back, tutorial marks
    /// included.
    /// </summary>
    IEnumerator GoAway()
    {
        rewardGot = false;
        chestReady = false;
        gothere = false;
        gradient.GetComponent<OpacityUp>().Opa();
        yield return new WaitForSeconds(0.3f);
        gradient.SetActive(false);

        chest.transform.GetChild(1).gameObject.SetActive(false);
        chest.transform.localPosition = chestStartPos;
        chest.transform.localScale = chestStartScale;
        chest.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = chestStartOrder;

        eventSyst.SetActive(true);
        menuCam.tutoTriangle.SetActive(false);
        menuCam.tutoGradient.SetActive(false);
        menuCam.enabled = true;
    }
}
