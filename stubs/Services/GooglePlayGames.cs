// Stand-in for the Google Play Games plug-in (GooglePlayGames, its BasicApi and saved games):
// signed in once Social.localUser has signed in; each saved game's bytes are kept in a file in
// the folder Application.persistentDataPath + "_cloud/", so they last across launches. Callbacks
// are invoked at once.
using System;
using System.IO;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames.BasicApi
{
	public enum DataSource { ReadCacheOrNetwork, ReadNetworkOnly }

	public class PlayGamesClientConfiguration
	{
		public bool EnableSavedGames { get; }

		PlayGamesClientConfiguration(bool enableSavedGames)
		{
			EnableSavedGames = enableSavedGames;
		}

		public class Builder
		{
			bool savedGames;

			public Builder EnableSavedGames()
			{
				savedGames = true;
				return this;
			}

			public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration(savedGames);
		}
	}
}

namespace GooglePlayGames.BasicApi.SavedGame
{
	public enum SavedGameRequestStatus
	{
		Success = 1,
		TimeoutError = -1,
		InternalError = -2,
		AuthenticationError = -3,
		BadInputError = -4
	}

	public enum ConflictResolutionStrategy
	{
		UseLongestPlaytime,
		UseOriginal,
		UseUnmerged,
		UseManual,
		UseLastKnownGood,
		UseMostRecentlySaved
	}

	public interface ISavedGameMetadata
	{
		bool IsOpen { get; }
		string Filename { get; }
	}

	public struct SavedGameMetadataUpdate
	{
		public class Builder
		{
			public SavedGameMetadataUpdate Build() => new SavedGameMetadataUpdate();
		}
	}

	public interface ISavedGameClient
	{
		void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
		void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
		void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
		void Delete(ISavedGameMetadata metadata);
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		static PlayGamesPlatform instance;
		static PlayGamesClientConfiguration configuration;

		public static PlayGamesPlatform Instance => instance ??= new PlayGamesPlatform();

		/// <summary>True once Activate has been called.</summary>
		public static bool Activated { get; private set; }


		/// <summary>Folder holding one file per saved game: Application.persistentDataPath + "_cloud/".</summary>
		public static string CloudFolder => UnityEngine.Application.persistentDataPath + "_cloud/";

		readonly StandInSavedGameClient savedGame = new StandInSavedGameClient();

		public ISavedGameClient SavedGame => savedGame;

		public static void InitializeInstance(PlayGamesClientConfiguration config)
		{
			configuration = config;
			instance = new PlayGamesPlatform();
		}

		public static PlayGamesPlatform Activate()
		{
			// Only the flag is set here; the real Activate also makes the platform the active
			// social platform by setting Social.Active, which this stub never does.
			Activated = true;
			return Instance;
		}

		public bool IsAuthenticated() => UnityEngine.Social.localUser.authenticated;

		internal static void ResetStandIn()
		{
			instance = null;
			configuration = null;
			Activated = false;
		}

		class Metadata : ISavedGameMetadata
		{
			public bool IsOpen { get; set; }
			public string Filename { get; set; }
		}

		class StandInSavedGameClient : ISavedGameClient
		{
			static string PathOf(string filename) => Path.Combine(CloudFolder, filename);

			static bool SavedGamesUsable() =>
				UnityEngine.Social.localUser.authenticated && configuration != null && configuration.EnableSavedGames;

			/// <summary>
			/// The source and resolutionStrategy arguments are ignored here, since each saved game
			/// is a single file. The real plug-in reads according to the DataSource and uses the
			/// strategy to choose between conflicting versions.
			/// </summary>
			public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
			{
				if (!SavedGamesUsable())
				{
					callback(SavedGameRequestStatus.AuthenticationError, null);
					return;
				}
				if (string.IsNullOrEmpty(filename))
				{
					callback(SavedGameRequestStatus.BadInputError, null);
					return;
				}
				callback(SavedGameRequestStatus.Success, new Metadata { Filename = filename, IsOpen = true });
			}

			public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
			{
				if (!SavedGamesUsable())
				{
					callback(SavedGameRequestStatus.AuthenticationError, null);
					return;
				}
				if (!(metadata is Metadata open) || !open.IsOpen || updatedBinaryData == null)
				{
					callback(SavedGameRequestStatus.BadInputError, null);
					return;
				}
				Directory.CreateDirectory(CloudFolder);
				File.WriteAllBytes(PathOf(open.Filename), updatedBinaryData);
				open.IsOpen = false;
				callback(SavedGameRequestStatus.Success, new Metadata { Filename = open.Filename, IsOpen = false });
			}

			public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
			{
				if (!SavedGamesUsable())
				{
					completedCallback(SavedGameRequestStatus.AuthenticationError, null);
					return;
				}
				if (!(metadata is Metadata open) || !open.IsOpen)
				{
					completedCallback(SavedGameRequestStatus.BadInputError, null);
					return;
				}
				string path = PathOf(open.Filename);
				completedCallback(SavedGameRequestStatus.Success, File.Exists(path) ? File.ReadAllBytes(path) : new byte[0]);
			}

			public void Delete(ISavedGameMetadata metadata)
			{
				if (!SavedGamesUsable() || !(metadata is Metadata open) || !open.IsOpen)
					return;
				string path = PathOf(open.Filename);
				if (File.Exists(path))
					File.Delete(path);
				open.IsOpen = false;
			}
		}
	}
}
