// Jobs 6-15 (SettingsMenu) and the rules they rest on.
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Tests for the SettingsMenu scene: panel swipes, settings, music and sounds, achievements, store,
/// shop chests, medals and the tower start.
/// </summary>
public class MenuTests : GameTest
{
    /// <summary>
    /// Inside this class the name Camera means this property, the MenuCamera on MainCamera, looked
    /// up on each access.
    /// </summary>
    static MenuCamera Camera => Find<MenuCamera>("MainCamera");

    [Fact]
    public void Job06_MenuNavigation()
    {
        Launch();
        // A right-to-left swipe moves the camera to ScreenPos1, where the shop button is off and
        // the character button on; the opposite swipe goes back to ScreenPos0.
        Host.Swipe(900, 960, 300, 960, 0.3f);
        Host.Wait(1f);
        Assert.Equal(Host.Find("ScreenPos1").transform.position.x, Camera.transform.position.x, 1);
        Assert.False(Find<Button>("ShopButton").interactable);
        Assert.True(Find<Button>("CharaButton").interactable);
        Host.Swipe(300, 960, 900, 960, 0.3f);
        Host.Wait(1f);
        Assert.Equal(Host.Find("ScreenPos0").transform.position.x, Camera.transform.position.x, 1);

        // SetSettings opens the settings panel and Escape closes it.
        Host.Click("MainCamera", "MenuCamera.SetSettings");
        Assert.True(Host.Find("Settings").activeSelf);
        Host.Key("Escape");
        Assert.False(Host.Find("Settings").activeSelf);

        // Tab 1 shows the weapon list, hides the character list and makes it Camera.Select.
        Host.Click("WeaponTab", "TabScript.Tab", "1");
        Assert.True(Host.Find("WeaponList").activeSelf);
        Assert.False(Host.Find("CharaList").activeSelf);
        Assert.Same(Host.Find("WeaponList"), Camera.Select);

        // Set before reload, a nonzero goToShop shows the chest board and is cleared to 0.
        Data.goToShop = 100;
        SceneManager.LoadScene("SettingsMenu");
        Host.Wait(0.5f);
        Assert.True(Host.Find("ChestBoard0").activeInHierarchy);
        Assert.Equal(0, Data.goToShop);
    }

    [Fact]
    public void PanelsSwipeOnADeviceThatReportsNoDpi()
    {
        Launch();
        // The dpi is zeroed before the menu loads; the same swipe must still reach ScreenPos1.
        Screen.dpi = 0;
        SceneManager.LoadScene("SettingsMenu");
        Host.Wait(0.5f);
        Host.Swipe(900, 960, 300, 960, 0.3f);
        Host.Wait(1f);
        Assert.Equal(Host.Find("ScreenPos1").transform.position.x, Camera.transform.position.x, 1);
    }

    [Fact]
    public void MenuListScrollsWithinItsLimitsAndKeepsGoingAfterAFlick()
    {
        Launch();
        GameObject list = Camera.Select;
        float start = list.transform.position.y;
        // A 0.1 s upward flick, after which the list must keep moving during the 0.5 s wait.
        Host.Swipe(540, 600, 540, 1000, 0.1f);
        float afterFlick = list.transform.position.y;
        Host.Wait(0.5f);
        Assert.True(list.transform.position.y > afterFlick, "the list keeps moving after a flick");
        // Two long swipes push past the limit; the list must stop within 0.01 of selectYMax yet
        // stay above its start.
        Host.Swipe(540, 300, 540, 1900, 0.5f);
        Host.Swipe(540, 300, 540, 1900, 0.5f);
        Host.Wait(2f);
        Assert.True(list.transform.position.y <= Camera.selectYMax + 0.01f);
        Assert.True(list.transform.position.y > start);
    }

