// Stand-in for the Facebook SDK for Unity (Facebook.Unity.FB): Init succeeds and calls its
// callback at once, ActivateApp is counted, and app events are recorded in a list that a host or
// test can read.
using System.Collections.Generic;

namespace Facebook.Unity
{
	public delegate void InitDelegate();

	public static class FB
	{
		public static bool IsInitialized { get; private set; }

		/// <summary>Number of ActivateApp calls.</summary>
		public static int ActivateAppCount { get; private set; }

		/// <summary>App events in call order; parameters is empty when none were given.</summary>
		public static readonly List<(string name, float? valueToSum, Dictionary<string, object> parameters)> LoggedEvents = new List<(string, float?, Dictionary<string, object>)>();

		public static void Init(InitDelegate onInitComplete = null)
		{
			IsInitialized = true;
			onInitComplete?.Invoke();
		}

		public static void ActivateApp()
		{
			ActivateAppCount++;
		}

		public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
		{
			LoggedEvents.Add((logEvent, valueToSum, parameters == null ? new Dictionary<string, object>() : new Dictionary<string, object>(parameters)));
		}

		internal static void ResetStandIn()
		{
			IsInitialized = false;
			ActivateAppCount = 0;
			LoggedEvents.Clear();
		}
	}
}
