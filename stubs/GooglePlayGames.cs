// Stand-in for Google Play Games (a sign-in service, not rebuilt): Activate makes it the active
// social platform; signing in succeeds as a local player; scores and achievements are recorded and
// reported back; the UIs are only logged.
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : Local
	{
		public static PlayGamesPlatform Instance { get; private set; }

		public static PlayGamesPlatform Activate()
		{
			if (!(Social.Active is PlayGamesPlatform)) Social.Active = Instance = new PlayGamesPlatform();
			return Instance;
		}

		public void SignOut() { authenticated = false; }
		public void ShowLeaderboardUI(string leaderboardId) { Debug.Log("ShowLeaderboardUI " + leaderboardId); }
	}
}
