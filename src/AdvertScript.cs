/*
 * Handles IronSource rewarded videos and interstitials. PlayRewardedVideo freezes game time,
 * pauses the ambience audio and Everyplay recording, and records which reward was requested.
 * IronSource callbacks then grant that reward and log an analytics event. The close and failure
 * callbacks restore time, and the close callback also resumes audio and recording.
 * CheckInterstitial keeps a call count in PlayerPrefs and shows an interstitial on every fifth
 * call unless ads are removed.
 */
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Analytics;

public class AdvertScript : MonoBehaviour
{
    public bool dungeonScene;
    static AdvertScript advertScript;
    public OverGame gameOverScript;
    public ShopScript shopScript;
    public DailyRewardBoard dailyScript;
    AudioAmbiance audioAmbiance;
    public int rewardNumber;
    DataScript data;
    /// <summary>
    /// Blocks a second PlayRewardedVideo until the close or failure handler clears it.
    /// </summary>
    bool playingAd;
    
    /// <summary>
    /// Reward codes stored in rewardNumber; GetPlacementName maps them to placement names.
    /// </summary>
    public const int AD_REWARD_CHEST_REGULAR = 0;
    public const int AD_REWARD_CONTINUE = 1;
    public const int AD_REWARD_CHEST_GOLD = 2;
    public const int AD_REWARD_SKIP_TIMER = 3;
    public const int AD_REWARD_SKIP_QUEST = 4;

    // Start is called before the first frame update
    void Start()
    {
        data = GameObject.FindGameObjectWithTag("gameData").GetComponent<DataScript>();

        IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;
        IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialAdShowFailedEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;
        
        IronSource.Agent.loadInterstitial();
    }

    void SendAdWatchedEvent()
    {
        string eventName = "Ad_watched";
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("Reward", GetPlacementName(rewardNumber));
        Analytics.CustomEvent(eventName, parameters);

        if (FB.IsInitialized)
        {
            FB.LogAppEvent(eventName, null, parameters);
        }
    }

    public void InterstitialFunction()
    {
        StartCoroutine(CheckInterstitial());
    }

    /// <summary>
    /// ShowInterstitial freezes time, and both end paths restore it.
    /// </summary>
    void InterstitialAdShowFailedEvent(IronSourceError error)
    {
        Time.timeScale = 1;
    }

    void InterstitialAdClosedEvent()
    {
        Time.timeScale = 1;
    }

    /// <summary>
    /// PlayRewardedVideo also calls this directly when no video is available, which undoes its
    /// pauses without granting anything.
    /// </summary>
    void RewardedVideoAdClosedEvent()
    {
        Time.timeScale = 1;
        playingAd = false;

        Everyplay.ResumeRecording();
        GameObject.FindGameObjectWithTag("AudioAmbiance").GetComponent<AudioSource>().UnPause();
    }
    
    IEnumerator CheckInterstitial()
    {
        yield return new WaitForSeconds(0.1f);
        // The counter grows even when ads are removed, but only shows at the fifth call (count
        // above 4) and resets after showing.
        PlayerPrefs.SetInt("Interstitial", PlayerPrefs.GetInt("Interstitial", 0) + 1);

        if (data.AdsRemoved)
            yield break;
        
        if (PlayerPrefs.GetInt("Interstitial") > 4)
        {
            ShowInterstitial();
            PlayerPrefs.SetInt("Interstitial", 0);
        }
    }