    [Fact]
    public void Job07_Settings()
    {
        Launch();
        Host.Click("MainCamera", "MenuCamera.SetSettings");
        // Each toggle is clicked once from its default, leaving 0 in PlayerPrefs, its cross shown
        // and the sound multiplier at 0.
        Host.Click("Settings", "SetSettings.MusicVolume");
        Host.Click("Settings", "SetSettings.SoundVolume");
        Host.Click("Settings", "SetSettings.ControlREC");
        Assert.Equal(0, PlayerPrefs.GetInt("VolumeMusic"));
        Assert.Equal(0, PlayerPrefs.GetInt("VolumeSound"));
        Assert.Equal(0, PlayerPrefs.GetInt("REC"));
        Assert.True(Host.Find("MusicCross").activeSelf);
        Assert.True(Host.Find("SoundCross").activeSelf);
        Assert.True(Host.Find("RecCross").activeSelf);
        Assert.Equal(0f, Find<MenuSounds>("MenuSounds").soundMultiplier);

        // After 1.1 s two URLs are opened, the app link first and the web link second.
        Host.Click("Settings", "SetSettings.OpenTwitter", "player");
        Host.Wait(1.1f);
        Assert.Equal(new[] { "twitter:///user?screen_name=player", "http://www.twitter.com/player" }, Application.OpenedURLs);

        Host.Click("Settings", "SetSettings.UnlockAll");
        Host.Wait(0.2f);
        Assert.All(Data.CharactersUnlocked, Assert.True);
        Assert.All(Data.WeaponUnlocked, Assert.True);

        // Host.Start relaunches on the same save folder; the sound setting and the music
        // multiplier of 0 must survive.
        Host.Start(SaveFolder, Log.Add);
        Host.Wait(3f);
        Assert.True(Host.Find("SoundCross").activeSelf || PlayerPrefs.GetInt("VolumeSound", 1) == 0);
        Assert.Equal(0f, Find<AudioAmbiance>("AudioAmbiance").MusicMultiplier);
    }

    [Fact]
    public void Job08_Music()
    {
        Launch();
        AudioSource music = Find<AudioSource>("AudioAmbiance");
        Assert.True(music.isPlaying);
        Assert.StartsWith("MenuMusic", music.clip.name);
        Assert.True(music.volume > 0f);
        // Only one AudioAmbiance may exist, before and after reloading the menu.
        Assert.Single(Object.FindObjectsOfType<AudioAmbiance>());
        SceneManager.LoadScene("SettingsMenu");
        Host.Wait(0.5f);
        Assert.Single(Object.FindObjectsOfType<AudioAmbiance>());

        // VolDown to 0 with step 0.01 brings the music to 0 within 2 s.
        Find<AudioAmbiance>("AudioAmbiance").VolDown(0f, 0.01f);
        Host.Wait(2f);
        Assert.Equal(0f, music.volume, 3);

        Host.Click("MainCamera", "MenuCamera.SetSettings");
        Host.Click("Settings", "SetSettings.MusicVolume");
        Assert.False(music.isPlaying);
    }

    [Fact]
    public void Job09_MenuSounds()
    {
        Launch();
        MenuSounds sounds = Find<MenuSounds>("MenuSounds");
        AudioSource second = Find<AudioSource>("MenuSounds02");
        // Reward sound 1 plays Turn first, then RewardWeapon a second later on the second source.
        sounds.PlayRewardSound(1);
        Assert.Equal("Turn", second.clip.name);
        Host.Wait(1f);
        Assert.Equal("RewardWeapon", second.clip.name);
        Assert.True(second.isPlaying);

        // With the multiplier at 0 the scroll sound plays at volume 0.
        sounds.soundMultiplier = 0f;
        sounds.PlayScrollSideSound();
        Assert.Equal(0f, second.volume);
    }

    [Fact]
    public void Job11_Achievements()
    {
        Launch();
        // Saved before reloading so the menu reads it; 100000 meters shows the notification, and
        // claiming pays Rewards[0], sets tier 1 and reports the achievement.
        Data.metersTraveled = 100000;
        Data.Save();
        SceneManager.LoadScene("SettingsMenu");
        Host.Wait(0.5f);
        Assert.True(Host.Find("AchievNotif").activeSelf);
        int gold = Data.Gold;
        Host.Click("AchievPanel", "AchievementScript.OpenChest", "0");
        Host.Wait(1f);
        OpenAndCollect();
        Assert.Equal(1, Data.metersTraveledCompleted);
        Assert.Equal(gold + Find<AchievementScript>("AchievPanel").Rewards[0], Data.Gold);
        Assert.Contains(Social.ReportedProgress, p => p.id == "YOUR_TRAVEL_METERS_ACHIEVEMENT_ID");
    }

    [Fact]
    public void AchievementCardIsRebuiltAfterAClaimWhenLevelIsSet()
    {
        Launch();
        Data.metersTraveled = 2000;
        Data.Save();
        SceneManager.LoadScene("SettingsMenu");
        Host.Wait(0.5f);
        // With Level set, claiming hides the fourth child of the travel card's first child.
        Find<AchievementScript>("AchievPanel").Level = true;
        Host.Click("AchievPanel", "AchievementScript.OpenChest", "0");
        Host.Wait(0.5f);
        Assert.False(Host.Find("TravelCard").transform.GetChild(0).GetChild(3).gameObject.activeSelf);
    }

    [Fact]
    public void AchievementTiersAreClampedAtThree()
    {
        Launch();
        // A saved tier of 7 is read back as 3.
        Data.killTotalCompleted = 7;
        Data.Save();
        SceneManager.LoadScene("SettingsMenu");
        Host.Wait(0.5f);
        Assert.Equal(3, Data.killTotalCompleted);
    }

