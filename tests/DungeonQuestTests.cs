// Jobs 10, 16, 17 and 18 (daily reward, ads, daily quest, game over) and the rules they rest on.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using Xunit;

public class DungeonQuestTests : GameTest
{
    /// <summary>
    /// Screen points given to Host.Tap: ClaimX/ClaimY for the daily reward board's claim button,
    /// BannerX/BannerY for the quest banner.
    /// </summary>
    const float ClaimX = 540, ClaimY = 600, BannerX = 540, BannerY = 1500;

    /// <summary>Starts the game for a player past the tutorial, lets setup change the save, then
    /// starts the infinite tower and, with play, launches and taps the start screen away.</summary>
    void EnterDungeon(Action<DataScript> setup = null, bool play = true)
    {
        Launch();
        // Set before setup runs, so a test's setup can still override it, and before Save, so the
        // launched game reads it.
        Data.FirstDailyChest = true;
        setup?.Invoke(Data);
        Data.Save();
        // The 2.5-second wait comes before any swipe or tap, so Play and the tests act on the
        // started tower; with play false, tests open boards straight away.
        Host.Click("StartGame", "Startgame.StartInfiniteTower", "0");
        Host.Wait(2.5f);
        if (play) Play();
    }

    /// <summary>A launch, then a tap that clears the start screen.</summary>
    static void Play()
    {
        Host.Swipe(540, 300, 540, 900, 0.2f);
        Host.Tap(540, 300);
        Host.Wait(1.1f);
    }

    /// <summary>Climbs to the given metres, falls into the pit and skips the continue countdown.</summary>
    static void DieAt(int metres, float wait = 1.5f)
    {
        // The height is 1.5 plus a tenth of the metres, so 100 metres moves the player to 11.5 and
        // 0 metres leaves it at 1.5.
        Host.Move("Player", 0f, 1.5f + metres / 10f);
        Host.Hit("Player", "Pit");
        Host.Key("Escape");
        Host.Wait(wait);
    }

    /// <summary>
    /// Fourteen digits, year first, so a later time always gives a larger number.
    /// </summary>
    static long Stamp(DateTime d) => long.Parse(d.ToString("yyyyMMddHHmmss"));
    /// <summary>
    /// Reads a legacy UI Text when the object has one, otherwise the TextMeshProUGUI found under
    /// that name.
    /// </summary>
    static string TextOf(string name) => Host.Find(name).GetComponent<Text>()?.text ?? Find<TextMeshProUGUI>(name).text;

    [Fact]
    public void Job10_DailyReward()
    {
        EnterDungeon(play: false);
        Host.Click("DailyReward", "DailyRewardBoard.OpenBoard");
        Assert.Equal("Today", TextOf("DailyDay0"));
        Assert.Equal("Tomorrow", TextOf("DailyDay1"));
        Assert.True(Host.Find("DailyReadyMark").activeSelf);

        // The claim plays a rewarded video under the placement "DailyReward" before the chest
        // shows its 50 gold.
        Host.Tap(ClaimX, ClaimY);
        Host.Wait(0.5f);
        Assert.Equal("x50", TextOf("DailyGoldChestRewardText"));
        OpenAndCollect();
        Assert.Equal(new[] { "DailyReward" }, IronSource.Agent.RewardedVideoShows);
        Assert.Equal(50, Data.Gold);
        // The count goes from 0 to 1 after one claim.
        Assert.Equal(1, Data.DailyRewardNumber);

        // Reopening after a claim marks day 0 as got, shows a countdown as hh:mm:ss and hides the
        // ready mark.
        Host.Click("DailyReward", "DailyRewardBoard.OpenBoard");
        Assert.True(Host.Find("DailyGot0").activeSelf);
        Assert.False(Host.Find("DailyGot1").activeSelf);
        Assert.Equal("Today", TextOf("DailyDay0"));
        Assert.Equal("Tomorrow", TextOf("DailyDay1"));
        Assert.Matches(@"^\d\d:\d\d:\d\d$", TextOf("DailyCountdown"));
        Assert.False(Host.Find("DailyReadyMark").activeSelf);
        // A second tap on the same day plays no ad, so the list still holds only one show.
        Host.Tap(ClaimX, ClaimY);
        Host.Wait(0.5f);
        Assert.Single(IronSource.Agent.RewardedVideoShows);
    }

