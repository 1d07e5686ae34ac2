// Stand-in for the Google Play Games plugin (GooglePlayGames.BasicApi): the client interface and a local client
// that signs in at once, keeps the best score of each board and prints a board when shown.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GooglePlayGames.BasicApi
{
	public interface IPlayGamesClient
	{
		void Authenticate(Action<bool> callback);
		bool IsAuthenticated();
		void SubmitScore(string board, long score, Action<bool> callback);
		void ShowLeaderboardUI(string board);
	}

	public class DummyClient : IPlayGamesClient
	{
		bool authenticated;
		readonly Dictionary<string, long> best = new Dictionary<string, long>();

		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			Debug.Log("Play Games: signed in as the local player");
			callback(true);
		}

		public bool IsAuthenticated() { return authenticated; }

		public void SubmitScore(string board, long score, Action<bool> callback)
		{
			if (authenticated) best[board] = Math.Max(score, best.GetValueOrDefault(board));
			Debug.Log("Play Games: score " + score + (authenticated ? " reported to " : " refused by ") + board);
			callback(authenticated);
		}

		public void ShowLeaderboardUI(string board) { Debug.Log("Play Games: leaderboard " + board + ", best score " + best.GetValueOrDefault(board)); }
	}
}
