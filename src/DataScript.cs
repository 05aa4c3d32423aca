/*
 * Holds the player's progress as a singleton that persists across scenes, stores it as JSON in a
 * local file and in a Google Play Games saved game, and drives the splash-scene loading screen.
 * Awake pads the unlock lists and signs in when allowed; Load then merges the local file and
 * requests the cloud snapshot. Whichever cloud path finishes first starts the language switch and
 * the async load of scene 1. Save writes the local file first and the cloud second. All cloud
 * opens go through one CloudSaveMode field, so only one save or load is in flight and the shared
 * open callback knows which one to perform.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DataScript : MonoBehaviour
{
	/// <summary>
	/// Tracks the one cloud operation in flight; OnSavedGameOpened reads it to choose save or load,
	/// then sets it back to Idle.
	/// </summary>
	private enum CloudSaveMode
	{
		Idle,
		Saving,
		Loading
	}

	public Image progressBarImg;

	public Text progresstxt;

	public TextMeshProUGUI loadingtxt;

	public TMP_FontAsset RU_Font;

	public TMP_FontAsset KO_Font;

	public TMP_FontAsset JA_Font;

	public TMP_FontAsset ZH_TW_Font;

	public TMP_FontAsset ZH_Font;

	public bool AnalyticsOff;

	public int numberOfLevelLoaded;

	public bool AdsRemoved;

	/// <summary>
	/// Kept as two totals that SetPlayerData merges separately with Max: local 500 earned and 120
	/// spent, merged with cloud 450 and 200, gives 500 and 200, so Gold reads 300.
	/// </summary>
	private int totalGoldEarned;

	private int totalGoldSpent;

	public int Medal;

	public int DailyBestScore;

	public int BestDistance;

	public int BestScore;

	public long LastLogin;

	public long ResetDailyChestDate;

	public long ResetGemAdChest;

	public int DailyRewardNumber;

	public List<int> ListOfDailyRewards;

	public int dailyChestFillup;

	public int QuestSelected;

	public List<int> QuestRemaining;

	public int numberOfQuest;

	public string DayOfReset;

	public int HourOfReset;

	public int MinuteOfReset;

	public int SecondsOfReset;

	public List<bool> CharactersUnlocked;

	public List<bool> WeaponUnlocked;

	public List<int> NumbCharaUnlocked;

	public List<int> NumbWeaponUnlocked;

	public int goToShop;

	public bool FirstDailyChest;

	public bool FirstCharaChest;

	public bool FirstCompletedTower;

	public bool FirstContinueUsed;

	public int metersTraveled;

	public int metersTraveledCompleted;

	public int killTotal;

	public int killTotalCompleted;

	public int breakTotal;

	public int breakTotalCompleted;

	public int deathTotal;

	public int deathTotalCompleted;

	public int fallTotal;

	public int fallTotalCompleted;

	public int reachTotalCompleted;

	public int unlockCharaCompleted;

	public int unlockWeaponCompleted;

	public int comeBackNow;

	public int comeBack;

	public int comeBackCompleted;

	public int numberOfChestsOpened;

	public int numberOfQuestCompleted;

	public int CurrentQuestCounter;

	public bool completedOneQuest;

	public bool lowEndDevice;

	public int numbCheckLowEnd;

	public static DataScript gameData;

	/// <summary>
	/// JSON handed from CloudSave to SaveToGPG across the asynchronous open.
	/// </summary>
	private string cloudJson;

	private CloudSaveMode cloudSaveMode;

	/// <summary>
	/// Set once the splash loading sequence has started, so later cloud callbacks don't start it
	/// again.
	/// </summary>
	private bool firstLoadFinished;

	public int Gold => totalGoldEarned - totalGoldSpent;

	/// <summary>
	/// A negative amount is logged and leaves the total unchanged.
	/// </summary>
	public void EarnGold(int goldEarned)
	{
		if (goldEarned < 0)
		{
			Debug.LogError("Cannot earn negative gold (" + goldEarned + ")");
		}
		else
		{
			totalGoldEarned += goldEarned;
		}
	}

	/// <summary>
	/// Adds to the spent total without comparing it against Gold; a negative amount is logged and
	/// ignored.
	/// </summary>
	public void SpendGold(int goldSpent)
	{
		if (goldSpent < 0)
		{
			Debug.LogError("Cannot spend negative gold (" + goldSpent + ")");
		}
		else
		{
			totalGoldSpent += goldSpent;
		}
	}

	/// <summary>
	/// Clears the NumberTries counter whenever the app goes to the background.
	/// </summary>
	private void OnApplicationPause(bool paused)
	{
		if (paused)
		{
			PlayerPrefs.SetInt("NumberTries", 0);
		}
	}

	/// <summary>
	/// Maps the device language to a game language. Any language not listed leaves the current
	/// setting unchanged, and Portuguese from any region maps to PT_BR.
	/// </summary>
	private void ChangeLanguage()
	{
		if (Application.systemLanguage == SystemLanguage.English)
		{
			Language.SwitchLanguage(LanguageCode.EN);
		}
		else if (Application.systemLanguage == SystemLanguage.French)
		{
			Language.SwitchLanguage(LanguageCode.FR);
		}
		else if (Application.systemLanguage == SystemLanguage.Italian)
		{
			Language.SwitchLanguage(LanguageCode.IT);
		}
		else if (Application.systemLanguage == SystemLanguage.Spanish)
		{
			Language.SwitchLanguage(LanguageCode.ES);
		}
		else if (Application.systemLanguage == SystemLanguage.German)
		{
			Language.SwitchLanguage(LanguageCode.DE);
		}
		else if (Application.systemLanguage == SystemLanguage.Indonesian)
		{
			Language.SwitchLanguage(LanguageCode.ID);
		}
		else if (Application.systemLanguage == SystemLanguage.Portuguese)
		{
			Language.SwitchLanguage(LanguageCode.PT_BR);
		}
		else if (Application.systemLanguage == SystemLanguage.Russian)
		{
			Language.SwitchLanguage(LanguageCode.RU);
		}
		else if (Application.systemLanguage == SystemLanguage.Korean)
		{
			Language.SwitchLanguage(LanguageCode.KO);
		}
		else if (Application.systemLanguage == SystemLanguage.Japanese)
		{
			Language.SwitchLanguage(LanguageCode.JA);
		}
		else if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
		{
			Language.SwitchLanguage(LanguageCode.ZH);
		}
		else if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
		{
			Language.SwitchLanguage(LanguageCode.ZH_TW);
		}
	}

	private void Awake()
	{
		// The first instance becomes the shared gameData, survives scene loads and sets up the ad
		// and Play Games SDKs; any later copy destroys its own object.
		if (gameData == null)
		{
			DontDestroyOnLoad(gameObject);
			gameData = this;
			IronSource.Agent.init("YOUR_IRONSOURCE_APP_KEY", IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.INTERSTITIAL);
			// Saved games must be enabled here for the SavedGame client that the cloud methods
			// use.
			PlayGamesClientConfiguration configuration = new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();
			PlayGamesPlatform.InitializeInstance(configuration);
			PlayGamesPlatform.Activate();
		}
		else
		{
			Destroy(gameObject);
		}
		// Both counters restart at zero each time this component wakes.
		PlayerPrefs.SetInt("Continue", 0);
		PlayerPrefs.SetInt("NumberTries", 0);
		// Pads the unlock lists before Load merges into them, so saved unlocks past the scene's
		// list length are kept.
		StartCoroutine(SetNumberOfChara());
		// Sign-in is tried only when the player is not already signed in and no earlier attempt
		// has failed. In that case Load waits for the callback, so the cloud step sees the sign-in
		// result.
		if (!Social.localUser.authenticated && PlayerPrefs.GetInt("DoNotSignIn", 0) == 0)
		{
			Social.localUser.Authenticate(delegate(bool success)
			{
				Load();
				if (success)
				{
					Debug.Log("Authentication successful");
				}
				else
				{
					// Stored in PlayerPrefs, so later launches skip the prompt and load at once;
					// DeleteSave clears it.
					PlayerPrefs.SetInt("DoNotSignIn", 1);
					Debug.Log("Authentication failed");
				}
			});
		}
		else
		{
			FacebookInit();
			Load();
		}
		GetNumbChara();
		FacebookInit();
	}

	private void FacebookInit()
	{
		if (!Facebook.Unity.FB.IsInitialized)
		{
			Facebook.Unity.FB.Init(FBInitCallback);
		}
		else
		{
			Facebook.Unity.FB.ActivateApp();
		}
	}

	private void FBInitCallback()
	{
		if (Facebook.Unity.FB.IsInitialized)
		{
			Facebook.Unity.FB.ActivateApp();
		}
		else
		{
			Debug.LogError("failed to init FB SDK");
		}
	}

	/// <summary>
	/// Each nested StartCoroutine runs to its yield break at once, so all padding finishes before
	/// Awake continues. A 30-entry character list gets 8 false entries; weapons are then topped up
	/// to 36.
	/// </summary>
	private IEnumerator SetNumberOfChara()
	{
		if (CharactersUnlocked.Count < 38)
		{
			CharactersUnlocked.Add(false);
			StartCoroutine(SetNumberOfChara());
			yield break;
		}
		if (WeaponUnlocked.Count < 36)
		{
			WeaponUnlocked.Add(false);
			StartCoroutine(SetNumberOfChara());
			yield break;
		}
	}

	/// <summary>
	/// Rebuilds the index lists of unlocked entries from the flags: flags true, false, true give 0
	/// and 2.
	/// </summary>
	public void GetNumbChara()
	{
		NumbCharaUnlocked.Clear();
		for (int i = 0; i < CharactersUnlocked.Count; i++)
		{
			if (CharactersUnlocked[i])
			{
				NumbCharaUnlocked.Add(i);
			}
		}
		NumbWeaponUnlocked.Clear();
		for (int j = 0; j < WeaponUnlocked.Count; j++)
		{
			if (WeaponUnlocked[j])
			{
				NumbWeaponUnlocked.Add(j);
			}
		}
	}

	/// <summary>
	/// Removes the local file, every PlayerPrefs key including the sign-in opt-out, and the cloud
	/// snapshot when signed in. The in-memory fields keep their values until something overwrites
	/// them.
	/// </summary>
	public void DeleteSave()
	{
		if (File.Exists(Application.persistentDataPath + "/gameData.selrelia"))
		{
			File.Delete(Application.persistentDataPath + "/gameData.selrelia");
		}
		PlayerPrefs.DeleteAll();
		CloudDelete();
	}

	/// <summary>
	/// Copies each persisted field into a PlayerData, writes it as UTF-8 JSON to the local file,
	/// then passes the same JSON to the cloud. completedOneQuest is stored under the name
	/// justStarted, and SetPlayerData reads it back from there.
	/// </summary>
	public void Save()
	{
		PlayerData playerData = new PlayerData();
		playerData.AdsRemoved = AdsRemoved;
		playerData.totalGoldEarned = totalGoldEarned;
		playerData.totalGoldSpent = totalGoldSpent;
		playerData.DailyBestScore = DailyBestScore;
		playerData.BestScore = BestScore;
		playerData.BestDistance = BestDistance;
		playerData.Medal = Medal;
		playerData.LastLogin = LastLogin;
		playerData.ResetDailyChestDate = ResetDailyChestDate;
		playerData.ResetGemAdChest = ResetGemAdChest;
		playerData.DailyRewardNumber = DailyRewardNumber;
		playerData.dailyChestFillup = dailyChestFillup;
		playerData.QuestSelected = QuestSelected;
		playerData.QuestRemaining = QuestRemaining;
		playerData.DayOfReset = DayOfReset;
		playerData.HourOfReset = HourOfReset;
		playerData.MinuteOfReset = MinuteOfReset;
		playerData.SecondsOfReset = SecondsOfReset;
		playerData.CharactersUnlocked = CharactersUnlocked;
		playerData.WeaponUnlocked = WeaponUnlocked;
		playerData.FirstDailyChest = FirstDailyChest;
		playerData.FirstCharaChest = FirstCharaChest;
		playerData.FirstCompletedTower = FirstCompletedTower;
		playerData.FirstContinueUsed = FirstContinueUsed;
		playerData.metersTraveled = metersTraveled;
		playerData.metersTraveledCompleted = metersTraveledCompleted;
		playerData.killTotal = killTotal;
		playerData.killTotalCompleted = killTotalCompleted;
		playerData.breakTotal = breakTotal;
		playerData.breakTotalCompleted = breakTotalCompleted;
		playerData.deathTotal = deathTotal;
		playerData.deathTotalCompleted = deathTotalCompleted;
		playerData.fallTotal = fallTotal;
		playerData.fallTotalCompleted = fallTotalCompleted;
		playerData.comeBackNow = comeBackNow;
		playerData.comeBack = comeBack;
		playerData.comeBackCompleted = comeBackCompleted;
		playerData.unlockCharaCompleted = unlockCharaCompleted;
		playerData.unlockWeaponCompleted = unlockWeaponCompleted;
		playerData.reachTotalCompleted = reachTotalCompleted;
		playerData.numberOfChestsOpened = numberOfChestsOpened;
		playerData.numberOfQuestCompleted = numberOfQuestCompleted;
		playerData.CurrentQuestCounter = CurrentQuestCounter;
		playerData.justStarted = completedOneQuest;
		playerData.lowEndDevice = lowEndDevice;
		playerData.numbCheckLowEnd = numbCheckLowEnd;
		string json = PlayerData.ToJson(playerData);
		// An encoding failure returns before either write, so neither copy is replaced with empty
		// data.
		if (string.IsNullOrEmpty(json))
		{
			Debug.LogError("Failed to encode save data");
			return;
		}
		try
		{
			File.WriteAllText(Application.persistentDataPath + "/gameData.selrelia", json, Encoding.UTF8);
		}
		catch (Exception ex)
		{
			Debug.LogError("Error while saving: " + ex);
		}
		// Runs even when the local write failed; it is skipped while another cloud operation is
		// running.
		CloudSave(json, playerData);
	}

	private void OpenSavedGame(string filename)
	{
		Debug.Log("GPG Open saved game 1");
		ISavedGameClient savedGame = PlayGamesPlatform.Instance.SavedGame;
		Debug.Log("GPG Open saved game 2");
		// The library resolves conflicting snapshots by keeping the one with the longest playtime;
		// the result goes to OnSavedGameOpened.
		savedGame.OpenWithAutomaticConflictResolution(filename, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, OnSavedGameOpened);
	}

	/// <summary>
	/// Shared callback for cloud save and cloud load. A failed open during a load still hands
	/// control to CheckLoadMainScene, so the splash screen moves on.
	/// </summary>
	public void OnSavedGameOpened(SavedGameRequestStatus status, ISavedGameMetadata game)
	{
		Debug.Log("GPG On saved game opened!");
		if (status == SavedGameRequestStatus.Success)
		{
			if (cloudSaveMode == CloudSaveMode.Saving)
			{
				SaveToGPG(game, cloudJson);
			}
			else if (cloudSaveMode == CloudSaveMode.Loading)
			{
				LoadFromGPG(game);
			}
		}
		else
		{
			if (cloudSaveMode == CloudSaveMode.Loading)
			{
				CheckLoadMainScene();
			}
			Debug.LogError("GPG Couldn't open cloud save " + status);
		}
		// Reset here, before the commit or read completes, so a new operation can start while that
		// one is still running.
		cloudSaveMode = CloudSaveMode.Idle;
	}

	private void SaveToGPG(ISavedGameMetadata game, string json)
	{
		byte[] bytes = Encoding.UTF8.GetBytes(cloudJson);
		ISavedGameClient savedGame = PlayGamesPlatform.Instance.SavedGame;
		// An empty metadata update, so only the data bytes change.
		SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();
		SavedGameMetadataUpdate updateForMetadata = builder.Build();
		savedGame.CommitUpdate(game, updateForMetadata, bytes, OnGPGSavedGame);
	}

	private void OnGPGSavedGame(SavedGameRequestStatus status, ISavedGameMetadata metadata)
	{
		if (status == SavedGameRequestStatus.Success)
		{
			Debug.Log("GPG Save game success!");
		}
		else
		{
			Debug.LogError("GPG Save game failed!+ " + status);
		}
	}

	private void LoadFromGPG(ISavedGameMetadata game)
	{
		ISavedGameClient savedGame = PlayGamesPlatform.Instance.SavedGame;
		savedGame.ReadBinaryData(game, OnSavedGameDataRead);
	}

	/// <summary>
	/// A successful read is merged as cloud data, so only progress fields are taken. Unreadable
	/// JSON skips the merge, and loading continues either way.
	/// </summary>
	public void OnSavedGameDataRead(SavedGameRequestStatus status, byte[] data)
	{
		if (status == SavedGameRequestStatus.Success)
		{
			string json = Encoding.UTF8.GetString(data);
			PlayerData playerData = PlayerData.FromJson(json);
			if (playerData != null)
			{
				SetPlayerData(playerData, true);
			}
		}
		else
		{
			Debug.LogError("GPG Saved game data read fail! " + status);
		}
		CheckLoadMainScene();
	}

	/// <summary>
	/// Deleting needs an opened snapshot, so CloudDelete opens it first and the delete runs here.
	/// </summary>
	private void OnOpenedGameToDelete(SavedGameRequestStatus status, ISavedGameMetadata game)
	{
		ISavedGameClient savedGame = PlayGamesPlatform.Instance.SavedGame;
		if (status == SavedGameRequestStatus.Success)
		{
			savedGame.Delete(game);
		}
		else
		{
			Debug.LogError("Could not delete game, error opening save file [" + status + "]");
		}
	}

	private void CloudDelete()
	{
		if (PlayGamesPlatform.Instance.IsAuthenticated())
		{
			ISavedGameClient savedGame = PlayGamesPlatform.Instance.SavedGame;
			savedGame.OpenWithAutomaticConflictResolution("gameDataCloud", DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, OnOpenedGameToDelete);
		}
	}

	/// <summary>
	/// Does nothing while another cloud operation is running, so this save is dropped rather than
	/// queued; the next Save tries again.
	/// </summary>
	private void CloudSave(string saveDataJson, PlayerData data)
	{
		if (cloudSaveMode != CloudSaveMode.Idle)
		{
			return;
		}
		if (PlayGamesPlatform.Instance.IsAuthenticated())
		{
			Debug.Log("GPG Cloud Save!");
			cloudJson = saveDataJson;
			cloudSaveMode = CloudSaveMode.Saving;
			OpenSavedGame("gameDataCloud");
		}
		else
		{
			Debug.LogError("GPG Play games not authenticated");
		}
	}

	/// <summary>
	/// Merges a save into the current state without losing progress. Flags are ORed, counters and
	/// scores take the larger value, and LastLogin and ResetGemAdChest take the later value. For
	/// example, a local BestScore of 900 and a saved 1200 give 1200.
	/// </summary>
	private void SetPlayerData(PlayerData data, bool isCloudData)
	{
		AdsRemoved = AdsRemoved || data.AdsRemoved;
		totalGoldEarned = Mathf.Max(data.totalGoldEarned, totalGoldEarned);
		totalGoldSpent = Mathf.Max(data.totalGoldSpent, totalGoldSpent);
		BestScore = Mathf.Max(BestScore, data.BestScore);
		BestDistance = Mathf.Max(BestDistance, data.BestDistance);
		Medal = Mathf.Max(Medal, data.Medal);
		LastLogin = ((LastLogin > data.LastLogin) ? LastLogin : data.LastLogin);
		ResetGemAdChest = ((ResetGemAdChest > data.ResetGemAdChest) ? ResetGemAdChest : data.ResetGemAdChest);
		// Walks the local length: entries past the end of the saved list keep their value, and
		// saved entries past the end of the local list are ignored.
		for (int i = 0; i < CharactersUnlocked.Count; i++)
		{
			if (i < data.CharactersUnlocked.Count)
			{
				CharactersUnlocked[i] = CharactersUnlocked[i] || data.CharactersUnlocked[i];
			}
		}
		for (int j = 0; j < WeaponUnlocked.Count; j++)
		{
			if (j < data.WeaponUnlocked.Count)
			{
				WeaponUnlocked[j] = WeaponUnlocked[j] || data.WeaponUnlocked[j];
			}
		}
		FirstDailyChest = FirstDailyChest || data.FirstDailyChest;
		FirstCharaChest = FirstCharaChest || data.FirstCharaChest;
		FirstCompletedTower = FirstCompletedTower || data.FirstCompletedTower;
		FirstContinueUsed = FirstContinueUsed || data.FirstContinueUsed;
		metersTraveled = Mathf.Max(data.metersTraveled, metersTraveled);
		metersTraveledCompleted = Mathf.Max(data.metersTraveledCompleted, metersTraveledCompleted);
		killTotal = Mathf.Max(data.killTotal, killTotal);
		killTotalCompleted = Mathf.Max(data.killTotalCompleted, killTotalCompleted);
		breakTotal = Mathf.Max(data.breakTotal, breakTotal);
		breakTotalCompleted = Mathf.Max(data.breakTotalCompleted, breakTotalCompleted);
		deathTotal = Mathf.Max(data.deathTotal, deathTotal);
		deathTotalCompleted = Mathf.Max(data.deathTotalCompleted, deathTotalCompleted);
		fallTotal = Mathf.Max(data.fallTotal, fallTotal);
		fallTotalCompleted = Mathf.Max(data.fallTotalCompleted, fallTotalCompleted);
		comeBackNow = Mathf.Max(data.comeBackNow, comeBackNow);
		comeBack = Mathf.Max(data.comeBack, comeBack);
		comeBackCompleted = Mathf.Max(data.comeBackCompleted, comeBackCompleted);
		unlockCharaCompleted = Mathf.Max(data.unlockCharaCompleted, unlockCharaCompleted);
		unlockWeaponCompleted = Mathf.Max(data.unlockWeaponCompleted, unlockWeaponCompleted);
		reachTotalCompleted = Mathf.Max(data.reachTotalCompleted, reachTotalCompleted);
		numberOfChestsOpened = Mathf.Max(numberOfChestsOpened, data.numberOfChestsOpened);
		numberOfQuestCompleted = Mathf.Max(numberOfQuestCompleted, data.numberOfQuestCompleted);
		CurrentQuestCounter = Mathf.Max(CurrentQuestCounter, data.CurrentQuestCounter);
		// Daily, quest-timer and device-check fields come only from the local file and are
		// overwritten rather than merged; cloud data never changes them.
		if (!isCloudData)
		{
			DailyBestScore = data.DailyBestScore;
			DailyRewardNumber = data.DailyRewardNumber;
			dailyChestFillup = data.dailyChestFillup;
			QuestSelected = data.QuestSelected;
			QuestRemaining = data.QuestRemaining;
			ResetDailyChestDate = data.ResetDailyChestDate;
			DayOfReset = data.DayOfReset;
			HourOfReset = data.HourOfReset;
			MinuteOfReset = data.MinuteOfReset;
			SecondsOfReset = data.SecondsOfReset;
			completedOneQuest = data.justStarted;
			lowEndDevice = data.lowEndDevice;
			numbCheckLowEnd = data.numbCheckLowEnd;
		}
		// Refreshes the index lists after the flags have changed.
		GetNumbChara();
	}

	/// <summary>
	/// Reaches CheckLoadMainScene on every path except when another cloud operation is already
	/// running.
	/// </summary>
	private void CloudLoad()
	{
		if (cloudSaveMode != CloudSaveMode.Idle)
		{
			return;
		}
		if (PlayGamesPlatform.Instance.IsAuthenticated())
		{
			Debug.Log("GPG Cloud load!");
			cloudSaveMode = CloudSaveMode.Loading;
			OpenSavedGame("gameDataCloud");
		}
		else
		{
			Debug.LogError("GPG Play games not authenticated");
			CheckLoadMainScene();
		}
	}

	/// <summary>
	/// Runs the startup hand-off once, and only while the splash scene is active: it sets the
	/// language, then loads scene 1 with the progress bar and the animated loading text.
	/// </summary>
	private void CheckLoadMainScene()
	{
		if (!firstLoadFinished && SceneManager.GetActiveScene().name == "SplashScene")
		{
			ChangeLanguage();
			firstLoadFinished = true;
			StartCoroutine(ProgressBar());
			StartCoroutine(LoadingTextChange());
		}
	}

	/// <summary>
	/// Cycles the loading text every half second and restarts itself. It stops once the text object
	/// is gone, such as after the splash scene unloads, because this object outlives scene changes.
	/// </summary>
	private IEnumerator LoadingTextChange()
	{
		if (loadingtxt != null)
		{
			loadingtxt.text = "Loading.";
		}
		yield return new WaitForSeconds(0.5f);
		if (loadingtxt != null)
		{
			loadingtxt.text = "Loading..";
		}
		yield return new WaitForSeconds(0.5f);
		if (loadingtxt != null)
		{
			loadingtxt.text = "Loading...";
		}
		yield return new WaitForSeconds(0.5f);
		if (loadingtxt != null)
		{
			loadingtxt.text = "Loading";
		}
		yield return new WaitForSeconds(0.5f);
		if (loadingtxt != null)
		{
			StartCoroutine(LoadingTextChange());
		}
	}

	/// <summary>
	/// The 0.1 offset maps Unity's load progress, which holds at 0.9 until activation, onto a full
	/// bar: 0.5 shows 0.6 and 60%, and 0.9 shows 1.0 and 100%.
	/// </summary>
	private IEnumerator ProgressBar()
	{
		AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(1);
		while (!asyncLoad.isDone)
		{
			progressBarImg.fillAmount = asyncLoad.progress + 0.1f;
			progresstxt.text = (Mathf.Round(asyncLoad.progress * 100f) + 10f).ToString() + "%";
			yield return new WaitForFixedUpdate();
		}
	}

	/// <summary>
	/// The local file is merged first as full local data; the cloud snapshot is then requested and
	/// merged on top as cloud data. A missing or unreadable file skips straight to the cloud step.
	/// </summary>
	public void Load()
	{
		if (File.Exists(Application.persistentDataPath + "/gameData.selrelia"))
		{
			string json = File.ReadAllText(Application.persistentDataPath + "/gameData.selrelia", Encoding.UTF8);
			PlayerData playerData = PlayerData.FromJson(json);
			if (playerData != null)
			{
				SetPlayerData(playerData, false);
			}
		}
		CloudLoad();
	}
}

/// <summary>
/// Serializable snapshot of DataScript's persisted fields, written and read with JsonUtility.
/// </summary>
[Serializable]
internal class PlayerData
{
	public bool AdsRemoved;

	public int totalGoldEarned;

	public int totalGoldSpent;

	public int DailyBestScore;

	public int BestScore;

	public int BestDistance;

	public int Medal;

	public long LastLogin;

	public long ResetDailyChestDate;

	public long ResetGemAdChest;

	public int DailyRewardNumber;

	public int dailyChestFillup;

	public int QuestSelected;

	public List<int> QuestRemaining;

	public string DayOfReset;

	public int HourOfReset;

	public int MinuteOfReset;

	public int SecondsOfReset;

	public List<bool> CharactersUnlocked;

	public List<bool> WeaponUnlocked;

	public bool FirstDailyChest;

	public bool FirstCharaChest;

	public bool FirstCompletedTower;

	public bool FirstContinueUsed;

	public int metersTraveled;

	public int metersTraveledCompleted;

	public int killTotal;

	public int killTotalCompleted;

	public int breakTotal;

	public int breakTotalCompleted;

	public int deathTotal;

	public int deathTotalCompleted;

	public int fallTotal;

	public int fallTotalCompleted;

	public int reachTotalCompleted;

	public int unlockCharaCompleted;

	public int unlockWeaponCompleted;

	public int comeBackNow;

	public int comeBack;

	public int comeBackCompleted;

	public int numberOfChestsOpened;

	public int numberOfQuestCompleted;

	public int CurrentQuestCounter;

	public bool justStarted;

	public bool lowEndDevice;

	public int numbCheckLowEnd;

	/// <summary>
	/// Returns an empty string on failure, which makes Save abort.
	/// </summary>
	public static string ToJson(PlayerData data)
	{
		try
		{
			return JsonUtility.ToJson(data);
		}
		catch (Exception ex)
		{
			Debug.LogError("Error encoding playerdata: " + ex);
			return string.Empty;
		}
	}

	/// <summary>
	/// Returns null on failure, and both callers then skip the merge.
	/// </summary>
	public static PlayerData FromJson(string json)
	{
		try
		{
			return JsonUtility.FromJson<PlayerData>(json);
		}
		catch (Exception ex)
		{
			Debug.LogError("Error decoding playerdata: " + ex);
			return null;
		}
	}
}
