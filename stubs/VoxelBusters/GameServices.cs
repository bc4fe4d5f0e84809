// Stand-in for the native plugins' game services (sign-in, leaderboards, achievements), a sign-in service
// that can't be had here: a local player signs in, and what is reported is kept and shown on standard output.
using System;
using System.Collections.Generic;
using System.Linq;

namespace VoxelBusters.NativePlugins
{
	public enum eLeaderboardTimeScope
	{
		ALL_TIME
	}

	public class LocalUser
	{
		public bool IsAuthenticated { get; private set; }

		public void Authenticate(Action<bool, string> onCompletion)
		{
			// Sign-in here succeeds at once, inside this call; the platform's own sign-in can fail
			// or answer later.
			IsAuthenticated = true;
			onCompletion(true, null);
		}

		public override string ToString()
		{
			return "local player, signed in: " + IsAuthenticated;
		}
	}

	public class GameServices
	{
		private readonly Dictionary<string, List<long>> scores = new Dictionary<string, List<long>>();
		private readonly Dictionary<string, double> progress = new Dictionary<string, double>();

		public LocalUser LocalUser { get; } = new LocalUser();

		public void ReportScoreWithGlobalID(string globalID, long score, Action<bool, string> onCompletion)
		{
			if (!scores.ContainsKey(globalID)) scores[globalID] = new List<long>();
			scores[globalID].Add(score);
			Console.WriteLine("game services: score " + score + " reported to " + globalID);
			onCompletion(true, null);
		}

		public void ReportProgressWithGlobalID(string globalID, double progressPercentage, Action<bool, string> onCompletion)
		{
			progress[globalID] = progressPercentage;
			Console.WriteLine("game services: progress " + progressPercentage + "% reported for " + globalID);
			onCompletion(true, null);
		}

		public void ShowLeaderboardUIWithGlobalID(string globalID, eLeaderboardTimeScope timeScope, Action<string> onCompletion)
		{
			List<long> board = scores.ContainsKey(globalID) ? scores[globalID] : new List<long>();
			Console.WriteLine("leaderboard " + globalID + ": " + string.Join(", ", board.OrderByDescending(s => s)));
			onCompletion(null);
		}

		public void ShowAchievementsUI(Action<string> onCompletion)
		{
			Console.WriteLine("achievements: " + string.Join(", ", progress.Select(p => p.Key + " " + p.Value + "%")));
			onCompletion(null);
		}
	}
}
