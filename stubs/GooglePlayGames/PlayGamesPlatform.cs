// Stand-in for the Google Play Games plugin (GooglePlayGames): no sign-in service; the client is the plugin's
// DummyClient, which signs in a local player.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		readonly LocalUser user = new LocalUser { client = PlayGamesClientFactory.GetPlatformPlayGamesClient() };

		public ILocalUser localUser { get { return user; } }

		public static PlayGamesPlatform Activate()
		{
			// Each call makes a new platform with a new client here; the real plugin activates one
			// shared instance.
			PlayGamesPlatform platform = new PlayGamesPlatform();
			Social.Active = platform;
			return platform;
		}

		public void ReportScore(long score, string board, Action<bool> callback) { user.client.SubmitScore(board, score, callback); }

		public void ShowLeaderboardUI(string board) { user.client.ShowLeaderboardUI(board); }

		class LocalUser : ILocalUser
		{
			public IPlayGamesClient client;

			public bool authenticated { get { return client.IsAuthenticated(); } }

			public void Authenticate(Action<bool> callback) { client.Authenticate(callback); }
		}
	}
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class TurnBasedMatch { }

	public class Invitation { }
}

namespace GooglePlayGames.BasicApi.SavedGame { }

namespace GooglePlayGames.OurUtils { }