    /// <summary>
    /// Chooses the grant by rewardNumber, checking the branches in order; each branch also needs
    /// its target script to be set. A regular chest goes to the shop when shopScript is assigned,
    /// otherwise to the daily board. Resetting the counter delays the next interstitial by five
    /// calls. The analytics event is sent even if no branch matched.
    /// </summary>
    void RewardedVideoAdRewardedEvent(IronSourcePlacement placement)
    {
        PlayerPrefs.SetInt("Interstitial", 0);
        
        if (rewardNumber == AD_REWARD_CHEST_REGULAR && shopScript != null)
        {
                shopScript.GetChestNow(12);
        }
        else if (rewardNumber == AD_REWARD_CHEST_REGULAR && dailyScript != null)
        {
            dailyScript.OpenDailyRewardChest();
            gameOverScript.watchedAd = true;
            GameObject.FindGameObjectWithTag("Banner").GetComponent<DailyChest>().skipTag.SetActive(false);
            GameObject.FindGameObjectWithTag("Banner").GetComponent<DailyChest>().skipButton.SetActive(false);
        }
        else if (rewardNumber == AD_REWARD_CONTINUE && gameOverScript != null)
        {
            gameOverScript.OneMoreTry();
            gameOverScript.watchedAd = true;
            GameObject.FindGameObjectWithTag("Banner").GetComponent<DailyChest>().skipTag.SetActive(false);
            GameObject.FindGameObjectWithTag("Banner").GetComponent<DailyChest>().skipButton.SetActive(false);
        }
        else if (rewardNumber == AD_REWARD_CHEST_GOLD && gameOverScript != null)
        {
            gameOverScript.OpenGoldChest();
            GameObject.FindGameObjectWithTag("Banner").GetComponent<DailyChest>().skipTag.SetActive(false);
            GameObject.FindGameObjectWithTag("Banner").GetComponent<DailyChest>().skipButton.SetActive(false);
        }
        else if (rewardNumber == AD_REWARD_SKIP_TIMER  && gameOverScript != null)
        {
            GameObject.FindGameObjectWithTag("Banner").GetComponent<DailyChest>().SkipTimer();
            gameOverScript.watchedAd = true;
            gameOverScript.HideAdRewardButton();
        }
        else if (rewardNumber == AD_REWARD_SKIP_QUEST  && gameOverScript != null)
        {
            GameObject.FindGameObjectWithTag("Banner").GetComponent<DailyChest>().SkipQuest();
            gameOverScript.watchedAd = true;
            gameOverScript.HideAdRewardButton();
            GameObject.FindGameObjectWithTag("Banner").GetComponent<DailyChest>().skipButton.SetActive(false);
        }

        SendAdWatchedEvent();
    }

    /// <summary>
    /// Restores time and clears the busy flag; audio and recording are resumed only by the close
    /// handler.
    /// </summary>
    void RewardedVideoAdShowFailedEvent(IronSourceError error)
    {
        Time.timeScale = 1;
        playingAd = false;
    }

    public void ShowTestAd()
    {
        IronSource.Agent.showRewardedVideo();
    }
    
    /// <summary>
    /// Pausing happens before the availability check, so the unavailable path must undo it.
    /// rewardNumber is set only when a video is actually shown.
    /// </summary>
    public void PlayRewardedVideo(int reward)
    {
        if (!playingAd)
        {
            playingAd = true;
            GameObject.FindGameObjectWithTag("AudioAmbiance").GetComponent<AudioSource>().Pause();
            Time.timeScale = 0;
            Everyplay.PauseRecording();
            
            if (IronSource.Agent.isRewardedVideoAvailable())
            {
                rewardNumber = reward;
                IronSource.Agent.showRewardedVideo(GetPlacementName(reward));
            }
            else
            {
                RewardedVideoAdClosedEvent();
            }
        }
    }

    /// <summary>
    /// Unknown codes map to an empty placement name.
    /// </summary>
    public static string GetPlacementName(int reward)
    {
        switch (reward)
        {
            
            case AD_REWARD_CHEST_REGULAR:
                return "DailyReward";
            case AD_REWARD_CONTINUE:
                return "Continue";
            case AD_REWARD_CHEST_GOLD:
                return "DefaultRewardedVideo" ;
            case AD_REWARD_SKIP_TIMER:
                return "SkipQuestTimer";
            case AD_REWARD_SKIP_QUEST:
                return "SkipQuest";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Shows only when IronSource has an interstitial ready and data.FirstDailyChest is set. Time
    /// stays frozen until the closed or failed handler runs.
    /// </summary>
    public void ShowInterstitial()
    {
        print("SHOWING INTERSTITIAL");
        if (IronSource.Agent.isInterstitialReady() && data.FirstDailyChest)
        {
            Time.timeScale = 0;
            IronSource.Agent.showInterstitial();
        }
    }
    

    /// <summary>
    /// Passes the app's pause state to IronSource.
    /// </summary>
    void OnApplicationPause(bool isPaused)
    {
        IronSource.Agent.onApplicationPause(isPaused);
    }
}
