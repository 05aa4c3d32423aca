// Jobs 1-5 (start and save) and the save rules they rest on.
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartAndSaveTests : GameTest
{
    /// <summary>
    /// Both paths sit under the inherited SaveFolder, and the cloud copy lives in a sibling folder
    /// ending in "_cloud". This lets a test seed either file on disk before Launch reads them.
    /// </summary>
    string LocalSave => Path.Combine(SaveFolder, "gameData.selrelia");
    string CloudSave => Path.Combine(SaveFolder + "_cloud", "gameDataCloud");

    [Fact]
    public void Job01_Launch()
    {
        Launch();
        Assert.Equal("SettingsMenu", SceneManager.GetActiveScene().name);
        Assert.Equal("YOUR_IRONSOURCE_APP_KEY", IronSource.Agent.AppKey);
        Assert.True(Social.localUser.authenticated);
        // The unlock lists are long on a fresh start, yet only index 0 counts as unlocked in
        // NumbCharaUnlocked.
        Assert.True(Data.CharactersUnlocked.Count >= 38);
        Assert.True(Data.WeaponUnlocked.Count >= 36);
        Assert.Equal(new[] { 0 }, Data.NumbCharaUnlocked);
        Assert.Equal(LanguageCode.EN, Language.Current);
        // Launch must leave exactly one DataScript in the scene, and it must be the same instance
        // the tests reach through Data.
        Assert.Same(Data, Assert.Single(Object.FindObjectsOfType<DataScript>()));
    }

    [Fact]
    public void Job02_SaveAndRestore()
    {
        Launch();
        Data.BestScore = 1234;
        Data.Medal = 3;
        Data.CharactersUnlocked[5] = true;
        Data.Save();
        // Restarting the host on the same folder and waiting 3 seconds reloads from disk, so the
        // asserts read what Save wrote rather than in-memory values.
        Host.Start(SaveFolder, Log.Add);
        Host.Wait(3f);
        Assert.Equal(1234, Data.BestScore);
        Assert.Equal(3, Data.Medal);
        Assert.True(Data.CharactersUnlocked[5]);
        // NumbCharaUnlocked is derived from the flags, so setting index 5 to true adds 5 to it.
        Assert.Contains(5, Data.NumbCharaUnlocked);
    }

    [Fact]
    public void CloudMergeKeepsTheLargerCountersAndOrsFlagsButDailyStateStaysLocal()
    {
        Directory.CreateDirectory(SaveFolder);
        Directory.CreateDirectory(SaveFolder + "_cloud");
        // The local and cloud saves disagree on every field. Counters take the larger value:
        // earned max(500,450)=500, spent max(200,300)=300, so gold is 500-300=200, and BestScore
        // is max(10,50)=50.
        File.WriteAllText(LocalSave, "{\"totalGoldEarned\":500,\"totalGoldSpent\":200,\"BestScore\":10,\"QuestSelected\":3,\"CharactersUnlocked\":[true,false,true],\"FirstCharaChest\":false,\"lowEndDevice\":true}");
        File.WriteAllText(CloudSave, "{\"totalGoldEarned\":450,\"totalGoldSpent\":300,\"BestScore\":50,\"QuestSelected\":9,\"CharactersUnlocked\":[false,true,false],\"FirstCharaChest\":true,\"lowEndDevice\":false,\"AdsRemoved\":true}");
        Launch();
        Assert.Equal(200, Data.Gold);
        Assert.Equal(50, Data.BestScore);
        Assert.True(Data.AdsRemoved);
        Assert.True(Data.FirstCharaChest);
        // Flags are ORed, so [T,F,T] | [F,T,F] gives [T,T,T]. AdsRemoved appears only in the cloud
        // save and still comes through.
        Assert.Equal(new[] { true, true, true }, Data.CharactersUnlocked.Take(3));
        // QuestSelected and lowEndDevice keep their local values even though the cloud save
        // differs.
        Assert.Equal(3, Data.QuestSelected);
        Assert.True(Data.lowEndDevice);
    }

    [Fact]
    public void Job03_GoldIsEarnedLessSpentAndRefusesNegativeAmounts()
    {
        Launch();
        // 100 earned less 30 spent leaves 70. Both -50 calls are refused, and the logged error
        // quotes the refused amount.
        Data.EarnGold(100);
        Data.SpendGold(30);
        Data.EarnGold(-50);
        Data.SpendGold(-50);
        Assert.Equal(70, Data.Gold);
        Assert.Contains(Debug.Errors, e => e.Contains("negative gold (-50)"));
    }

    [Fact]
    public void Job04_DeleteSave()
    {
        Launch();
        Data.EarnGold(500);
        // Unlocking everything first gives DeleteAll real state to wipe.
        Host.Click("MainCamera", "MenuCamera.SetSettings");
        Host.Click("Settings", "SetSettings.UnlockAll");
        Host.Wait(0.5f);
        Data.Save();
        // This preference lets the test show that DeleteAll clears PlayerPrefs as well as the
        // files.
        PlayerPrefs.SetInt("CharaCount", 4);
        var loads = new System.Collections.Generic.List<string>();
        SceneManager.sceneLoaded += (scene, mode) => loads.Add(scene.name);
        Host.Click("MainCamera", "MenuCamera.SetSettings");
        Host.Click("Settings", "SetSettings.DeleteAll");
        // Both save files are already gone straight after the click.
        Assert.False(File.Exists(LocalSave));
        Assert.False(File.Exists(CloudSave));
        Assert.Equal(0, PlayerPrefs.GetInt("CharaCount"));
        Host.Wait(0.9f);
        // No scene has loaded yet after 0.9 seconds. By 3.4 seconds the splash scene and then the
        // menu have loaded, so the restart is delayed.
        Assert.Empty(loads);
        Host.Wait(2.5f);
        Assert.Equal(new[] { "SplashScene", "SettingsMenu" }, loads);
        Assert.Equal(0, Data.Gold);
        Assert.Equal(new[] { 0 }, Data.NumbCharaUnlocked);
        Assert.Equal(new[] { 0 }, Data.NumbWeaponUnlocked);
        Data.Save();
        Assert.Contains("\"totalGoldEarned\":0", File.ReadAllText(LocalSave));
    }

    [Fact]
    public void Job05_LocalizedText()
    {
        Launch();
        string english = Language.Get("TODAY");
        Host.Start(SaveFolder, Log.Add, SystemLanguage.French);
        Host.Wait(3f);
        Assert.Equal(LanguageCode.FR, Language.Current);
        Assert.NotEqual(english, Language.Get("TODAY"));
        string src = Path.Combine(RepoRoot(), "src");
        // Collects every literal Language.Get("KEY") call in the src files, where keys are
        // upper-case letters, digits or underscores.
        var keys = Directory.GetFiles(src, "*.cs").SelectMany(f => Regex.Matches(File.ReadAllText(f), "Language\\.Get\\(\"([A-Z0-9_]+)\"\\)").Select(m => m.Groups[1].Value)).Distinct().ToList();
        Assert.NotEmpty(keys);
        foreach (LanguageCode code in new[] { LanguageCode.EN, LanguageCode.FR })
        {
            Language.SwitchLanguage(code);
            // Every collected key must resolve to text other than the key itself in both English
            // and French.
            Assert.All(keys, k => Assert.NotEqual(k, Language.Get(k)));
        }
    }

    /// <summary>
    /// Walks up from the test binary folder until it finds the folder that holds the solution file.
    /// </summary>
    static string RepoRoot()
    {
        string dir = System.AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "TowerGame.sln"))) dir = Path.GetDirectoryName(dir);
        return dir;
    }
}
