// Plain stand-in for Unity's social API (UnityEngine.Social, UnityEngine.SocialPlatforms): there is no Game Center, so leaderboards fail to load.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface IScore
	{
		int rank { get; }
	}

	public interface ILeaderboard
	{
		string id { get; set; }
		IScore localUserScore { get; }
		void LoadScores(Action<bool> callback);
	}

	internal class Leaderboard : ILeaderboard
	{
		public string id { get; set; }
		public IScore localUserScore { get { return null; } }
		public void LoadScores(Action<bool> callback) { callback(false); }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public static ILeaderboard CreateLeaderboard() { return new Leaderboard(); }
		public static void ShowLeaderboardUI() { Debug.Log("[Social] leaderboard UI (no Game Center)"); }
	}
}
