// Stand-in for Unity's Social API (UnityEngine.Social and UnityEngine.SocialPlatforms): the
// platform sign-in always succeeds, and achievement and leaderboard reports are recorded in lists
// that a host or test can read.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}
}

namespace UnityEngine
{
	public static class Social
	{
		class StandInLocalUser : ILocalUser
		{
			public bool authenticated { get; set; }

			public void Authenticate(Action<bool> callback)
			{
				authenticated = true;
				callback?.Invoke(true);
			}
		}

		static readonly StandInLocalUser user = new StandInLocalUser();

		public static ILocalUser localUser => user;

		/// <summary>Achievement reports as (id, progress), in call order.</summary>
		public static readonly List<(string id, double progress)> ReportedProgress = new List<(string, double)>();

		/// <summary>Leaderboard reports as (score, board), in call order.</summary>
		public static readonly List<(long score, string board)> ReportedScores = new List<(long, string)>();

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			bool ok = user.authenticated;
			if (ok)
				ReportedProgress.Add((achievementID, progress));
			callback?.Invoke(ok);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			bool ok = user.authenticated;
			if (ok)
				ReportedScores.Add((score, board));
			callback?.Invoke(ok);
		}

		internal static void ResetStandIn()
		{
			user.authenticated = false;
			ReportedProgress.Clear();
			ReportedScores.Clear();
		}
	}
}
