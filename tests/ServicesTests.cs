/*
 * Tests drive the game through GameTest helpers, which run scripted clicks, calls and waits and
 * return the printed output. They then check the ad, analytics, save and leaderboard lines in that
 * output. Several checks compare line positions with IndexOf, so they depend on the order in which
 * messages are printed.
 */
using UnityEngine;
using Xunit;

public class ServicesTests : GameTest {

	const string adShown = "Ad: interstitial unexpected_platform shown";

	[Fact]
	public void TheAdultAnswerShowsTheAdultAdThenTheMenu () {
		string output = Play("click btn_yes");

		// Cutting at the first '[' skips any earlier output, so the first bracketed scene marker
		// must be [Ask].
		Assert.StartsWith("[Ask]", output.Substring(output.IndexOf('[')));
		Assert.Contains("question: Are you 18 or older?", output);
		Assert.Contains("Analytics: event Button YES", output);
		Assert.True(output.IndexOf(adShown) < output.IndexOf("[Main]"));
	}

	[Fact]
	public void TheAdultAdAskedForBeforeItLoadsShowsWhenItLoads () {
		string output = Printed(() => {
			Player.Start();
			Player.Frame();
			Player.Click(GameObject.Find("btn_yes"));
		});
		// Before the wait, the click alone must not print the ad line.
		Assert.DoesNotContain(adShown, output);

		// Only after one more wait does the ad line appear, and the level is Main by then.
		output = Printed(() => Player.Wait(1));
		Assert.Contains(adShown, output);
		Assert.Equal("Main", Application.loadedLevelName);
	}

	[Fact]
	public void DontAskIsKeptForTheNextStart () {
		Assert.Contains("Analytics: event Button DONT_ASK", Play("click btn_dont_ask"));

		string output = Play();
		Assert.Contains("[Main]", output);
		Assert.DoesNotContain("[Ask]", output);
	}

	[Fact]
	public void EverySecondGameShowsAnAdAndAClosedAdIsRequestedAgain () {
		string first = Play("click btn_no", "click btn_play_1");
		Assert.DoesNotContain(adShown, first);

		string output = Play("click btn_no", "click btn_play_1", "call AdsManager.ShowInterstitle");
		// Two ad lines must appear in this second run's output alone.
		Assert.Equal(2, Count(output, adShown));
	}

	[Fact]
	public void TheLeaderboardSignsInReportsTheScoreAndShowsTheBoard () {
		// Saving stats makes 52 the best score, and the second leaderboard click must not sign in
		// again.
		string output = Play("click btn_no", "call SaveManager.SaveLevelStats 1 52 1", "click btn_leaderboard", "click btn_leaderboard");

		Assert.Equal(1, Count(output, "Play Games: signed in as the local player"));
		Assert.Contains("Play Games: score 52 reported to YOUR_ANDROID_LEADERBOARD_ID", output);
		Assert.Equal(2, Count(output, "Play Games: leaderboard YOUR_ANDROID_LEADERBOARD_ID, best score 52"));
		Assert.Equal(2, Count(output, "Analytics: event Button Leaderboard"));
	}

	[Fact]
	public void AnalyticsLogsTheSessionEachSceneAndTheCountryOnce () {
		string output = Play("click btn_no", "click btn_play_1") + Until("Country");

		Assert.Contains("Analytics: session started", output);
		Assert.True(output.IndexOf("Analytics: screen Ask") < output.IndexOf("Analytics: screen Main"));
		Assert.True(output.IndexOf("Analytics: screen Main") < output.IndexOf("Analytics: screen Gameplay"));
		Assert.Contains("Analytics: event Info Country UA", output);

		// A fresh start logs a new session but must not log the country again.
		output = Play() + Until("Country");
		Assert.Contains("Analytics: session started", output);
		Assert.DoesNotContain("Country", output);
	}

	[Fact]
	public void TheGamesCountIsLoggedEveryTenthGameThenEveryFiftieth () {
		Play();
		string output = Printed(() => {
			for (int i = 0; i < 150; i++) {
				SaveManager.Instance.GamesCountPlus();
			}
		});

		// Across 150 increments, the logged counts are 10, 20, 30, 40 and 50, then 100 and 150,
		// which makes seven lines.
		Assert.Equal(7, Count(output, "GamesCount"));
		foreach (int count in new[] { 10, 20, 30, 40, 50, 100, 150 }) {
			// The trailing newline stops "GamesCount 10" from also matching "GamesCount 100".
			Assert.Contains("Analytics: event Game GamesCount " + count + "\n", output);
		}
	}
}
