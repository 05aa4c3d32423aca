/*
 * Shows a daily reward streak board, marks the days already claimed, labels each day, and locks
 * the chest after a claim until the next local midnight. Its state lives in a DataScript found by
 * tag: DailyRewardNumber is the streak, ResetGemAdChest is the packed time when the chest unlocks,
 * and LastLogin is a packed recent time. OpenBoard turns off the EventSystem and shows the board.
 * Update then handles taps by raycast, closing the board on taps outside it or starting a rewarded
 * ad when the button is released. CoOpenDailyRewardChest pays the reward, advances the streak and
 * sets the next reset, and CheckDailyReward redraws everything; while the chest is locked,
 * TimerDailyReward ticks until the reset time passes.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DailyRewardBoard : MonoBehaviour
{
    public GameObject DailyRewardButton;
    public GameObject board;
    public GameObject Halo;
    /// <summary>
    /// Found in OnEnable, which Unity runs before Start, so the CheckDailyReward call there works
    /// before cam is set.
    /// </summary>
    DataScript data;
    public Text RewardTextChest;
    public List<GameObject> RewardGot;
    public List<TextMeshProUGUI> RewardDay;
    public List<GameObject> GemChestButton;
    public GameObject RewardSelected;
    public TextMeshProUGUI CountdownReward;
    public TextMeshProUGUI CountdownReward02;
    public Sprite sprtbutton;
    public Sprite sprtbutton_pressed;

    public AdvertScript advertScript;

    public LayerMask uiMask;
    public GameObject DailyRewardChest;

    public OpenGoldChestAd openDailyChestScript;

    Camera cam;

    public GameObject dailyButton;

    /// <summary>
    /// Set only by OpenBoard. CloseBoard and the chest script both use it, so OpenBoard must run
    /// before either of them.
    /// </summary>
    GameObject EventSyst;

    /// <summary>
    /// True from a press that lands on a "Button" collider while dailyButton is white until the
    /// next release.
    /// </summary>
    bool pressed;

    // Use this for initialization
    void Start()
    {
        cam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();

    }

    private void OnEnable()
    {
        data = GameObject.FindGameObjectWithTag("gameData").GetComponent<DataScript>();

        CheckDailyReward();
    }

    public void OpenBoard()
    {
        // FindGameObjectWithTag returns only active objects, so this must run while the
        // EventSystem is still on; CloseBoard turns it back on. While the board is open, taps are
        // read by the raycasts in Update.
        EventSyst = GameObject.FindGameObjectWithTag("EventSystem");
        EventSyst.SetActive(false);

        board.SetActive(true);

        CheckDailyReward();
    }

    public void OpenDailyRewardChest()
    {
        StartCoroutine(CoOpenDailyRewardChest());
    }

    IEnumerator CoOpenDailyRewardChest()
    {
        int rewardIndex = data.DailyRewardNumber;

        // Same clamp as in CheckDailyReward: any streak past five pays the last entry, so
        // ListOfDailyRewards needs at least six values.
        if(rewardIndex > 5)
        {
            rewardIndex = 5;
        }

        openDailyChestScript.GoldToGive = data.ListOfDailyRewards[rewardIndex];
        RewardTextChest.text = "x" + data.ListOfDailyRewards[rewardIndex].ToString();
        
        // CloseBoard redraws the board at once, before the streak advances below, and hides it 0.1
        // s later.
        StartCoroutine(CloseBoard());
        
        openDailyChestScript.eventSyst = EventSyst;
        
        DailyRewardChest.SetActive(true);

        yield return new WaitForSeconds(0.1f);

        openDailyChestScript.OpenChest();

        // The streak advances only after the chest opens. ResetGemAdChest becomes the next local
        // midnight, packed with hour, minute and second set to zero.
        data.DailyRewardNumber++;
        
        DateTime tomorrow = DateTime.Now.AddDays(1);
        data.ResetGemAdChest = GetDateAsInt(tomorrow.Year, tomorrow.Month, tomorrow.Day, 0, 0, 0);

        data.Save();

        CheckDailyReward();
    }

    void CheckDailyReward()
    {
        // Adding 1000000 raises the packed day field by one. The streak therefore restarts only
        // when LastLogin is past the day after the reset moment, meaning a whole day was skipped.
        if (data.LastLogin > data.ResetGemAdChest + 1000000)
        {
            data.DailyRewardNumber = 0;
        }
        data.Save();

        int rewardIndex = data.DailyRewardNumber;

        // Clamped to 5 because rewardIndex indexes RewardGot below, so RewardGot needs at least six
        // entries.
        if (rewardIndex > 5)
        {
            rewardIndex = 5;
        }

        for (int i = 0; i < RewardGot.Count; i++)
        {
            RewardGot[i].SetActive(false);
        }

        // Unlike rewardIndex, this is clamped to 6 so that a finished six-day streak can still mark
        // the last slot.
        int dayIndex = data.DailyRewardNumber;
        if (dayIndex > 6)
        {
            dayIndex = 6;
        }

        // When locked (LastLogin below the reset time), today's chest has been claimed, so slot
        // dayIndex-1 is today and slot dayIndex is tomorrow; when unlocked, both shift up by one.
        // The first branch keeps the last slot reading TOMORROW once the streak stays there: with
        // six entries and a locked streak of 6, slot 5 takes it instead of the TODAY branch. If
        // LastLogin equals ResetGemAdChest, the first five branches all fail.
        for(int i = 0; i < RewardDay.Count; i++)
        {
            if(i == dayIndex -1 && i == RewardDay.Count-1 && data.LastLogin < data.ResetGemAdChest)
            {
                RewardDay[i].text = Language.Get("TOMORROW");
                // Child 0 of each label must hold a TextMeshProUGUI; it gets the same text.
                RewardDay[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = Language.Get("TOMORROW");
            }
            else if (i == dayIndex && data.LastLogin > data.ResetGemAdChest)
            {
                RewardDay[i].text = Language.Get("TODAY");
                RewardDay[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = Language.Get("TODAY");
            }
            else if (i == dayIndex+1 && data.LastLogin > data.ResetGemAdChest)
            {
                RewardDay[i].text = Language.Get("TOMORROW");
                RewardDay[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = Language.Get("TOMORROW");
            }
            else if (i == dayIndex-1 && data.LastLogin < data.ResetGemAdChest)
            {
                RewardDay[i].text = Language.Get("TODAY");
                RewardDay[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = Language.Get("TODAY");
            }
            else if (i == dayIndex && data.LastLogin < data.ResetGemAdChest)
            {
                RewardDay[i].text = Language.Get("TOMORROW");
                RewardDay[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = Language.Get("TOMORROW");
            }
            else if (i == RewardDay.Count - 1)
            {
                RewardDay[i].text = Language.Get("DAY_6_ABOVE");
                RewardDay[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = Language.Get("DAY_6_ABOVE");
            }
            else
            {
                RewardDay[i].text = Language.Get("DAY").Replace("{0}", (i+1).ToString());
                RewardDay[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = Language.Get("DAY").Replace("{0}", (i + 1).ToString());

            }
        }

            // Slots 0 through rewardIndex-1 show as collected; with a streak of 0, none do.
            if (rewardIndex > 0)
        {
            for (int i = 0; i < rewardIndex; i++)
            {
                RewardGot[i].SetActive(true);
            }
        }

        RewardSelected.transform.position = RewardGot[rewardIndex].transform.position + new Vector3(0, 0, -1);

        // There are three states: claimed and waiting, no ad to show (none available, or the
        // "DailyReward" placement capped), and ready. A LastLogin equal to the reset time counts
        // as not locked. GemChestButton needs four entries: the first three are tinted, the fourth
        // is toggled.
        if (data.LastLogin < data.ResetGemAdChest)
        {//lock
            // The timer calls back into this method once the reset time is reached, which moves
            // the board to the no-ad or ready state.
            StartCoroutine(TimerDailyReward());
            Halo.SetActive(false);

            GemChestButton[0].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);
            GemChestButton[1].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);
            GemChestButton[2].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);
            GemChestButton[3].transform.gameObject.SetActive(false);
        }
        else if (!IronSource.Agent.isRewardedVideoAvailable() || IronSource.Agent.isRewardedVideoPlacementCapped("DailyReward"))
        {
            DailyRewardButton.SetActive(false);
            Halo.SetActive(false);
            GemChestButton[0].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);
            GemChestButton[1].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);
            GemChestButton[2].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);
            GemChestButton[3].transform.gameObject.SetActive(false);
        }
        else
        {//unlock
            DailyRewardButton.SetActive(true);
            GemChestButton[0].GetComponent<SpriteRenderer>().color = Color.white;
            GemChestButton[1].GetComponent<SpriteRenderer>().color = Color.white;
            GemChestButton[2].GetComponent<SpriteRenderer>().color = Color.white;
            GemChestButton[3].transform.gameObject.SetActive(true);
            Halo.SetActive(true);
            CountdownReward.text = Language.Get("READY");
            CountdownReward02.text = Language.Get("READY");

            
        }

    }

    IEnumerator TimerDailyReward()
    {
        // Counts down to local midnight. At 13:00:00, secondsToday is 46800 and diff is 39600, which shows
        // 11:00:00.
        int secondsToday = DateTime.Now.Hour * 3600 + DateTime.Now.Minute * 60 + DateTime.Now.Second;
        int diff = 86400 - secondsToday;

        int HoursLeft = diff / 3600;
        // Minutes are the whole minutes left after removing the full hours, and seconds are the
        // rest. For example, diff 3725 gives 01:02:05. At exactly midnight, diff is 86400 and
        // shows 24:00:00.
        int MinutesLeft = ((diff) / 60) - (HoursLeft * 60);
        int SecondsLeft = diff - (HoursLeft * 3600) - (MinutesLeft * 60);

        CountdownReward.text = HoursLeft.ToString("00") + ":" + MinutesLeft.ToString("00") + ":" + SecondsLeft.ToString("00");
        CountdownReward02.text = HoursLeft.ToString("00") + ":" + MinutesLeft.ToString("00") + ":" + SecondsLeft.ToString("00");

        yield return new WaitForSeconds(1f);
        // LastLogin is refreshed each second and compared with the packed reset time. Each tick
        // starts a new coroutine until the reset time is reached.
        data.LastLogin = GetDateAsInt(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);

        if (data.LastLogin < data.ResetGemAdChest)
        {
            StartCoroutine(TimerDailyReward());
        }
        else
        {
            CheckDailyReward();
        }
    }

    /// <summary>
    /// Packs a date and time into decimal digits read as yyyyMMddHHmmss, so packed values compare
    /// in time order; 13:05:09 adds 130509. Each part is widened to long first so that year times
    /// 10^10 does not overflow int.
    /// </summary>
    long GetDateAsInt(int y, int m, int d, int h, int min, int s)
    {
        long y1 = y;
        long m1 = m;
        long d1 = d;
        long h1 = h;
        long min1 = min;
        long s1 = s;

        return (y1 * 10000000000) + (m1 * 100000000) + (d1 * 1000000) + (h1 * 10000) + (min1 * 100) + s1;
    }

    // Update is called once per frame
    void Update()
    {
        if (board.activeSelf)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // A 0.1-length 2D raycast from the tap point, limited to uiMask, works as a point
                // test for colliders under the finger.
                RaycastHit2D hit = Physics2D.Raycast(cam.ScreenToWorldPoint(Input.mousePosition), Vector2.right, 0.1f, uiMask);
                if (hit)
                {
                    // Hits on "DailyBoard" or "Button" keep the board open; a hit on anything
                    // else, or no hit, closes it.
                    if (hit.transform.tag == "DailyBoard" || hit.transform.tag == "Button")
                    {
                        if (hit.transform.tag == "Button")
                        {
                            // Only a white dailyButton accepts a press; a half-transparent tint is
                            // ignored.
                            if (dailyButton.GetComponent<SpriteRenderer>().color == Color.white)
                            {
                                dailyButton.transform.GetComponent<SpriteRenderer>().sprite = sprtbutton_pressed;
                                pressed = true;
                            }
                        }
                        else
                        {
                            print(hit.transform.name);
                        }
                    }
                    else
                    {
                        StartCoroutine(CloseBoard());
                    }
                }
                else
                {
                    StartCoroutine(CloseBoard());
                }
            }
            else if (Input.GetMouseButtonUp(0))
            {
                RaycastHit2D hit = Physics2D.Raycast(cam.ScreenToWorldPoint(Input.mousePosition), Vector2.right, 0.1f, uiMask);
                if (hit)
                {
                    // The ad starts only if the press was accepted and the release lands on any
                    // collider tagged "Button". The sprite and the pressed flag reset on every
                    // release.
                    if (pressed && hit.transform.tag == "Button")
                    {
                        advertScript.PlayRewardedVideo(AdvertScript.AD_REWARD_CHEST_REGULAR);
                    }
                }

                dailyButton.transform.GetComponent<SpriteRenderer>().sprite = sprtbutton;
                pressed = false;
            }


            if (Input.GetKeyDown(KeyCode.Escape))
            {
                StartCoroutine(CloseBoard());
            }
        }
    }

    IEnumerator CloseBoard()
    {
        // Redraws first, then keeps the board up for 0.1 s before hiding it. It reuses the
        // EventSyst found by OpenBoard.
        CheckDailyReward();

        yield return new WaitForSeconds(0.1f);
        board.SetActive(false);

        EventSyst.SetActive(true);
    }
}