    [Fact]
    public void DailyRewardClaimComesBackOnceAnAdIsAvailable()
    {
        EnterDungeon(play: false);
        // While no ad is available the claim button stays hidden; closing with Escape and
        // reopening once an ad is available lets the tap play one.
        IronSource.Agent.RewardedVideoAvailable = false;
        Host.Click("DailyReward", "DailyRewardBoard.OpenBoard");
        Assert.False(Host.Find("DailyClaimButton").activeSelf);
        Host.Key("Escape");
        Host.Wait(0.2f);
        IronSource.Agent.RewardedVideoAvailable = true;
        Host.Click("DailyReward", "DailyRewardBoard.OpenBoard");
        Host.Tap(ClaimX, ClaimY);
        Assert.Single(IronSource.Agent.RewardedVideoShows);
    }

    [Fact]
    public void DailyRewardStreakRestartsOnlyAfterAMissedDay()
    {
        EnterDungeon(d =>
        {
            d.DailyRewardNumber = 4;
            // With the stamp at today the saved count of 4 is kept and day 4 is labelled Today.
            d.ResetGemAdChest = Stamp(DateTime.Today);
            d.LastLogin = Stamp(DateTime.Now);
        }, play: false);
        Host.Click("DailyReward", "DailyRewardBoard.OpenBoard");
        Assert.Equal(4, Data.DailyRewardNumber);
        Assert.Equal("Today", TextOf("DailyDay4"));

        // Moving the stamp back one day is enough for the next opening of the board to reset the
        // count to 0 and clear day 0's mark.
        Data.ResetGemAdChest = Stamp(DateTime.Today.AddDays(-1));
        Host.Key("Escape");
        Host.Wait(0.2f);
        Host.Click("DailyReward", "DailyRewardBoard.OpenBoard");
        Assert.Equal(0, Data.DailyRewardNumber);
        Assert.Equal("Today", TextOf("DailyDay0"));
        Assert.False(Host.Find("DailyGot0").activeSelf);
    }

