/*
 * Plays through the main menu, starting with a click on btn_no. It checks the menu score, locked
 * levels, the music and sound switches, and how the level list scrolls and snaps.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest {

	[Fact]
	public void AWonLevelAddsItsPercentToTheMenuScore () {
		// Four red drops give level one 52 percent, and the menu score is expected to show that
		// same 52.
		string output = Play(Commands("click btn_no", "click btn_play_1", "click btn_start", Repeat("click btn_red", 4), "click btn_accept", "wait 8", "click btn_back"));

		Assert.Equal("[Main]", Last(output, "["));
		Assert.Equal("score: 52", Last(output, "score:"));
	}

	[Fact]
	public void ALockedLevelOpensOnlyOnceUnlocked () {
		// Before unlocking, btn_play_2 must not open Gameplay.
		string output = Play("click btn_no", "click btn_play_2");
		Assert.DoesNotContain("[Gameplay]", output);

		output = Play("click btn_no", "click btn_unlock", "click btn_play_2");
		Assert.Contains("[Gameplay]", output);
		Assert.Contains("debug_green: 6/6", output);
		Assert.Equal(3, SaveManager.Instance.GetStars(1, 2));
	}

	[Fact]
	public void MusicSwitchedOffStaysOffInTheGame () {
		string output = Play("click btn_no", "click btn_music", "click btn_music", "click btn_music", "click btn_play_1");

		// The three music clicks turn the music off, on and off again. With the theme's first play
		// at start, that gives two stops and two plays.
		Assert.Equal(2, Count(output, "Sound: main_theme stops"));
		Assert.Equal(2, Count(output, "Sound: main_theme plays"));
		Assert.Contains("[Gameplay]", output);
		Assert.DoesNotContain("gameplay_theme", output);
	}

	[Fact]
	public void ThemesFollowTheScene () {
		string output = Play("click btn_no", "click btn_play_1", "click btn_back");

		int gameplay = output.IndexOf("Sound: gameplay_theme plays");
		Assert.True(output.IndexOf("Sound: main_theme plays") < gameplay);
		Assert.True(output.LastIndexOf("Sound: main_theme plays") > gameplay);
	}

	[Fact]
	public void SoundsSwitchedOffPlayNoDrop () {
		string output = Play("click btn_no", "click btn_sound", "click btn_play_1", "click btn_start", "click btn_red");

		Assert.Contains("debug_red: 1/8", output);
		Assert.DoesNotContain("Sound: drop plays", output);
	}

	[Fact]
	public void TheListScrollsAndSnapsBackIntoRange () {
		Play("click btn_no");
		Transform list = GameObject.Find("list").transform;

		// A 100-pixel upward drag is expected to leave the list at y 1. Wait(1) runs 60 frames of
		// 1/60 second each.
		Player.Drag(240, 400, 240, 500);
		Player.Wait(1);
		Assert.Equal(1f, list.localPosition.y, 3);
		Player.Drag(240, 400, 240, 700);
		Player.Wait(1);
		// A 300-pixel drag is held at the upper limit 20 * 0.41 - 6.3 = 1.9.
		Assert.Equal(20 * 0.41f - 6.3f, list.localPosition.y, 3);
		Player.Drag(240, 400, 240, 0);
		Player.Wait(1);
		Assert.Equal(0, list.localPosition.y, 3);
		// No Wait follows this drag, so the list must already be at 0 when the drag ends.
		Player.Drag(240, 50, 240, 300);
		Assert.Equal(0, list.localPosition.y, 3);
	}
}
