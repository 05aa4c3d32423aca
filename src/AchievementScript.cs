/*
 * Runs an achievement board of nine tracked stats, each with tier goals, a card, a star row and a
 * reward chest. On enable, GetNotif reads the shared DataScript and caps each completed-tier count
 * at 3. It then lights the notif badge when an unfinished tier has reached its goal, and reports
 * stats that have a platform ID through Social. Costart fills the cards one at a time: GetObjs
 * loads a card's child widgets into shared fields, then SetCard shows the card as finished,
 * claimable or in progress. OpenChest claims a tier: it raises and saves the count, opens the
 * chest through ShopScript, logs analytics and rebuilds the cards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using UnityEngine.Analytics;
using UnityEngine.SocialPlatforms;

public class AchievementScript : MonoBehaviour
{
    /// <summary>
    /// When true, Start leaves the cards unbuilt; they are filled only when startStart or OpenChest
    /// runs Costart.
    /// </summary>
    public bool Level;
    public GameObject notif;
    /// <summary>
    /// Chests and Rewards are indexed by tier count. changeChest reads index starsCollected, which
    /// is up to 3 for a finished card, and OpenChest reads the tier just claimed, so both lists
    /// need at least four entries. A Rewards value is both the "x" label on the chest and the
    /// amount passed to the shop and analytics.
    /// </summary>
    public List<Sprite> Chests;
    public List<int> Rewards;
    /// <summary>
    /// Cards in display order; SetCardAtTop reorders this list and lays the cards out from it.
    /// </summary>
    public List<GameObject> AllCards;
    int reward;
    public List<Sprite> Gems;
    public ShopScript shopScript;
    /// <summary>
    /// Set from the gameData-tagged object by GetNotif or Costart; OpenChest relies on one of them
    /// having run first.
    /// </summary>
    DataScript data;
    public Sprite fullStar;
    public GameObject gradient;
    
    [Space]
    public List<int> TravelDistanceGoal;
    public Transform TravelDistanceCard;
    /// <summary>
    /// Scratch references to the widgets of whichever card GetObjs read last; they stay valid only
    /// until the next GetObjs call.
    /// </summary>
    Image img;
    Text txt;
    TextMeshProUGUI maintxt;
    Transform stars;
    GameObject cardChest;
    GameObject btn;
    GameObject completedMark;
    GameObject chest;
    /// <summary>
    /// Achievement IDs passed to Social.ReportProgress. The reach, unlock and come-back stats have
    /// no ID, so they are never reported.
    /// </summary>
    const string TRAVEL_METERS_ACHV_ID = "YOUR_TRAVEL_METERS_ACHIEVEMENT_ID";
    
    [Space]
    public List<int> KillGoal;
    public Transform KillCard;
    const string DEFEAT_ENEMIES_ACHV_ID = "YOUR_DEFEAT_ENEMIES_ACHIEVEMENT_ID";
    
    [Space]
    public List<int> BreakGoal;
    public Transform BreakCard;
    const string BREAK_POTS_ACHV_ID = "YOUR_BREAK_POTS_ACHIEVEMENT_ID";
    
    [Space] 
    public List<int> ReachGoal;
    public Transform ReachCard;
    
    [Space] 
    public List<int> DeathGoal;
    public Transform DeathCard;
    const string KNOCK_OUT_ACHV_ID = "YOUR_KNOCK_OUT_ACHIEVEMENT_ID";
    
    [Space]
    public List<int> FallGoal;
    public Transform FallCard;
    const string FALL_ACHV_ID = "YOUR_FALL_ACHIEVEMENT_ID";
    
    [Space]
    public List<int> UnlockCharaGoal;
    public Transform UnlockCharaCard;

    [Space]
    public List<int> UnlockWeaponGoal;
    public Transform UnlockWeaponCard;

    [Space]
    public List<int> ComeBackGoal;
    public Transform ComeBackCard;

    private void Start()
    {
        if (!Level)
        {
            StartCoroutine(Costart());
        }
    }

    /// <summary>
    /// Runs on every enable, not only the first, so all stats are checked again each time the
    /// object becomes active.
    /// </summary>
    private void OnEnable()
    {
        StartCoroutine(GetNotif());
    }

    public void startStart()
    {
        StartCoroutine(Costart());
    }

    /// <summary>
    /// Caps a tier count at 3, the finished state: 5 becomes 3, and 2 stays 2.
    /// </summary>
    int MaxIsThree(int x)
    {
        if (x > 3)
        {
            return 3;
        }

        return x;
    }

    IEnumerator GetNotif()
    {
        data = GameObject.FindGameObjectWithTag("gameData").GetComponent<DataScript>();
        yield return new WaitForSeconds(0.1f);
        
        // Each capped count is written back to DataScript before it is used as a goal index, so
        // this index never passes 3.
        data.metersTraveledCompleted = MaxIsThree(data.metersTraveledCompleted);
        IsAchievementCompleted(TravelDistanceGoal[data.metersTraveledCompleted], data.metersTraveled, data.metersTraveledCompleted, TRAVEL_METERS_ACHV_ID);

        data.killTotalCompleted = MaxIsThree(data.killTotalCompleted);
        IsAchievementCompleted(KillGoal[data.killTotalCompleted], data.killTotal, data.killTotalCompleted, DEFEAT_ENEMIES_ACHV_ID);
        
        data.breakTotalCompleted = MaxIsThree(data.breakTotalCompleted);
        IsAchievementCompleted(BreakGoal[data.breakTotalCompleted], data.breakTotal, data.breakTotalCompleted, BREAK_POTS_ACHV_ID);
        
        data.reachTotalCompleted = MaxIsThree(data.reachTotalCompleted);
        IsAchievementCompleted(ReachGoal[data.reachTotalCompleted], data.BestDistance, data.reachTotalCompleted);
        
        data.deathTotalCompleted = MaxIsThree(data.deathTotalCompleted);
        IsAchievementCompleted(DeathGoal[data.deathTotalCompleted], data.deathTotal, data.deathTotalCompleted, KNOCK_OUT_ACHV_ID);
        
        data.fallTotalCompleted = MaxIsThree(data.fallTotalCompleted);
        IsAchievementCompleted(FallGoal[data.fallTotalCompleted], data.fallTotal, data.fallTotalCompleted, FALL_ACHV_ID);
        
        data.unlockCharaCompleted = MaxIsThree(data.unlockCharaCompleted);
        // Compares one less than the unlocked-character list's count with the goal; a list of 4
        // entries counts as 3.
        IsAchievementCompleted(UnlockCharaGoal[data.unlockCharaCompleted], data.NumbCharaUnlocked.Count - 1, data.unlockCharaCompleted);
        
        data.unlockWeaponCompleted = MaxIsThree(data.unlockWeaponCompleted);
        IsAchievementCompleted(UnlockWeaponGoal[data.unlockWeaponCompleted], data.NumbWeaponUnlocked.Count - 1, data.unlockWeaponCompleted);
        
        data.comeBackCompleted = MaxIsThree(data.comeBackCompleted);
        IsAchievementCompleted(ComeBackGoal[data.comeBackCompleted], data.comeBack, data.comeBackCompleted);
    }

    /// <summary>
    /// Only turns notif on, never off, so the badge stays lit until OpenChest clears it. A tier
    /// count of 3 or more skips the check. Example: goal 500, value 620, count 1 shows the badge
    /// and, when an ID is given, reports progress.
    /// </summary>
    void IsAchievementCompleted(float Goal, float value, int starsCollected, string achievName = null)
    {
        if (starsCollected < 3)
        {
            if (value >= Goal)
            {
                notif.SetActive(true);
                if (achievName != null)
                {
                    ReportAchievements(achievName);
                }
            }
        }
    }

    /// <summary>
    /// Reports 100 percent progress only when the local user is signed in. Otherwise nothing is
    /// sent and the call is not repeated; the callback only logs the result.
    /// </summary>
    void ReportAchievements(string achievementName)
    {
        if (Social.localUser.authenticated)
        {
            Social.ReportProgress(achievementName, 100.0, (bool result) => 
            {
                Debug.Log(result
                    ? "Reported achievement"
                    : "Failed to report achievement");
            });
        }
    }

    /// <summary>
    /// Unlike GetNotif, waits before locating DataScript and does not cap the tier counts. Each
    /// label shows the current goal with N0 grouping, so 10000 appears as 10,000 in an English
    /// culture.
    /// </summary>
    IEnumerator Costart()
    {
        yield return new WaitForSeconds(0.1f);
        data = GameObject.FindGameObjectWithTag("gameData").GetComponent<DataScript>();
        
        // GetObjs overwrites the shared img/txt/stars/cardChest/maintxt/btn/completedMark fields, so every
        // SetCard and text assignment must follow its own GetObjs call.
        GetObjs(TravelDistanceCard);
        SetCard(TravelDistanceGoal[data.metersTraveledCompleted], data.metersTraveled, img, txt, data.metersTraveledCompleted, stars, cardChest);
        maintxt.text = Language.Get("TRAVEL_METERS_ACHIEV").Replace("{0}", TravelDistanceGoal[data.metersTraveledCompleted].ToString("N0"));

        GetObjs(KillCard);
        SetCard(KillGoal[data.killTotalCompleted], data.killTotal, img, txt, data.killTotalCompleted, stars, cardChest);
        maintxt.text = Language.Get("DEFEAT_ENEMIES_ACHIEV").Replace("{0}", KillGoal[data.killTotalCompleted].ToString("N0"));
        
        GetObjs(BreakCard);
        SetCard(BreakGoal[data.breakTotalCompleted], data.breakTotal, img, txt, data.breakTotalCompleted, stars, cardChest);
        maintxt.text = Language.Get("BREAK_POTS_ACHIEV").Replace("{0}", BreakGoal[data.breakTotalCompleted].ToString("N0"));
        
        GetObjs(ReachCard);
        SetCard(ReachGoal[data.reachTotalCompleted], data.BestDistance, img, txt, data.reachTotalCompleted, stars, cardChest);
        // The reach card names a medal by tier instead of a number: 0 is bronze, 1 is silver, and
        // 2 or more is gold.
        if (data.reachTotalCompleted == 0)
        {
            maintxt.text = Language.Get("REACH_BRONZE");
        }
        else if (data.reachTotalCompleted == 1)
        {
            maintxt.text = Language.Get("REACH_SILVER");
        }
        else if (data.reachTotalCompleted >= 2)
        {
            maintxt.text = Language.Get("REACH_GOLD");
        }
        
        GetObjs(DeathCard);
        SetCard(DeathGoal[data.deathTotalCompleted], data.deathTotal, img, txt, data.deathTotalCompleted, stars, cardChest);
        maintxt.text = Language.Get("KNOCK_OUT").Replace("{0}", DeathGoal[data.deathTotalCompleted].ToString("N0"));
        
        GetObjs(FallCard);
        SetCard(FallGoal[data.fallTotalCompleted], data.fallTotal, img, txt, data.fallTotalCompleted, stars, cardChest);
        maintxt.text = Language.Get("FALL").Replace("{0}", FallGoal[data.fallTotalCompleted].ToString("N0"));
        
        GetObjs(UnlockCharaCard);
        SetCard(UnlockCharaGoal[data.unlockCharaCompleted], data.NumbCharaUnlocked.Count - 1, img, txt, data.unlockCharaCompleted, stars, cardChest);
        maintxt.text = Language.Get("UNLOCK_CHARA").Replace("{0}", UnlockCharaGoal[data.unlockCharaCompleted].ToString("N0"));
        
        GetObjs(UnlockWeaponCard);
        SetCard(UnlockWeaponGoal[data.unlockWeaponCompleted], data.NumbWeaponUnlocked.Count - 1, img, txt, data.unlockWeaponCompleted, stars, cardChest);
        maintxt.text = Language.Get("UNLOCK_WEAPON").Replace("{0}", UnlockWeaponGoal[data.unlockWeaponCompleted].ToString("N0"));

        GetObjs(ComeBackCard);
        SetCard(ComeBackGoal[data.comeBackCompleted], data.comeBack, img, txt, data.comeBackCompleted, stars, cardChest);

        // Tier 0 uses a fixed tomorrow text; higher tiers insert the day count from ComeBackGoal.
        if (data.comeBackCompleted == 0)
        {
            maintxt.text = Language.Get("BACK_TOMORROW");
        }
        else
        {
            maintxt.text = Language.Get("BACK_DAYS").Replace("{0}", ComeBackGoal[data.comeBackCompleted].ToString("N0"));
        }
    }

    /// <summary>
    /// Checks once per frame until the gradient overlay is inactive, then hides the chest.
    /// OpenChest activates the gradient before rebuilding, so a finished card's chest stays visible
    /// until the overlay closes.
    /// </summary>
    IEnumerator HideChest(GameObject chest)
    {
        while (gradient.activeSelf)
        {
            yield return null;
        }

        chest.SetActive(false);
    }

    /// <summary>
    /// Moves the card to index 0, then places every card 3.5 units below the previous one, starting
    /// at y 0.57. The card at index 2 lands at 0.57 - 7 = -6.43. Removing before inserting keeps a
    /// card from appearing twice.
    /// </summary>
    void SetCardAtTop(GameObject card)
    {
        AllCards.Remove(card);
        AllCards.Insert(0, card);
        for (int a = 0; a < AllCards.Count; a++)
        {
            AllCards[a].transform.localPosition = new Vector3(0, 0.57f - (3.5f * a), 0);
        }
    }

    /// <summary>
    /// Expected card layout: child 0 holds the image, main text, value text, button and completed
    /// mark as its children 0 to 4; child 1 is the star row; the first child of child 2 is the
    /// chest.
    /// </summary>
    void GetObjs(Transform card)
    {
        img = card.GetChild(0).GetChild(0).GetComponent<Image>();
        txt = card.GetChild(0).GetChild(2).GetComponent<Text>();
        stars = card.GetChild(1);
        cardChest = card.GetChild(2).GetChild(0).gameObject;
        maintxt = card.GetChild(0).GetChild(1).GetComponent<TextMeshProUGUI>();
        btn = card.GetChild(0).GetChild(3).gameObject;
        completedMark = card.GetChild(0).GetChild(4).gameObject;
    }

    /// <summary>
    /// Chooses one of three states. With 3 or more tiers done it hides the progress bar and shows
    /// the completed mark. When value reaches the goal it hides progress, lights notif, shows the
    /// claim button and moves the card to the top. Otherwise it shows progress, so value 250 of
    /// goal 1000 fills 0.25. btn and completedMark come from the last GetObjs call.
    /// </summary>
    void SetCard(float Goal, float value, Image slider, Text valueText, int starsCollected, Transform starObj, GameObject chest)
    {
        if (starsCollected >= 3)
        {
            slider.gameObject.SetActive(false);
            valueText.gameObject.SetActive(false);
            
            btn.SetActive(false);
            completedMark.SetActive(true);
            StartCoroutine(HideChest(chest));
        }
        else if (value >= Goal)
        {
            slider.gameObject.SetActive(false);
            valueText.gameObject.SetActive(false);
            notif.SetActive(true);
            btn.SetActive(true);
            // Uses the cardChest field rather than the chest parameter; both are the same object only
            // because GetObjs just ran for this card.
            SetCardAtTop(cardChest.transform.parent.parent.gameObject);    
        }
        else
        {
            slider.gameObject.SetActive(true);
            valueText.gameObject.SetActive(true);
            btn.SetActive(false);
            slider.fillAmount = value / Goal;
        }
        // The value label is set in every state, e.g. "250/1,000", even when it is hidden.
        valueText.text = value.ToString("N0") + "/" + Goal.ToString("N0");
        // Fills only the first starsCollected stars and leaves the others unchanged; a finished
        // card needs at least three star children.
        for (int a = 0; a < starsCollected; a++)
        {
            starObj.GetChild(a).GetComponent<SpriteRenderer>().sprite = fullStar;
        }
        
        StartCoroutine(changeChest(chest, starsCollected));
    }

    /// <summary>
    /// Also waits for the gradient to close. It then sets the chest sprite and "x" reward for the
    /// current tier, and the first gem sprite, through the fixed child layout of the chest object.
    /// </summary>
    IEnumerator changeChest(GameObject chest, int starsCollected)
    {
        while (gradient.activeSelf)
        {
            yield return null;
        }

        chest.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = Chests[starsCollected];
        chest.transform.GetChild(0).GetChild(1).GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = "x" + Rewards[starsCollected];
        chest.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(2).gameObject.SetActive(false);
        chest.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(1).gameObject.SetActive(true);
        chest.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(0).GetComponent<SpriteRenderer>().sprite = Gems[0];
    }

    /// <summary>
    /// Quest numbers here (0 travel, 1 reach, 2 kill, and so on) follow NameOfAchievement, not the
    /// card order in Costart. The current tier is the reward index and is then incremented and
    /// saved, so tier 1 pays Rewards[1] and becomes 2.
    /// </summary>
    public void OpenChest(int quest)
    {
        // Clears the badge; the rebuild lights it again if another card is still claimable.
        notif.SetActive(false);
        if (quest == 0)
        {
            chest = TravelDistanceCard.GetChild(2).GetChild(0).gameObject;
            reward = data.metersTraveledCompleted;
            data.metersTraveledCompleted++;
            data.Save();
        }
        else if (quest == 1)
        {
            chest = ReachCard.GetChild(2).GetChild(0).gameObject;
            reward = data.reachTotalCompleted;
            data.reachTotalCompleted++;
            data.Save();
        }
        else if (quest == 2)
        {
            chest = KillCard.GetChild(2).GetChild(0).gameObject;
            reward = data.killTotalCompleted;
            data.killTotalCompleted++;
            data.Save();
        }
        else if (quest == 3)
        {
            chest = BreakCard.GetChild(2).GetChild(0).gameObject;
            reward = data.breakTotalCompleted;
            data.breakTotalCompleted++;
            data.Save();
        }
        else if (quest == 4)
        {
            chest = DeathCard.GetChild(2).GetChild(0).gameObject;
            reward = data.deathTotalCompleted;
            data.deathTotalCompleted++;
            data.Save();
        }
        else if (quest == 5)
        {
            chest = FallCard.GetChild(2).GetChild(0).gameObject;
            reward = data.fallTotalCompleted;
            data.fallTotalCompleted++;
            data.Save();
        }
        else if (quest == 6)
        {
            chest = UnlockCharaCard.GetChild(2).GetChild(0).gameObject;
            reward = data.unlockCharaCompleted;
            data.unlockCharaCompleted++;
            data.Save();
        }
        else if (quest == 7)
        {
            chest = UnlockWeaponCard.GetChild(2).GetChild(0).gameObject;
            reward = data.unlockWeaponCompleted;
            data.unlockWeaponCompleted++;
            data.Save();
        }
        else if (quest == 8)
        {
            chest = ComeBackCard.GetChild(2).GetChild(0).gameObject;
            reward = data.comeBackCompleted;
            data.comeBackCompleted++;
            data.Save();
        }
        // Moves the chest sprite onto the UI sorting layer at order 50 so it draws above the board
        // while opening.
        chest.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sortingOrder = 50;
        chest.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "UI";
        
        shopScript.OpenSpecificChest(0, Rewards[reward], chest);
        SendAchievementCompleted(Rewards[reward], quest, reward);
        // With the gradient active, the chest coroutines started by the rebuild wait until it goes
        // inactive.
        gradient.SetActive(true);
        
        // Builds the cards again for the new tier, also when Level kept Start from building them.
        startStart();
    }
    
    /// <summary>
    /// Sends one event to Unity Analytics and, when the Facebook SDK is initialized, the same
    /// parameters to Facebook. Quest 0 at step 1 is named TRAVEL_METERS_1.
    /// </summary>
    void SendAchievementCompleted(int goldGot, int questCompleted, int step)
    {
        string eventName = "Achievement_completed";
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("Gold", goldGot);
        parameters.Add("Achievement_Name", NameOfAchievement(questCompleted) + "_" + step);
        parameters.Add("Step", step);
        Analytics.CustomEvent(eventName, parameters);

        if (FB.IsInitialized)
        {
            FB.LogAppEvent(eventName, null, parameters);
        }
    }

    /// <summary>
    /// Uses the same numbering as OpenChest; any number outside 0 to 8 returns NOT FOUND.
    /// </summary>
    string NameOfAchievement(int achiev)
    {
        switch (achiev)
        {
            case 0:
                return "TRAVEL_METERS";
            case 1:
                return "REACH_MEDAL";
            case 2:
                return "DESTROY_ENEMIES";
            case 3:
                return "BREAK_POTS";
            case 4:
                return "DEFEATED";
            case 5:
                return "FALL";
            case 6:
                return "UNLOCK_CHARACTERS";
            case 7:
                return "UNLOCK_WEAPONS";
            case 8:
                return "COME_BACK";
        }

        return "NOT FOUND";
    }
}
