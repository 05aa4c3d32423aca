// Stand-in for Unity Analytics (UnityEngine.Analytics.Analytics.CustomEvent): custom events are
// recorded, with a copy of their parameters, in a list that a host or test can read.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		/// <summary>Custom events in call order; parameters is empty for the name-only overload.</summary>
		public static readonly List<(string name, Dictionary<string, object> parameters)> Events = new List<(string, Dictionary<string, object>)>();

		public static void CustomEvent(string customEventName)
		{
			Events.Add((customEventName, new Dictionary<string, object>()));
		}

		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			Events.Add((customEventName, eventData == null ? new Dictionary<string, object>() : new Dictionary<string, object>(eventData)));
		}

		internal static void ResetStandIn()
		{
			Events.Clear();
		}
	}
}
