// Stand-in for the ironSource ads SDK (IronSource.Agent, IronSourceEvents and their types): a
// rewarded video is available (unless a test sets RewardedVideoAvailable) and never capped;
// showing one raises the opened, rewarded (with its placement) and closed events at once, and
// showing an interstitial raises its opened and closed events. Shows are counted for tests.
using System;
using System.Collections.Generic;

public static class IronSourceAdUnits
{
	public const string REWARDED_VIDEO = "rewardedvideo";
	public const string INTERSTITIAL = "interstitial";
}

public class IronSourceError
{
	public int code { get; }
	public string description { get; }

	public IronSourceError(int errorCode, string errorDescription)
	{
		code = errorCode;
		description = errorDescription;
	}
}

public class IronSourcePlacement
{
	readonly string placementName;

	public IronSourcePlacement(string placementName) => this.placementName = placementName;

	public string getPlacementName() => placementName;
}

public static class IronSourceEvents
{
	public static event Action onRewardedVideoAdOpenedEvent;
	public static event Action onRewardedVideoAdClosedEvent;
	public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
	public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;
	public static event Action onInterstitialAdOpenedEvent;
	public static event Action onInterstitialAdClosedEvent;
	public static event Action<IronSourceError> onInterstitialAdShowFailedEvent;

	internal static void RaiseRewardedVideoOpened() => onRewardedVideoAdOpenedEvent?.Invoke();
	internal static void RaiseRewardedVideoRewarded(IronSourcePlacement placement) => onRewardedVideoAdRewardedEvent?.Invoke(placement);
	internal static void RaiseRewardedVideoClosed() => onRewardedVideoAdClosedEvent?.Invoke();
	internal static void RaiseRewardedVideoShowFailed(IronSourceError error) => onRewardedVideoAdShowFailedEvent?.Invoke(error);
	internal static void RaiseInterstitialOpened() => onInterstitialAdOpenedEvent?.Invoke();
	internal static void RaiseInterstitialClosed() => onInterstitialAdClosedEvent?.Invoke();
	internal static void RaiseInterstitialShowFailed(IronSourceError error) => onInterstitialAdShowFailedEvent?.Invoke(error);

	internal static void ResetStandIn()
	{
		onRewardedVideoAdOpenedEvent = null;
		onRewardedVideoAdClosedEvent = null;
		onRewardedVideoAdRewardedEvent = null;
		onRewardedVideoAdShowFailedEvent = null;
		onInterstitialAdOpenedEvent = null;
		onInterstitialAdClosedEvent = null;
		onInterstitialAdShowFailedEvent = null;
	}
}

public class IronSource
{
	static IronSource agent;

	public static IronSource Agent => agent ??= new IronSource();

	/// <summary>The app key given to init, or null before init.</summary>
	public string AppKey { get; private set; }

	/// <summary>Ad units given to init.</summary>
	public readonly List<string> InitializedAdUnits = new List<string>();

	/// <summary>Placement name of every rewarded video shown ("" when shown without one), in order.</summary>
	public readonly List<string> RewardedVideoShows = new List<string>();

	public int InterstitialLoads { get; private set; }
	public int InterstitialShows { get; private set; }

	/// <summary>The last state given to onApplicationPause.</summary>
	public bool ApplicationPaused { get; private set; }

	/// <summary>Set by a test's own call: whether a rewarded video is available.</summary>
	public bool RewardedVideoAvailable { get; set; } = true;

	bool interstitialLoaded;

	public void init(string appKey, params string[] adUnits)
	{
		AppKey = appKey;
		InitializedAdUnits.AddRange(adUnits);
	}

	public bool isRewardedVideoAvailable() => RewardedVideoAvailable;

	public bool isRewardedVideoPlacementCapped(string placementName) => false;

	public void showRewardedVideo() => ShowRewardedVideo("");

	public void showRewardedVideo(string placementName) => ShowRewardedVideo(placementName ?? "");

	void ShowRewardedVideo(string placementName)
	{
		RewardedVideoShows.Add(placementName);
		IronSourceEvents.RaiseRewardedVideoOpened();
		IronSourceEvents.RaiseRewardedVideoRewarded(new IronSourcePlacement(placementName == "" ? "DefaultRewardedVideo" : placementName));
		IronSourceEvents.RaiseRewardedVideoClosed();
	}

	public void loadInterstitial()
	{
		InterstitialLoads++;
		interstitialLoaded = true;
	}

	public bool isInterstitialReady() => interstitialLoaded;

	public void showInterstitial()
	{
		if (!interstitialLoaded)
		{
			IronSourceEvents.RaiseInterstitialShowFailed(new IronSourceError(509, "No ads to show"));
			return;
		}
		interstitialLoaded = false;
		InterstitialShows++;
		IronSourceEvents.RaiseInterstitialOpened();
		IronSourceEvents.RaiseInterstitialClosed();
	}

	public void onApplicationPause(bool isPaused)
	{
		ApplicationPaused = isPaused;
	}

	internal static void ResetStandIn()
	{
		agent = null;
		IronSourceEvents.ResetStandIn();
	}
}
