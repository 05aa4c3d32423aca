/*
 * Runs the daily quest chest. Each quest sets a target, and the amount still missing is stored in
 * the shared data object as dailyChestFillup and lowered by each run's score. When it reaches
 * zero, a chest opens and pays gold. CoStart rebuilds the display from saved data and tracks the
 * login streak, SetChestLimit picks the target from per-quest tier lists, ReduceValue applies a
 * run's score and ReduceNumber animates the counter. OpenChest pays out and picks the next quest
 * through SelectQuest; whenever the chest counter reaches five, it starts a cooldown whose end is
 * packed by GetDateAsInt and counted down by CheckTime until ResetChest starts the next quest.
 * Rewarded videos can skip the cooldown or the current quest, and analytics events report offers,
 * completions and skips.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using TMPro;

public class DailyChest : MonoBehaviour {
    public  GameObject DailyBoard;
    public  GameObject skipTag;
    public GameObject skipButton;
    public OverGame gamerOverScript;
    public GameObject button;
    public Sprite sprtbutton;
    public Sprite sprtbutton_pressed;
    private bool pressed = false;
    public Text SkipDiamondText;
    public TextMeshProUGUI OnlyXLeftText;
    public TextMeshProUGUI QuestText;
    /// <summary>
    /// Each Quest list holds one target per tier, indexed by the tier SetChestLimit picks (0 to 2).
    /// QuestMeters also needs a fourth entry, since the very first quest uses tier 3.
    /// </summary>
    public List<int> QuestMeters = new List<int>();
    public List<int> QuestEnemy = new List<int>();
    public List<int> QuestPots = new List<int>();
    public List<int> QuestCoins = new List<int>();
    /// <summary>
    /// QuestReach and the four Single lists belong to quests 4, 9, 11, 12 and 13. These are judged
    /// on the best single run rather than a running total; see ReduceValue.
    /// </summary>
    public List<int> QuestReach = new List<int>();
    public List<int> QuestGoblin = new List<int>();
    public List<int> QuestBlob = new List<int>();
    public List<int> QuestWizard = new List<int>();
    public List<int> QuestBombs = new List<int>();
    public List<int> QuestCoinsSingle = new List<int>();
    public List<int> QuestKaktus = new List<int>();
    public List<int> QuestEnemiesSingle = new List<int>();
    public List<int> QuestPotsSingle = new List<int>();
    public List<int> QuestBombsSingle = new List<int>();
    public List<int> QuestEnemiesHole = new List<int>();
    public GameObject TriangleTuto;
    /// <summary>
    /// Cooldown before the next quest, set by SetChestLimit. Both at zero means the next quest
    /// starts straight away.
    /// </summary>
    public int HoursBeforeReset;
    public int MinutesBeforeReset;
    public GameObject Timer;
    public GameObject Filler;
    public GameObject chest;
    /// <summary>
    /// Reset moment as a weekday name plus a time of day, copied to and from the data object and
    /// read by GetTimeRemaining.
    /// </summary>
    string DayOfReset;
    int HourOfReset;
    int MinuteOfReset;
    int SecondsOfReset;
    /// <summary>
    /// Starts true and is cleared once CoStart or ReduceNumber has settled the counter. The banner
    /// taps in Update and the ad-offer choice require it to be false.
    /// </summary>
    bool waiting = true;
    int HoursLeft;
    int DaysLeft;
    int MinutesLeft;
    int SecondsLeft;
    public Text timer;
    public Vector3 Chestscale;
    public GameObject grad;
    public bool dungeon;
    public TextMeshProUGUI tillChest;
    public Image slider;
    /// <summary>
    /// Set by OpenChest so that Update moves and scales the chest toward chestTarget and
    /// Chestscale.
    /// </summary>
    bool gothere = false;
    public GameObject backupChest;
    public GameObject boardChest;
    public GameObject reward;
    private Animator animChest;
    /// <summary>
    /// Becomes true once the reward is shown; the next tap then starts GoAway.
    /// </summary>
    private bool rewardGot = false;
    /// <summary>
    /// chestReady lets taps reach Rumble after OpenChest; numberRumble counts those taps, and the
    /// first one opens the chest.
    /// </summary>
    private bool chestReady = false;
    private int numberRumble = 0;
    private bool moveSide = false;
    private float magnitude = 0.15f;
    private float duration = 0.15f;
    private Vector3 chestTarget;
    private Camera cam;
    private GameObject eventSyst;
    private DataScript data;
    private HighScore highscore;
    /// <summary>
    /// Displayed remaining amount, which ReduceNumber walks down to data.dailyChestFillup. Being a
    /// float, it makes the slider division fractional.
    /// </summary>
    private float valueNow;
    /// <summary>
    /// Target of the current quest at its tier, set by SetChestLimit.
    /// </summary>
    private int chestMaxvalue;
    public LayerMask uiMask;
    private MenuSounds menuSounds;
    public Text MoneyPrice;
    /// <summary>
    /// Gold reward pools: prices for ordinary chests, prices02 for the chest opened while
    /// CurrentQuestCounter is 4.
    /// </summary>
    public List<int> prices = new List<int>();
    public List<int> prices02 = new List<int>();
    private int moneyGot;
    private bool dungeonDone = false;
    /// <summary>
    /// Set when the run was continued; ReduceValue then counts only the score earned since the
    /// continue.
    /// </summary>
    public bool ContinueUsed = false;
    public bool dead = false;   
    public bool bannerStart = false;
    /// <summary>
    /// Score already subtracted at the first death, kept so the next ReduceValue does not subtract
    /// it twice.
    /// </summary>
    int questBeforeContinue = 0;
    /// <summary>
    /// Per-frame decrement that ReduceNumber chooses from the remaining gap.
    /// </summary>
    private int step = 1;

    /// <summary>
    /// Index 0 is the ordinary chest and index 1 the chest shown for the fifth quest.
    /// </summary>
    public List<Sprite> chestSprite;

    OverGame gameOver;

    void OnEnable()
    {
        //Get the data script
        data = GameObject.FindGameObjectWithTag("gameData").GetComponent<DataScript>();
        eventSyst = GameObject.FindGameObjectWithTag("EventSystem");

        // After a continue with no cooldown pending, the run's score is applied. With a future
        // reset date, the countdown is resumed instead.
        if (ContinueUsed && data != null && data.ResetDailyChestDate <= data.LastLogin)
        {
            StartCoroutine("ReduceValue");
        }
        else if (data.ResetDailyChestDate > data.LastLogin)
        {
            StartCoroutine(CheckTime());
        }


        // The skip tag is hidden when no rewarded video is ready. Both skip controls are hidden
        // once the game-over ad was watched.
        if (!IronSource.Agent.isRewardedVideoAvailable())
        {
            skipTag.SetActive(false);
        }
        if (gamerOverScript.watchedAd == true)
        {
            skipTag.SetActive(false);
            skipButton.SetActive(false);
        }

    }

    /// <summary>
    /// Returning from pause re-runs CoStart, so the streak, reset date and timer are checked
    /// against the current clock again. Pausing only stops the looping sound.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (pause == false)
        {
            StartCoroutine(CoStart());
        }
        else if(pause == true)
        {
            menuSounds.StopLoop();
        }
    }

    /// <summary>
    /// Marks the quest complete and opens the chest at once as a normal completion, with input
    /// blocked by disabling the event system.
    /// </summary>
    public void OpenChestNow()
    {
        data.dailyChestFillup = 0;
        eventSyst.SetActive(false);
        data.dailyChestFillup = 0;
        PlayerPrefs.SetInt("OpenChest", 1);
        OpenChest(false);
    }

    void StartNotif(System.DateTime date)
    {
    }

    /// <summary>
    /// Waits briefly, then picks the fifth-quest sprite (CurrentQuestCounter 4) or the ordinary
    /// one. The board and backup chests change at once, but the opened chest's sprite waits until
    /// grad is hidden, so a chest on screen keeps its look until GoAway closes the reveal.
    /// </summary>
    IEnumerator SetChestGraphic()
    {
        yield return new WaitForSeconds(0.01f);

        if (data.CurrentQuestCounter == 4)
        {
            backupChest.GetComponent<SpriteRenderer>().sprite = chestSprite[1];
            boardChest.GetComponent<SpriteRenderer>().sprite = chestSprite[1];
            while (grad.activeSelf)
            {
                yield return null;
            }
            chest.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = chestSprite[1];
        }
        else
        {
            backupChest.GetComponent<SpriteRenderer>().sprite = chestSprite[0];
            boardChest.GetComponent<SpriteRenderer>().sprite = chestSprite[0];
            while (grad.activeSelf)
            {
                yield return null;
            }
            chest.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = chestSprite[0];
        }
    }

    /// <summary>
    /// Chooses the tier from the completed count and the position in the current set of five. For
    /// example, 7 completed with counter 4 gives tier 2, and with counter 2 gives tier 1 because 7
    /// is odd; 6 completed gives tier 0, and so does any count up to 4.
    /// </summary>
    void SetChestLimit()
    {
        int tier;
        if (data.CurrentQuestCounter == 4 && data.numberOfQuestCompleted > 4)
        {
            tier = 2;
        }
        else if (data.numberOfQuestCompleted > 4 && data.numberOfQuestCompleted % 2 != 0)
        {
            tier = 1;
        }
        else
        {
            tier = 0;
        }

        StartCoroutine(SetChestGraphic());

        // QuestSelected indexes quest kinds 0 to 14 in the same order as NameOfQuest. Each branch
        // sets the target and fills {0} in the localized text; an index outside 0 to 14 leaves
        // both unchanged.
        if (data.QuestSelected == 0)
        {
            // The very first quest uses the fourth QuestMeters entry.
            if(data.numberOfQuestCompleted == 0)
            {
                tier = 3;
            }

            chestMaxvalue = QuestMeters[tier];
            QuestText.text = Language.Get("TRAVEL_METERS").Replace("{0}", QuestMeters[tier].ToString());
        }
        else if (data.QuestSelected == 1)
        {
            chestMaxvalue = QuestEnemy[tier];
            QuestText.text = Language.Get("DEFEAT_ENEMIES").Replace("{0}", QuestEnemy[tier].ToString());
        }
        else if (data.QuestSelected == 2)
        {
            chestMaxvalue = QuestPots[tier];
            QuestText.text = Language.Get("BREAK_POTS").Replace("{0}", QuestPots[tier].ToString());
        }
        else if (data.QuestSelected == 3)
        {
            chestMaxvalue = QuestCoins[tier];
            QuestText.text = Language.Get("COLLECT_COINS").Replace("{0}", QuestCoins[tier].ToString());
        }
        else if (data.QuestSelected == 4)
        {
            chestMaxvalue = QuestReach[tier];
            QuestText.text = Language.Get("REACH_METERS").Replace("{0}", QuestReach[tier].ToString());
        }
        else if (data.QuestSelected == 5)
        {
            chestMaxvalue = QuestGoblin[tier];
            QuestText.text = Language.Get("DEFEAT_GOBLINS").Replace("{0}", QuestGoblin[tier].ToString());
        }
        else if (data.QuestSelected == 6)
        {
            chestMaxvalue = QuestBlob[tier];
            QuestText.text = Language.Get("DEFEAT_BLOBS").Replace("{0}", QuestBlob[tier].ToString());
        }
        else if (data.QuestSelected == 7)
        {
            chestMaxvalue = QuestWizard[tier];
            QuestText.text = Language.Get("DEFEAT_WIZARDS").Replace("{0}", QuestWizard[tier].ToString());
        }
        else if (data.QuestSelected == 8)
        {
            chestMaxvalue = QuestBombs[tier];
            QuestText.text = Language.Get("DESTROY_BOMBS").Replace("{0}", QuestBombs[tier].ToString());
        }
        else if (data.QuestSelected == 9)
        {
            chestMaxvalue = QuestCoinsSingle[tier];
            QuestText.text = Language.Get("COLLECT_COINS_SINGLE").Replace("{0}", QuestCoinsSingle[tier].ToString());
        }
        else if (data.QuestSelected == 10)
        {
            chestMaxvalue = QuestKaktus[tier];
            QuestText.text = Language.Get("DEFEAT_KAKTUS").Replace("{0}", QuestKaktus[tier].ToString());
        }
        else if (data.QuestSelected == 11)
        {
            chestMaxvalue = QuestEnemiesSingle[tier];
            QuestText.text = Language.Get("DEFEAT_ENEMIES_SINGLE").Replace("{0}", QuestEnemiesSingle[tier].ToString());
        }
        else if (data.QuestSelected == 12)
        {
            chestMaxvalue = QuestPotsSingle[tier];
            QuestText.text = Language.Get("BREAK_POTS_SINGLE").Replace("{0}", QuestPotsSingle[tier].ToString());
        }
        else if (data.QuestSelected == 13)
        {
            chestMaxvalue = QuestBombsSingle[tier];
            QuestText.text = Language.Get("DESTROY_BOMBS_SINGLE").Replace("{0}", QuestBombsSingle[tier].ToString());
        }
        else if (data.QuestSelected == 14)
        {
            chestMaxvalue = QuestEnemiesHole[tier];
            QuestText.text = Language.Get("THROW_HOLE").Replace("{0}", QuestEnemiesHole[tier].ToString());
        }




        // CurrentQuestCounter reaches 5 only right after OpenChest increments it for the fifth
        // chest. The cooldown is chosen here and the counter restarts, so later calls take the
        // else branch with no cooldown.
        if (data.CurrentQuestCounter >= 5)
        {
            // numberOfQuest is the pool size SelectQuest refills from: quests 0 to 9 while 4 or
            // fewer are completed, all 15 later. Cooldowns are 1 h 30 min up to 4 completed, 3 h
            // up to 14, and 8 h after that.
            if (data.numberOfQuestCompleted <= 4)
            {
                HoursBeforeReset = 1;
                MinutesBeforeReset = 30;
                data.numberOfQuest = 10;
            }
            else if (data.numberOfQuestCompleted <= 14)
            {
              data.numberOfQuest = 15;
                HoursBeforeReset = 3;
                MinutesBeforeReset = 00;
            }
            else
            {
                data.numberOfQuest = 15;
                HoursBeforeReset = 8;
                MinutesBeforeReset = 00;
            }
           
            data.CurrentQuestCounter = 0;
            
            
        }
        else
        {
            HoursBeforeReset = 0;
            MinutesBeforeReset = 0;
        }

        
        
    }

    // Use this for initialization
    void Start ()
    {
        // CoStart waits 0.2 s before its first step, so the lookups below finish before it runs.
        menuSounds = GameObject.FindGameObjectWithTag("MenuSounds").GetComponent<MenuSounds>();

        StartCoroutine(CoStart());
        eventSyst = GameObject.FindGameObjectWithTag("EventSystem");
        cam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        animChest = chest.transform.GetChild(0).GetComponent<Animator>();
    }

    /// <summary>
    /// Rebuilds the chest display from saved data; it runs from Start, after resuming, and after a
    /// chest opened with no cooldown. The order matters: the streak is updated, SetChestLimit sets
    /// chestMaxvalue for the slider, and then the saved state decides between the timer, a fresh
    /// quest and a completed chest.
    /// </summary>
    IEnumerator CoStart()
    {
        yield return new WaitForSeconds(0.2f);
        data = GameObject.FindGameObjectWithTag("gameData").GetComponent<DataScript>();

        // GetDateAsInt packs dates as yyyyMMddHHmmss, so dividing by 1000000 keeps yyyyMMdd; for
        // example, 20240131130509 gives 20240131.
        int lastLoginDay = (int)(data.LastLogin / 1000000);
        long timeNow = GetDateAsInt(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, System.DateTime.Now.Hour, System.DateTime.Now.Minute, System.DateTime.Now.Second);

        data.LastLogin = timeNow;

        // The previous session's day is compared with yesterday's packed day, so a month or year
        // change still counts as the next day; e.g. 20240131 then 20240201.
        if(lastLoginDay == (int)(GetDateAsInt(System.DateTime.Now.AddDays(-1).Year, System.DateTime.Now.AddDays(-1).Month, System.DateTime.Now.AddDays(-1).Day, 0, 0, 0) / 1000000))
        {
            // Consecutive day: the streak grows, and comeBack keeps its record. A second login on
            // the same day matches neither branch and changes nothing.
            data.DailyBestScore = 0;
            data.comeBackNow++;
            if (data.comeBackNow > data.comeBack)
            {
                data.comeBack = data.comeBackNow;
            }
        }
        else if (lastLoginDay != (int)(timeNow / 1000000))
        {
            // Last login was neither yesterday nor today, so the streak and the daily best both
            // restart.
            data.DailyBestScore = 0;
            data.comeBackNow = 0;
        }

        

        data.Save();

        SetChestLimit();

        // Runs once for saves that have completed quests but no completedOneQuest flag. It
        // restarts them on quest 0 with 2500 left and a fresh set of five.
        if(data.completedOneQuest == false && data.numberOfQuestCompleted>0)
        {
            print("Yeah ho");
            data.dailyChestFillup = 2500;
            data.QuestSelected = 0;
            data.CurrentQuestCounter = 0;
            data.completedOneQuest = true;
            data.Save();
        }

        // The slider shows progress, not the remainder: a target of 500 with 200 left gives (500 −
        // 200) / 500 = 0.6.
        valueNow = data.dailyChestFillup;
        slider.fillAmount = ((chestMaxvalue - valueNow) / chestMaxvalue);

        // Quests 4, 9, 11, 12 and 13 show the best result under BEST; the rest show progress over
        // target, such as 300/500.
        if (data.QuestSelected == 4 || data.QuestSelected == 9 || data.QuestSelected == 11 || data.QuestSelected == 12 || data.QuestSelected == 13)
        {
            tillChest.text = Language.Get("BEST").Replace("{0}", (chestMaxvalue - valueNow).ToString());
        }
        else
        {
            tillChest.text = (chestMaxvalue - valueNow).ToString() + "/" + chestMaxvalue;
        }

        // A future reset date with nothing left and no chest pending means a cooldown is running.
        // The timer replaces the filler and chest, and CheckTime takes over.
        if (data.ResetDailyChestDate > data.LastLogin && data.dailyChestFillup == 0 && PlayerPrefs.GetInt("OpenChest") == 0)
        {
            HourOfReset = data.HourOfReset;
            MinuteOfReset = data.MinuteOfReset;
            SecondsOfReset = data.SecondsOfReset;
            DayOfReset = data.DayOfReset;
            Timer.SetActive(true);
            Filler.SetActive(false);
            chest.SetActive(false);
            if (IronSource.Agent.isRewardedVideoAvailable() == true && gamerOverScript.watchedAd == false)
            {
                skipButton.SetActive(true);
                SendAdPresentedEvent();
            }
            StartCoroutine(CheckTime());
            yield break;
        }
        else if(data.ResetDailyChestDate < data.LastLogin && data.dailyChestFillup == 0 && PlayerPrefs.GetInt("OpenChest") == 0)
        {
            ResetChest();
        }

        // Nothing left means the chest is waiting to be opened, so it is shown as completed and
        // waiting is cleared for the taps in Update.
        if(valueNow == 0)
        {
            waiting = false;
            tillChest.text = Language.Get("COMPLETED");
            chest.transform.GetChild(2).gameObject.SetActive(true);
        }

        // dungeonDone keeps the dungeon's score from being applied more than once for this
        // instance.
        if (dungeon == true && dungeonDone == false)
        {
            dungeonDone = true;
            StartCoroutine("ReduceValue");
        }
    }


    /// <summary>
    /// Logs which rewarded video is on offer. The conditions mirror Update's second branch: an
    /// unfinished quest with the skip tag shown offers the quest skip, and every other case the
    /// timer skip.
    /// </summary>
    void SendAdPresentedEvent()
    {
        string reward = AdvertScript.GetPlacementName(AdvertScript.AD_REWARD_SKIP_TIMER);
        if (Timer.activeSelf == false && data.dailyChestFillup != 0 && skipTag.activeSelf == true && waiting == false)
        {
            reward = AdvertScript.GetPlacementName(AdvertScript.AD_REWARD_SKIP_QUEST);
        }
        
        // The same event goes to Unity Analytics and, once its SDK is initialized, to Facebook.
        Analytics.CustomEvent("Ad_offered", new Dictionary<string, object>
        {
            { "Reward", reward },
        });
        if (Facebook.Unity.FB.IsInitialized == true) {
            Facebook.Unity.FB.LogAppEvent("Ad_offered", null, new Dictionary<string, object>
            {
            { "Reward", reward },
            });
        }
    }

    /// <summary>
    /// Quest_Name combines the quest key and the tier; quest 2 at difficulty 1 gives BREAK_POTS_1.
    /// </summary>
    void SendQuestCompleted(int goldGot, int questCompleted, int difficulty)
    {
        Analytics.CustomEvent("Quest_completed", new Dictionary<string, object>
        {
            { "Gold", goldGot },
            { "Quest_Name", NameOfQuest(questCompleted) + "_" + difficulty.ToString() },
            { "Difficulty", difficulty }
        });
        if (Facebook.Unity.FB.IsInitialized == true)
        {
            Facebook.Unity.FB.LogAppEvent("Quest_completed", null, new Dictionary<string, object>
            {
            { "Gold", goldGot },
            { "Quest_Name", NameOfQuest(questCompleted) + "_" + difficulty.ToString() },
            { "Difficulty", difficulty }
            });
        }
    }

    /// <summary>
    /// Same fields as SendQuestCompleted, sent when SkipQuest opened the chest.
    /// </summary>
    void SendQuestSkipped(int goldGot, int questSkipped, int difficulty)
    {
        Analytics.CustomEvent("Quest_skipped", new Dictionary<string, object>
        {
            { "Gold", goldGot },
            { "Quest_Name", NameOfQuest(questSkipped) + "_" + difficulty.ToString() },
            { "Difficulty", difficulty }
        });
        if (Facebook.Unity.FB.IsInitialized == true)
        {
            Facebook.Unity.FB.LogAppEvent("Quest_skipped", null, new Dictionary<string, object>
            {
            { "Gold", goldGot },
            { "Quest_Name", NameOfQuest(questSkipped) + "_" + difficulty.ToString() },
            { "Difficulty", difficulty }
            });
        }
    }

    /// <summary>
    /// Uses the same rule as the tier choice in SetChestLimit, so reported difficulty matches the
    /// target tier; OpenChest passes the counter as it was before its increment.
    /// </summary>
    int GetDifficulty(int QuestCompleted, int CurrentQuest)
    {
        // Tier 3, which SetChestLimit uses for the very first meters quest, has no case here, so
        // that quest reports 0.
        if (CurrentQuest == 4 && QuestCompleted > 4)
        {
            return 2;
        }
        else if (QuestCompleted > 4 && QuestCompleted % 2 != 0)
        {
            return 1;
        }
        else
        {
            return 0;
        }
        
    }

    /// <summary>
    /// Analytics name for each quest index; any index outside 0 to 14 gives NOT FOUND.
    /// </summary>
    string NameOfQuest(int quest)
    {
        switch(quest)
        {
            case 0:
                return "TRAVEL_METERS";
            case 1:
                return "DEFEAT_ENEMIES";
            case 2:
                return "BREAK_POTS";
            case 3:
                return "COLLECT_COINS";
            case 4:
                return "REACH_METERS";
            case 5:
                return "DEFEAT_GOBLINS";
            case 6:
                return "DEFEAT_BLOBS";
            case 7:
                return "DEFEAT_WIZARDS";
            case 8:
                return "DESTROY_BOMBS";
            case 9:
                return "COLLECT_COINS_SINGLE";
            case 10:
                return "DEFEAT_KAKTUS";
            case 11:
                return "DEFEAT_ENEMIES_SINGLE";
            case 12:
                return "BREAK_POTS_SINGLE";
            case 13:
                return "DESTROY_BOMBS_SINGLE";
            case 14:
                return "THROW_HOLES";
            default:
                return "NOT FOUND";
        }
        
    }

    /// <summary>
    /// Applies the finished run's QuestScore to the remaining amount and updates the death-screen
    /// text. It then saves and, after one second, starts ReduceNumber to animate the change.
    /// </summary>
    IEnumerator ReduceValue()
    {
        highscore = GameObject.FindGameObjectWithTag("Generation").GetComponent<HighScore>();
        // Best-run quests keep the smaller shortfall. With a target of 1000 and 400 left, a run of
        // 700 leaves 300, while a run of 500 (shortfall 500) leaves the 400 unchanged.
        if (data.QuestSelected == 4 || data.QuestSelected == 9 || data.QuestSelected == 11 || data.QuestSelected == 12 || data.QuestSelected == 13)
        {
            if (data.dailyChestFillup > (chestMaxvalue - highscore.QuestScore))
            {
                data.dailyChestFillup = (chestMaxvalue - highscore.QuestScore);
            }
        }
        else
        {
            // Cumulative quests subtract the run's score, adding back first the score subtracted
            // at the first death. With 500 left, 120 at the first death leaves 380; a QuestScore
            // of 200 after the continue gives 380 − 200 + 120 = 300.
            if (ContinueUsed == true)
            {
                data.dailyChestFillup = data.dailyChestFillup - highscore.QuestScore + questBeforeContinue;
            }
            else
            {
                data.dailyChestFillup = data.dailyChestFillup - highscore.QuestScore;
                questBeforeContinue = highscore.QuestScore;
            }
        }

        // OnlyXLeftText and its first child get the same text. For best-run quests it shows this
        // run's shortfall rather than the stored amount.
        if (OnlyXLeftText != null)
        {
            if (data.dailyChestFillup > 0)
            {
                if (data.QuestSelected == 4 || data.QuestSelected == 9 || data.QuestSelected == 11 || data.QuestSelected == 12 || data.QuestSelected == 13)
                {
                    OnlyXLeftText.text = Language.Get("ONLY_X_LEFT").Replace("{0}", (chestMaxvalue - highscore.QuestScore).ToString());
                    OnlyXLeftText.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = Language.Get("ONLY_X_LEFT").Replace("{0}", (chestMaxvalue - highscore.QuestScore).ToString());
                }
                else
                {
                    OnlyXLeftText.text = Language.Get("ONLY_X_LEFT").Replace("{0}", data.dailyChestFillup.ToString());
                    OnlyXLeftText.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = Language.Get("ONLY_X_LEFT").Replace("{0}", data.dailyChestFillup.ToString());
                }
                
            }
            else
            {
                OnlyXLeftText.text = Language.Get("QUEST_COMPLETED");
                OnlyXLeftText.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = Language.Get("QUEST_COMPLETED");
            }
        }

        // Overshooting the target can leave a negative amount; it is clamped to zero, and the
        // OpenChest preference records the finished quest.
        if (data.dailyChestFillup <= 0)
        {
            if (dead == true)
            {
                eventSyst.SetActive(false);
            }

            data.dailyChestFillup = 0;

            PlayerPrefs.SetInt("OpenChest", 1);
        }

        data.Save();

        yield return new WaitForSeconds(1f);

        StartCoroutine("ReduceNumber");
    }

    /// <summary>
    /// Animates valueNow down to the stored amount, one step per physics tick, and restarts itself
    /// by name until the two meet.
    /// </summary>
    IEnumerator ReduceNumber()
    {

        if (data.dailyChestFillup < valueNow)
        {
            menuSounds.PlayFillup();
            // Step sizes keep valueNow from passing the target: with a gap over 300, a step of 50
            // still leaves more than 250, and each smaller band works the same way down to steps
            // of 1. A gap of 420 takes three steps of 50 to reach 270, then steps of 10.
            if (valueNow - data.dailyChestFillup > 300)
            {
                step = 50;
            }
            else if (valueNow - data.dailyChestFillup > 100)
            {
                step = 10;
            }
            else if (valueNow - data.dailyChestFillup > 50)
            {
                step = 5;
            }
            else if (valueNow - data.dailyChestFillup > 30)
            {
                step = 3;
            }
            else
            {
                step = 1;
            }

            valueNow = valueNow - step;
            if (data.QuestSelected == 4 || data.QuestSelected == 9 || data.QuestSelected == 11 || data.QuestSelected == 12 || data.QuestSelected == 13)
            {
                tillChest.text = Language.Get("BEST").Replace("{0}", (chestMaxvalue - valueNow).ToString());
            }
            else
            {
                tillChest.text = (chestMaxvalue - valueNow).ToString() + "/" + chestMaxvalue;

            }
            slider.fillAmount = ((chestMaxvalue - valueNow) / chestMaxvalue);
            yield return new WaitForFixedUpdate();

            StartCoroutine("ReduceNumber");
        }
        else
        {
            // A stored amount above the display, as after ResetChest raised it, snaps the display
            // up without animation.
            if (data.dailyChestFillup > valueNow)
            {
                valueNow = data.dailyChestFillup;
                if (data.QuestSelected == 4 || data.QuestSelected == 9 || data.QuestSelected == 11 || data.QuestSelected == 12 || data.QuestSelected == 13)
                {
                    tillChest.text = Language.Get("BEST").Replace("{0}", (chestMaxvalue - valueNow).ToString());
                }
                else
                {
                    tillChest.text = (chestMaxvalue - valueNow).ToString() + "/" + chestMaxvalue;
                }

            }
            waiting = false;
            // Reaching zero marks the chest complete and queues WaitAndOpen. The tutorial pointer
            // shows only if no chest has ever been opened.
            if(valueNow == 0)
            {
                tillChest.text = Language.Get("COMPLETED");
                chest.transform.GetChild(2).gameObject.SetActive(true);

                StartCoroutine(WaitAndOpen());

                if(data.FirstDailyChest == false)
                {
                    if(TriangleTuto != null)
                    {
                        TriangleTuto.SetActive(true);
                    }
                }
            }
            menuSounds.StopLoop();
        }
    }

    /// <summary>
    /// Holds the opening until dead becomes true, then blocks input and opens the chest as a normal
    /// completion.
    /// </summary>
    IEnumerator WaitAndOpen()
    {
        skipTag.SetActive(false);
        yield return new WaitForSeconds(0.1f);
        while (dead == false)
        {
            yield return null;
        }
        eventSyst.SetActive(false);
        OpenChest(false);
    }

    // Select and Daily Quest Randomly
    IEnumerator SelectQuest()
    {
        // Draws quests from QuestRemaining and removes each pick from it, refilling the pool with
        // 0 to numberOfQuest − 1 when it is empty.
        if (data.QuestRemaining.Count == 0)
        {
            for(int i = 0; i < data.numberOfQuest; i++)
            {
                data.QuestRemaining.Add(i);
            }
        }
        int selection = Random.Range(0, data.QuestRemaining.Count);
        // Drawing the quest just played retries at once. StartCoroutine runs the retry up to its
        // first yield, so QuestSelected is already updated when OpenChest calls SetChestLimit.
        if (data.QuestRemaining[selection] == data.QuestSelected)
        {
            StartCoroutine(SelectQuest());
            yield break;
        }
        else
        {
            data.QuestSelected = data.QuestRemaining[selection];
        }
        data.QuestRemaining.RemoveAt(selection);
        yield return null;
    }

    /// <summary>
    /// Pays out and advances the quest cycle: it chooses the gold, counts and reports the chest,
    /// and picks the next quest and its target. It starts a cooldown when SetChestLimit sets one,
    /// then moves the chest in front of the camera for the opening.
    /// </summary>
    public void OpenChest (bool skipped)
    {
        if (data.FirstDailyChest == false)
        {
            data.FirstDailyChest = true;
            data.Save();
        }

        skipTag.SetActive(false);
        // Gold comes from prices, or from prices02 for the fifth chest (counter 4). It is fixed at
        // 1000 when no quest is completed yet or exactly 4 are, and that rule is applied last.
        moneyGot = prices[Random.Range(0, prices.Count)];

        if (data.CurrentQuestCounter == 4)
        {
            moneyGot= prices02[Random.Range(0, prices02.Count)];
        }

        if (data.numberOfQuestCompleted < 1 || data.numberOfQuestCompleted == 4)
        {
            moneyGot = 1000;
        }

        MoneyPrice.text = "x" + moneyGot.ToString();

        if (TriangleTuto != null)
        {
            TriangleTuto.SetActive(false);
        }
        menuSounds.PlayHalo();
        // The analytics calls pass the counter minus one, so difficulty is judged on the chest
        // just opened.
        data.CurrentQuestCounter++;
        data.Save();

        if (skipped == true)
        {
            SendQuestSkipped(moneyGot, data.QuestSelected, GetDifficulty(data.numberOfQuestCompleted, data.CurrentQuestCounter - 1));
        }
        else
        {
            SendQuestCompleted(moneyGot, data.QuestSelected, GetDifficulty(data.numberOfQuestCompleted, data.CurrentQuestCounter - 1));
        }
        

        StartCoroutine(SelectQuest());
        

        // Must follow SelectQuest: it sets the new target and, when the counter reached 5, the
        // cooldown read below.
        SetChestLimit();
        

        if (HoursBeforeReset != 0 || MinutesBeforeReset != 0)
        {
            int day = 0;

            // Hours and minutes are packed as HHmm to test for passing midnight. At 22:45 with a 3
            // h cooldown, 2200 + 300 + 45 = 2545 ≥ 2400, so the reset falls tomorrow at 01:45.
            if (System.DateTime.Now.Hour * 100 + HoursBeforeReset * 100 + (System.DateTime.Now.Minute) + MinutesBeforeReset >= 2400)
            {
                DayOfReset = System.DateTime.Now.AddDays(1).DayOfWeek.ToString();
                HourOfReset = System.DateTime.Now.Hour + HoursBeforeReset - 24;
                MinuteOfReset = System.DateTime.Now.Minute + MinutesBeforeReset;
                day = 1;
            }
            else
            {
                DayOfReset = System.DateTime.Now.DayOfWeek.ToString();
                HourOfReset = System.DateTime.Now.Hour + HoursBeforeReset;
                MinuteOfReset = System.DateTime.Now.Minute + MinutesBeforeReset;
                day = 0;
            }

            StartCoroutine(CheckTime());

            SecondsOfReset = System.DateTime.Now.Second;

            data.DayOfReset = DayOfReset;
            data.HourOfReset = HourOfReset;
            data.MinuteOfReset = MinuteOfReset;
            data.SecondsOfReset = SecondsOfReset;

            // When day is 1, the packed reset date uses tomorrow's date, matching the weekday
            // stored in DayOfReset.
            data.ResetDailyChestDate = GetDateAsInt(System.DateTime.Now.AddDays(day).Year, System.DateTime.Now.AddDays(day).Month, System.DateTime.Now.AddDays(day).Day, HourOfReset, MinuteOfReset, SecondsOfReset);


            Timer.SetActive(true);
            Filler.SetActive(false);
            if (IronSource.Agent.isRewardedVideoAvailable() == true && gamerOverScript.watchedAd == false)
            {
                skipButton.SetActive(true);
                SendAdPresentedEvent();
            }
        }
        // The OpenChest preference goes back to 0 so that CoStart can again choose between the
        // timer and the next quest.
        PlayerPrefs.SetInt("OpenChest", 0);

        data.Save();

        if (cam.GetComponent<MenuCamera>() != null)
        {
            cam.GetComponent<MenuCamera>().enabled = false;
        }

        eventSyst.SetActive(false);
        // The target point lies 1 unit above the camera and 50 units ahead along z; Update lerps
        // the chest to it.
        chestTarget = new Vector3(cam.transform.position.x, cam.transform.position.y + 1f, cam.transform.position.z + 50f);
        grad.gameObject.SetActive(true);
        gothere = true;
        chestReady = true;
        numberRumble = 0;
        

        StartCoroutine(GiveGold(moneyGot));

        // With no cooldown, ResetChestNow lets CoStart start the next quest; with a cooldown, the
        // timer shown above stays.
        StartCoroutine(ResetChestNow());
    }

    /// <summary>
    /// Waits one physics tick; if OpenChest set no cooldown, it runs CoStart. With fillup at zero
    /// and an earlier reset date, CoStart calls ResetChest for the new quest.
    /// </summary>
    IEnumerator ResetChestNow()
    {
        yield return new WaitForFixedUpdate();
        if(HoursBeforeReset == 0 && MinutesBeforeReset == 0)
        {
            StartCoroutine(CoStart());
        }
    }

    /// <summary>
    /// Closes the reveal by fading grad and sliding the reward aside. After 0.3 s it hides grad,
    /// which lets SetChestGraphic and GiveGold finish, and restores input and the menu camera.
    /// </summary>
    IEnumerator GoAway()
    {
        SetChestLimit();
        rewardGot = false;
        moveSide = true;
        grad.GetComponent<OpacityUp>().Opa();
        // On a game-over screen, the prize button appears when gold is at least 1000, the ad
        // chest's parent is inactive and not every character and weapon is bought.
        if (GameObject.FindGameObjectWithTag("GameOver") != null)
        {
            gameOver = GameObject.FindGameObjectWithTag("GameOver").GetComponent<OverGame>();
            if (data.Gold >= 1000 && !gameOver.openAdChestScript.transform.parent.gameObject.activeSelf && gameOver.AllCharaWeaponAreBought == false)
            {
                gameOver.GetAPrizeButton.SetActive(true);
            }
        }
        yield return new WaitForSeconds(0.3f);
        grad.SetActive(false);
        moveSide = false;
        eventSyst.SetActive(true);
        chest.SetActive(false);
        if (cam.GetComponent<MenuCamera>() != null)
        {
            cam.GetComponent<MenuCamera>().enabled = true;
        }

        yield return null;
    }

    /// <summary>
    /// Credits and saves the gold at once, but refreshes the on-screen total and its pulse only
    /// after grad is hidden.
    /// </summary>
    IEnumerator GiveGold(int gold)
    {
        Text goldText = GameObject.FindGameObjectWithTag("Gold").GetComponent<Text>();
        Animator goldTextAnim = GameObject.FindGameObjectWithTag("Gold").transform.parent.GetComponent<Animator>();
        data.EarnGold(gold);

        data.Save();
        while (grad.activeSelf)
        {
            yield return null;
        }
        goldText.text = data.Gold.ToString();
        goldTextAnim.SetTrigger("Pulse");
    }

    /// <summary>
    /// Ends the cooldown by setting the reset date to now and starting the next quest. ResetChest
    /// hides Timer, which stops the CheckTime chain.
    /// </summary>
    public void SkipTimer()
    {
        GameObject.FindGameObjectWithTag("GameOver").GetComponent<OverGame>().MoveContinueAway();
        long skipDate = GetDateAsInt(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, System.DateTime.Now.Hour, System.DateTime.Now.Minute, System.DateTime.Now.Second);
        data.ResetDailyChestDate = skipDate;
        ResetChest();
    }

    /// <summary>
    /// Completes the current quest without meeting its target. It restores normal time, blocks
    /// input and opens the chest with skipped set, so analytics reports a skip.
    /// </summary>
    public void SkipQuest()
    {
        GameObject.FindGameObjectWithTag("GameOver").GetComponent<OverGame>().MoveContinueAway();
        Time.timeScale = 1;
        eventSyst.SetActive(false);
        chest.transform.GetChild(2).gameObject.SetActive(true);
        skipTag.SetActive(false);
        menuSounds.PlayUnlockSound();
        data.dailyChestFillup = 0;
        OpenChest(true);
    }

    IEnumerator BuyOpenChest()
    {
        yield return null;
    }

    /// <summary>
    /// Plays the cancel sound, hides the board after a short delay, and re-enables input only a
    /// moment later.
    /// </summary>
    IEnumerator CloseBoard()
    {
        menuSounds.PlayCancelSound();
        yield return new WaitForSeconds(0.07f);

        DailyBoard.SetActive(false);

        yield return new WaitForSeconds(0.1f);
        eventSyst.SetActive(true);
    }



    /// <summary>
    /// Handles banner taps: a 0.1-unit 2D raycast from the tap point against uiMask must hit an
    /// object carrying DailyChest.
    /// </summary>
    void Update ()
    {
        if (data != null && Input.GetMouseButtonUp(0) && eventSyst.activeSelf == true)
        {
                RaycastHit2D hit = Physics2D.Raycast(cam.ScreenToWorldPoint(Input.mousePosition), Vector2.right, 0.1f, uiMask);
                // The first match wins. With bannerStart set and nothing left, a tap on the Banner
                // opens the chest; with the quest unfinished and the skip tag shown, it plays the
                // quest-skip video. While the timer and skip button are shown, any hit plays the
                // timer-skip video.
                if (bannerStart == true && hit && hit.transform.GetComponent<DailyChest>() != null && Timer.activeSelf == false && data.dailyChestFillup == 0 && waiting == false)
                {
                    if (hit.collider.tag == "Banner")
                    {
                        OpenChest(false);
                    }
                }
                else if (hit && hit.transform.GetComponent<DailyChest>() != null && Timer.activeSelf == false && data.dailyChestFillup != 0 && skipTag.activeSelf == true && waiting == false)
                {
                    if (hit.collider.tag == "Banner")
                    {
                        GameObject.FindGameObjectWithTag("AdvertScript").GetComponent<AdvertScript>().PlayRewardedVideo(AdvertScript.AD_REWARD_SKIP_QUEST);
                    }

                }
                else if (hit && hit.transform.GetComponent<DailyChest>() != null && Timer.activeSelf == true && skipButton.activeSelf == true)
                {
                    GameObject.FindGameObjectWithTag("AdvertScript").GetComponent<AdvertScript>().PlayRewardedVideo(AdvertScript.AD_REWARD_SKIP_TIMER);
                    skipTag.SetActive(false);
                }
            
        }

        // Once the reward is shown, the next tap dismisses it.
        if (Input.GetMouseButtonDown(0) && rewardGot == true)
        {
            StartCoroutine(GoAway());
        }

        // Each frame covers 10% of the remaining distance and scale; the motion stops once either
        // the position or the scale reaches its target.
        if (chest.transform.position != chestTarget && chest.transform.localScale != Chestscale && gothere == true)
        {
            chest.transform.localScale = Vector3.Lerp(chest.transform.localScale, Chestscale, 0.1f);
            chest.transform.position = Vector3.Lerp(chest.transform.position, chestTarget, 0.1f);
        }

        // Counts taps while the chest is up, at most 7, and Rumble acts on the count.
        if (Input.GetMouseButtonDown(0) && chestReady == true && numberRumble <= 6)
        {
            numberRumble++;
            StartCoroutine(Rumble());
        }

        // While GoAway runs, the reward moves 0.5 units right per frame (10% of a 5-unit offset).
        if (moveSide == true)
        {
            reward.transform.position = Vector3.Lerp(reward.transform.position, reward.transform.position + (Vector3.right * 5), 0.1f);
        }
        
    }

    /// <summary>
    /// The first tap opens the chest: the open animation plays, and after 0.5 s child 1 is shown,
    /// child 2 is hidden and the screen shakes. 0.4 s later the reward can be dismissed.
    /// </summary>
    IEnumerator Rumble()
    {
        if (numberRumble == 1)
        {
            menuSounds.PlayOpenSound();
            menuSounds.StopLoop();
            animChest.GetComponent<Animator>().SetTrigger("Open");
            yield return new WaitForSeconds(0.5f);
            chest.transform.GetChild(1).gameObject.SetActive(true);
            chest.transform.GetChild(2).gameObject.SetActive(false);
            if (cam.GetComponent<MenuCamera>() != null)
            {
                // Shakes through MenuCamera when the camera has one, otherwise through CamFollow.
                cam.GetComponent<MenuCamera>().StartScreenShake(0.1f, 0.1f);
            }
            else
            {
                cam.GetComponent<CamFollow>().StartScreenShake(0.1f, 0.1f);
            }
            yield return new WaitForSeconds(0.1f);
            reward.SetActive(true);
            menuSounds.PlayRewardSound(2);
            yield return new WaitForSeconds(0.3f);
            rewardGot = true;
        }
        else if (numberRumble <= 1)
        {
            menuSounds.PlayTapSound();
            float elapsed = 0.0f;

            Vector3 originalChestPos = chestTarget;

            while (elapsed < duration)
            {
                elapsed += Time.deltaTime;

                float percentComplete = elapsed / duration;
                // The shake keeps full strength for the first 75% of duration and then fades
                // linearly; at 87.5%, 4 × 0.875 − 3 = 0.5 halves the offset.
                float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);

                // map value to [-1, 1]
                float x = Random.value * 2.0f - 1.0f;
                float y = Random.value * 2.0f - 1.0f;
                x *= magnitude * damper;
                y *= magnitude * damper;

                chest.transform.position = new Vector3(originalChestPos.x + x, originalChestPos.y + y, originalChestPos.z);

                yield return null;
            }
            yield return new WaitForSeconds(0.3f);
            // Returning the chest to chestTarget keeps the random offsets from leaving drift.
            chest.transform.position = chestTarget;
        }
    }


    /// <summary>
    /// Re-runs itself every second while the timer is shown; once ResetChest or a skip hides it,
    /// every chain ends.
    /// </summary>
    IEnumerator CheckTime()
    {
        GetTimeRemaining();
        yield return new WaitForSeconds(1f);
        if (Timer.activeSelf)
        {
            StartCoroutine("CheckTime");
        }
    }

    private void GetTimeRemaining()
    {
        // DaysLeft is one less than the days until the reset weekday, so -1 means today and 0
        // tomorrow; the seconds below cover up to one day.
        for (int i = 0; i < 7; ++i)
        {
            if (System.DateTime.Now.AddDays(i).DayOfWeek.ToString() == DayOfReset)
            {
                DaysLeft = i - 1;
            }
        }

        // Example: a reset tomorrow at 01:45:10, checked at 22:45:10, gives 6310 − 81910 = −75600,
        // plus a day 10800, shown as 03:00:00.
        int resetSeconds = HourOfReset * 3600 + MinuteOfReset * 60 + SecondsOfReset;
        int nowSeconds = System.DateTime.Now.Hour * 3600 + System.DateTime.Now.Minute * 60 + System.DateTime.Now.Second;

        int total = resetSeconds- nowSeconds;

        // A negative seconds difference means the reset time of day has already passed today. With
        // the reset weekday being today the reset is due, even when a tick missed its exact second;
        // otherwise it falls tomorrow and a full day is added.
        if (total < 0) {
            if (DaysLeft == -1) {
                total = 0;
            } else {
                total += 3600 * 24;
            }
        }

        if (DaysLeft == -1) {
            DaysLeft = 0;
        }

        // Splitting the seconds: 3725 gives 1 hour, 62 − 60 = 2 minutes and 3725 − 3600 − 120 = 5
        // seconds.
        HoursLeft = total / 3600;
        MinutesLeft = total / 60 - HoursLeft * 60;
        SecondsLeft = total - HoursLeft * 3600 - MinutesLeft * 60;
        
        // Beyond a day, the display drops the seconds and shows days:hours:minutes.
        if (DaysLeft > 0)
        {
            timer.text = DaysLeft.ToString("0") + ":" + HoursLeft.ToString("00") + ":" + MinutesLeft.ToString("00");
        }
        else
        {
            timer.text = HoursLeft.ToString("00") + ":" + MinutesLeft.ToString("00") + ":" + SecondsLeft.ToString("00");
        }

        // Fires once all parts reach zero, while the timer is shown, so of several chains only the
        // first resets the chest.
        if(Timer.activeSelf && DaysLeft + HoursLeft + MinutesLeft + SecondsLeft <= 0)
        {
            ResetChest();
        }
    }

    /// <summary>
    /// Starts the next quest. The completed count rises before SetChestLimit so the new tier
    /// reflects it: 4 → 5 with counter 0 gives tier 1, since 5 is odd. The remaining amount is then
    /// set to the full target and the slider empties.
    /// </summary>
    void ResetChest()
    {
        data.numberOfQuestCompleted++;
        data.completedOneQuest = true;
        SetChestLimit();
        data.dailyChestFillup = chestMaxvalue;
        data.Save();
        Timer.SetActive(false);
        Filler.SetActive(true);
        valueNow = data.dailyChestFillup;
        slider.fillAmount = ((chestMaxvalue - valueNow) / chestMaxvalue);

        backupChest.SetActive(true);
        if (data.QuestSelected == 4 || data.QuestSelected == 9 || data.QuestSelected == 11 || data.QuestSelected == 12 || data.QuestSelected == 13)
        {
            tillChest.text = Language.Get("BEST").Replace("{0}", (chestMaxvalue - valueNow).ToString());
        }
        else
        {
            tillChest.text = (chestMaxvalue - valueNow).ToString() + "/" + chestMaxvalue;
        }
    }

    /// <summary>
    /// Each field fills its own decimal width, so the numbers compare in date order: 2024-01-31
    /// 13:05:09 becomes 20240131130509. The year factor is a long literal, so the sum does not
    /// overflow int.
    /// </summary>
    long GetDateAsInt(int y, int m, int d, int h, int min, int s)
    {
        return (y * 10000000000) + (m * 100000000) + (d * 1000000) + (h * 10000) + (min * 100) + s; // Convert the current date into a single, comparable number
    }
}