    [Fact]
    public void Job12_StorePurchases()
    {
        Launch();
        Assert.Equal(new[] { "small_pouch", "medium_pouch", "big_pouch" }, StandInStore.Current.products.all.Select(p => p.definition.id));
        Assert.Equal(new[] { "$1.99", "$4.99", "$7.99" }, Enumerable.Range(0, 3).Select(i => Find<Text>("PouchPrice" + i).text));
        Host.Click("Purchaser", "Purchaser.BuyConsumable", "small_pouch");
        Host.Wait(0.5f);
        // Without a paid flag the first purchase fails: no gold, EventSystem back on and no
        // spinner.
        Assert.Contains(StandInStore.FailedPurchases, f => f.id == "small_pouch");
        Assert.Equal(0, Data.Gold);
        Assert.True(Host.Find("EventSystem").activeSelf);
        Assert.False(Host.Find("Spinner").activeSelf);

        // The next purchase is paid, giving 7000 gold once collected and removing ads.
        StandInStore.PaysNextPurchase = true;
        Host.Click("Purchaser", "Purchaser.BuyConsumable", "medium_pouch");
        Host.Wait(0.5f);
        OpenAndCollect();
        Assert.Equal(7000, Data.Gold);
        Assert.True(Data.AdsRemoved);
    }

    [Fact]
    public void Job13_ShopChests()
    {
        Launch();
        // The shop picks set reward type, count, price type and quantity before buying; the chest
        // costs gold, unlocks a second character and counts one opened chest.
        Data.EarnGold(5000);
        Host.Click("ShopPanel", "ShopScript.SetRewardType", "1");
        Host.Click("ShopPanel", "ShopScript.SetNumberReward", "1");
        Host.Click("ShopPanel", "ShopScript.SetPriceType", "0");
        Host.Click("ShopPanel", "ShopScript.SetRewardQuantity", "1");
        Host.Click("ShopPanel", "ShopScript.GetChestNow", "0");
        Host.Wait(0.5f);
        OpenAndCollect();
        Assert.True(Data.Gold < 5000);
        Assert.Equal(2, Data.NumbCharaUnlocked.Count);
        Assert.Equal(1, Data.numberOfChestsOpened);
    }

    [Fact]
    public void Job14_Medal()
    {
        Launch();
        Data.Medal = 7;
        SceneManager.LoadScene("SettingsMenu");
        Host.Wait(0.5f);
        var medals = Find<ActivateMedal>("Medal").Medals;
        Assert.True(medals.Last().activeSelf);
        // The last medal object shows 7 - Count + 2, so with 5 medal objects it reads "4".
        Assert.Equal((7 - medals.Count + 2).ToString(), medals.Last().transform.GetChild(0).GetChild(0).GetComponent<Text>().text);
    }

    [Fact]
    public void Job15_StartATower()
    {
        Launch();
        // The difficulty panel opens, Expert is saved as 1 and Close hides the panel after 0.2 s.
        Host.Click("StartGame", "Startgame.ChooseDiff");
        Assert.True(Host.Find("Difficulty").activeSelf);
        Host.Click("StartGame", "Startgame.SetExpert", "1");
        Assert.Equal(1, PlayerPrefs.GetInt("Expert"));
        Host.Click("StartGame", "Startgame.Close");
        Host.Wait(0.2f);
        Assert.False(Host.Find("Difficulty").activeSelf);

        Data.WeaponUnlocked[3] = true;
        Data.GetNumbChara();
        PlayerPrefs.SetInt("WeaponRandom", 1);
        PlayerPrefs.SetInt("Level", 4);
        Host.Click("StartGame", "Startgame.StartInfiniteTower", "0");
        // Level is reset to 0 as soon as the start is clicked, and the random weapon is one of the
        // unlocked ones.
        Assert.Equal(0, PlayerPrefs.GetInt("Level"));
        Assert.Contains(PlayerPrefs.GetInt("SwordCount"), Data.NumbWeaponUnlocked);
        Assert.True(Host.Find("Map").activeInHierarchy);
        Host.Wait(0.1f);
        Transform floors = Host.Find("UIFloor").transform;
        // 0.1 s later the map holds 17 floor clones; the scene changes after 2.2 s more.
        Assert.Equal(17, Enumerable.Range(0, floors.childCount).Count(i => floors.GetChild(i).name.StartsWith("Floor(Clone)")));
        Host.Wait(2.2f);
        Assert.Equal("Infinite_Dungeon", SceneManager.GetActiveScene().name);
    }
}