    [Fact]
    public void Job16_Ads()
    {
        EnterDungeon(d => d.FirstContinueUsed = true);
        AudioSource music = Find<AudioSource>("AudioAmbiance");
        DieAt(100, 3f);
        Assert.True(Host.Find("GoldChestAd").activeInHierarchy);
        Assert.True(Everyplay.IsRecording());
        (float timeScale, bool musicPlaying, bool recordingPaused) during = default;
        IronSourceEvents.onRewardedVideoAdOpenedEvent += () => during = (Time.timeScale, music.isPlaying, Everyplay.Paused);
        bool musicBefore = music.isPlaying;

        Host.Click("GoldChestAd", "OpenGoldChestAd.WatchAdGoldChest");
        // During the ad the game is frozen, the music stopped and the recording paused; afterwards
        // all three are back as before.
        Assert.Equal((0f, false, true), during);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Everyplay.Paused);
        Assert.Equal(musicBefore, music.isPlaying);
        OpenAndCollect();
        Assert.Equal(100, Data.Gold);
        // Each watched ad is also reported to Analytics with its placement name as the Reward
        // parameter.
        Assert.Contains(Analytics.Events, e => e.name == "Ad_watched" && (string)e.parameters["Reward"] == "DefaultRewardedVideo");
    }

    [Fact]
    public void Job17_DailyQuest()
    {
        EnterDungeon();
        // A 300-metre run is expected to finish a quest, so the gold received must be one of the
        // Banner chest's prices.
        DieAt(300, 4f);
        OpenAndCollect();
        Assert.Contains(Data.Gold, Find<DailyChest>("Banner").prices);
        Assert.Equal("x" + Data.Gold, TextOf("QuestRewardGold"));
        Assert.Equal(1, Data.CurrentQuestCounter);
        Assert.NotEqual(0, Data.QuestSelected);
        Assert.True(Data.dailyChestFillup > 0);
        Assert.Contains(Analytics.Events, e => e.name == "Quest_completed" && (int)e.parameters["Gold"] == Data.Gold);

        // The run's best stays the daily best, and a shorter run the same day is none.
        Assert.Equal(300, Data.DailyBestScore);
        Host.Click("ResetController", "reset.BackToBottom");
        Host.Wait(1f);
        Play();
        DieAt(50, 3f);
        // The 50-metre run leaves the shown best at 300 and raises no best-score stars.
        Assert.Equal("Best: 300", TextOf("BestScore"));
        Assert.False(Host.Find("BestStars").activeSelf);
    }

    [Fact]
    public void Job18_GameOverAndContinue()
    {
        EnterDungeon(d => d.FirstContinueUsed = true);
        PlayerScript player = Find<PlayerScript>("Player");
        // Taking one point of damage first lets the test see that the continue restores health to
        // healthStart.
        player.Damage(1);
        Host.Move("Player", 0f, 21.5f);
        Host.Hit("Player", "Pit");
        Host.Wait(1.5f);
        Assert.True(Host.Find("ContinuePanel").activeInHierarchy);
        string before = TextOf("ContinueTimer");
        // Each tap during the countdown takes one off it, for example 5 becomes 4.
        Host.Tap(540, 100);
        Assert.Equal((int.Parse(before) - 1).ToString(), TextOf("ContinueTimer"));

        // Playing the rewarded video is the continue here; the game-over script is disabled and
        // the player no longer falling.
        Host.Click("AdvertScript", "AdvertScript.PlayRewardedVideo", "1");
        Host.Wait(2.5f);
        Assert.False(Find<OverGame>("GameOver").enabled);
        Assert.False(player.fall);
        Assert.Equal(player.healthStart, player.health);
        Assert.False(Host.Find("ContinuePanel").activeSelf);

        Data.EarnGold(1000);
        // The first death at height 21.5 counts as 200 metres, so a death at 0 afterwards leaves
        // 200 as both the shown score and the best.
        DieAt(0, 2.5f);
        Assert.True(Host.Find("FinalPanel").activeSelf);
        Assert.Equal("200", TextOf("Score"));
        Assert.Equal(200, Data.BestScore);
        Assert.Contains((200L, "Super_Tower_Best_Score"), Social.ReportedScores);
        Assert.True(Host.Find("GetAPrizeButton").activeSelf);
        Assert.Contains(Analytics.Events, e => e.name == "Game_over" && (int)e.parameters["Continue_Used"] == 100);
    }

    [Fact]
    public void AQuestFinishedBeforeAContinueOpensItsChestFromTheStartBanner()
    {
        EnterDungeon(QuestUnderWay(6, 1, 50));
        // Height 11.5 counts as 100 metres, more than the 50 left, so the quest finishes before
        // the continue and the banner then reads Completed!, raising the count from 6 to 7.
        Host.Move("Player", 0f, 11.5f);
        Host.Hit("Player", "Pit");
        Host.Wait(2.5f);
        Host.Click("GameOver", "OverGame.ContinueWithDiamonds");
        Host.Wait(2.5f);
        Host.Click("ResetController", "reset.BackToBottom");
        Host.Wait(1f);
        Assert.Equal("Completed!", TextOf("StartTillChest"));
        Host.Tap(BannerX, BannerY);
        Host.Wait(0.5f);
        OpenAndCollect();
        Assert.Contains(Data.Gold, Find<DailyChest>("StartQuestBanner").prices);
        Assert.Equal(7, Data.numberOfQuestCompleted);
    }

    /// <summary>A save with a travel quest under way: quests done so far, chests in this set, metres left.</summary>
    static Action<DataScript> QuestUnderWay(int completed, int chestsInSet, int left, int quest = 0) => d =>
    {
        d.numberOfQuestCompleted = completed;
        d.completedOneQuest = true;
        d.CurrentQuestCounter = chestsInSet;
        d.QuestSelected = quest;
        d.dailyChestFillup = left;
    };

    [Theory]
    [InlineData(0, 0, 100)]
    [InlineData(6, 1, 200)]
    [InlineData(5, 1, 400)]
    [InlineData(6, 4, 600)]
    public void QuestTargetTierFollowsTheQuestsCompleted(int completed, int chestsInSet, int metres)
    {
        // Dying at 0 metres adds no progress, so QuestText shows the target chosen from the quests
        // completed and the chests in the set alone.
        EnterDungeon(QuestUnderWay(completed, chestsInSet, 50));
        DieAt(0, 2f);
        Assert.Equal("Travel " + metres + " meters", TextOf("QuestText"));
    }

    [Theory]
    [InlineData(3, 90, 10)]
    [InlineData(10, 180, 15)]
    [InlineData(20, 480, 15)]
    public void FifthChestOfASetStartsACooldownThatGrowsWithTheQuestsCompleted(int completed, int minutes, int pool)
    {
        EnterDungeon(QuestUnderWay(completed, 4, 50));
        // With four chests in the set and 50 metres left, the 300-metre run fills the fifth chest
        // and starts the cooldown.
        DieAt(300, 5f);
        Assert.True(Host.Find("QuestTimer").activeSelf);
        TimeSpan left = TimeSpan.Parse(TextOf("QuestTimerText"));
        // The 10-second margin covers time spent during the run; for 90 minutes the timer must
        // read between 5390 and 5400 seconds.
        Assert.InRange(left.TotalSeconds, minutes * 60 - 10, minutes * 60);
        Assert.Equal(0, Data.CurrentQuestCounter);
        Assert.Equal(pool, Data.numberOfQuest);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ACooldownResetsTheQuestOnceWhetherItEndsOrIsSkippedThroughAnAd(bool skip)
    {
        DateTime end = DateTime.Now.AddSeconds(5);
        EnterDungeon(d =>
        {
            QuestUnderWay(3, 0, 0)(d);
            // The day, hour, minute and second fields are filled from the same end time as the
            // stamp, 5 seconds from now.
            d.ResetDailyChestDate = Stamp(end);
            (d.DayOfReset, d.HourOfReset, d.MinuteOfReset, d.SecondsOfReset) = (end.DayOfWeek.ToString(), end.Hour, end.Minute, end.Second);
        });
        DieAt(0, 3f);
        Assert.True(Host.Find("QuestTimer").activeSelf);
        if (skip) Host.Tap(BannerX, BannerY);
        while (DateTime.Now < end.AddSeconds(1.5)) Host.Wait(0.25f);
        Assert.Equal(skip ? new[] { "SkipQuestTimer" } : new string[0], IronSource.Agent.RewardedVideoShows);
        Assert.False(Host.Find("QuestTimer").activeSelf);
        // Either way the count goes from 3 to 4 exactly once and the new quest starts at 0 of 200.
        Assert.Equal(4, Data.numberOfQuestCompleted);
        Assert.Equal("0/200", TextOf("TillChest"));
    }

    [Theory]
    [InlineData(1, 4)]
    [InlineData(2, 0)]
    public void TheComeBackStreakGrowsOnlyWhenThePreviousSessionWasYesterday(int daysAgo, int streak)
    {
        // With a streak of 3, a last session one day ago gives 4 and two days ago resets it to 0.
        EnterDungeon(d => { d.comeBackNow = 3; d.LastLogin = Stamp(DateTime.Now.AddDays(-daysAgo)); }, play: false);
        Assert.Equal(streak, Data.comeBackNow);
    }

    [Theory]
    [InlineData(0, 70, 20)]
    [InlineData(4, 100, 70)]
    public void BestInOneRunQuestsKeepTheBestAndCountingQuestsDoNotCountARunTwiceAfterAContinue(int quest, int leftAfterFirstDeath, int leftAfterContinue)
    {
        EnterDungeon(QuestUnderWay(6, 1, 100, quest));
        DieAt(30, 3f);
        // With 100 metres left, row one gives 100 − 30 = 70 after the first death and 100 − 80 =
        // 20 after the continue; row two stays at 100 and then drops to 70.
        Assert.Equal(leftAfterFirstDeath, Data.dailyChestFillup);
        Host.Click("GameOver", "OverGame.ContinueWithDiamonds");
        Host.Wait(2.5f);
        DieAt(80, 3f);
        Assert.Equal(leftAfterContinue, Data.dailyChestFillup);
    }

    [Fact]
    public void FirstContinueIsFreeThenEachCosts250Gold()
    {
        EnterDungeon(d => d.EarnGold(400));
        // Dies at 50 metres, tries the continue, records whether the player was revived, then
        // returns to the bottom and starts a new run.
        bool ContinueWithGold()
        {
            DieAt(50);
            Host.Click("GameOver", "OverGame.ContinueWithDiamonds");
            Host.Wait(2.5f);
            bool revived = !Find<PlayerScript>("Player").fall;
            Host.Click("ResetController", "reset.BackToBottom");
            Host.Wait(1f);
            Play();
            return revived;
        }
        // 400 gold: the first continue is free and leaves 400, the second costs 250 and leaves
        // 150, and the third fails because 150 is less than 250.
        Assert.True(ContinueWithGold());
        Assert.Equal(400, Data.Gold);
        Assert.True(Data.FirstContinueUsed);
        Assert.True(ContinueWithGold());
        Assert.Equal(150, Data.Gold);
        Assert.False(ContinueWithGold());
        Assert.Equal(150, Data.Gold);
    }

    [Fact]
    public void InterstitialShowsOnEveryFifthCallUnlessAdsAreRemoved()
    {
        EnterDungeon();
        void Call() { Host.Click("AdvertScript", "AdvertScript.InterstitialFunction"); Host.Wait(0.2f); }
        // Four calls show nothing; only the fifth shows an interstitial, after which the time
        // scale is back to 1.
        for (int i = 0; i < 4; i++) Call();
        Assert.Equal(0, IronSource.Agent.InterstitialShows);
        Call();
        Assert.Equal(1, IronSource.Agent.InterstitialShows);
        Assert.Equal(1f, Time.timeScale);

        Host.Click("ResetController", "reset.BackToBottom");
        Host.Wait(1f);
        Data.AdsRemoved = true;
        // Ten more calls, which would include two more fifth calls, show nothing once ads are
        // removed.
        for (int i = 0; i < 10; i++) Call();
        Assert.Equal(1, IronSource.Agent.InterstitialShows);
    }
    [Fact]
    public void RewardedAdsSkipTheQuestAndThenTheCooldownThatFollows()
    {
        EnterDungeon(QuestUnderWay(3, 4, 150));
        DieAt(0, 3f);
        // Tapping the banner with 150 metres left plays the SkipQuest ad and gives gold from the
        // Banner chest's second price list; as the fifth chest of the set, it also starts the
        // cooldown.
        Host.Tap(BannerX, BannerY);
        Host.Wait(0.5f);
        OpenAndCollect();
        Assert.Equal("SkipQuest", IronSource.Agent.RewardedVideoShows.Single());
        Assert.Contains(Analytics.Events, e => e.name == "Quest_skipped");
        Assert.Contains(Data.Gold, Find<DailyChest>("Banner").prices02);
        Assert.True(Host.Find("QuestTimer").activeSelf);

        Host.Click("ResetController", "reset.BackToBottom");
        Host.Wait(1f);
        Play();
        DieAt(0, 3f);
        Assert.True(Host.Find("SkipTimerButton").activeSelf);
        // On the next run the banner offers the timer skip, whose ad ends the cooldown, raises the
        // count from 3 to 4 and starts a new quest with metres left.
        Host.Tap(BannerX, BannerY);
        Host.Wait(0.5f);
        Assert.Equal("SkipQuestTimer", IronSource.Agent.RewardedVideoShows.Last());
        Assert.False(Host.Find("QuestTimer").activeSelf);
        Assert.Equal(4, Data.numberOfQuestCompleted);
        Assert.True(Data.dailyChestFillup > 0);
    }
}
