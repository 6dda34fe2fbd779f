// Stand-in for Unity's Social API (part of the engine, not rebuilt): the active platform, by
// default a local one that signs the player in on this machine and records scores and achievements.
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

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}

	public class Local : ISocialPlatform, ILocalUser
	{
		public List<KeyValuePair<string, long>> Scores = new List<KeyValuePair<string, long>>();
		public List<KeyValuePair<string, double>> Achievements = new List<KeyValuePair<string, double>>();
		public bool authenticated { get; protected set; }
		public ILocalUser localUser { get { return this; } }

		public void Authenticate(Action<bool> callback) { authenticated = true; callback(true); }
		/// <summary>
		/// Keeps the score and calls back even before sign-in, whereas Unity's local platform logs
		/// an error and returns without calling back.
		/// </summary>
		public void ReportScore(long score, string board, Action<bool> callback)
		{
			Scores.Add(new KeyValuePair<string, long>(board, score));
			callback(authenticated);
		}
		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Achievements.Add(new KeyValuePair<string, double>(achievementID, progress));
			callback(authenticated);
		}
		public void ShowAchievementsUI() { Debug.Log("ShowAchievementsUI"); }
		public void ShowLeaderboardUI() { Debug.Log("ShowLeaderboardUI"); }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public static ISocialPlatform Active { get; set; } = new Local();
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
	}
}
