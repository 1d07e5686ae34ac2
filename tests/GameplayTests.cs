/*
 * Drives the Gameplay scene through scripted commands and checks three kinds of result: the
 * printed lines, the stars and percent that SaveManager reports, and where objects such as
 * won_buttons end up. Most tests reach a level through the call to NavigationManager.LoadLevel.
 * One test reaches it through the menu clicks instead. Within one test, later Play calls run on
 * the saves that the earlier calls left, so one level can be replayed with different drop counts.
 * The last two tests build objects by hand, or send messages and step frames directly, without the
 * command script.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameplayTests : GameTest {

	const string gameplay = "call NavigationManager.LoadLevel Gameplay";

	/// <summary>
	/// Eight red drops meet level one's target of 8/8, which the test expects to give 100 percent
	/// and three stars.
	/// </summary>
	[Fact]
	public void PlayingALevelSavesItsStarsAndShowsTheResult () {
		string output = Play(Commands(gameplay, "click btn_start", Repeat("click btn_red", 8), "click btn_accept", "wait 8"));

		Assert.Contains("debug_red: 8/8", output);
		Assert.Equal("debug_percent: 100", Last(output, "debug_percent"));
		Assert.Contains("percent: 100%", output);
		Assert.Equal(3, SaveManager.Instance.GetStars(1));
		Assert.Equal(100, SaveManager.Instance.GetPercent(1));
		// The precision argument rounds both values to one decimal. The won buttons are expected
		// to have slid to y -3.7, while the lost buttons stay at 0.
		Assert.Equal(-3.7f, GameObject.Find("won_buttons").transform.localPosition.y, 1);
		Assert.Equal(0, GameObject.Find("lost_buttons").transform.localPosition.y);
		Assert.Contains("Sound: win plays", output);
		Assert.Contains("Analytics: event Game LevelPassed Apple", output);
		Assert.Contains("I painted Apple to 100%!", MainController.Instance.shareText);
		Assert.Equal(0, GameObject.Find("managers").GetComponent<AudioSource>().volume);
		LevelProps[] models = Object.FindObjectsOfType<LevelProps>();
		// Two LevelProps are expected in the scene, with x positions 1.2 apart, compared to three
		// decimals.
		Assert.Equal(1.2f, Mathf.Abs(models[0].transform.localPosition.x - models[1].transform.localPosition.x), 3);

		// Stats saved directly with the arguments 1, 40, 1, 2 are read back through the
		// two-argument getters as one star and 40 percent.
		SaveManager.Instance.SaveLevelStats(1, 40, 1, 2);
		Assert.Equal(1, SaveManager.Instance.GetStars(1, 2));
		Assert.Equal(40, SaveManager.Instance.GetPercent(1, 2));
	}

	[Fact]
	public void NextOpensEachFollowingLevelAndAfterTheLastGoesToMain () {
		// Level two has two parts: green 6, then red 5 and green 3. Level three has blue 7, then
		// red 2, green 4 and blue 9. Each part gets exactly its target.
		string output = Play(Commands("click btn_no", "click btn_unlock", "click btn_play_1",
			"click btn_start", Repeat("click btn_red", 8), "click btn_accept", "wait 8", "click btn_next",
			"click btn_start", Repeat("click btn_green", 6), "click btn_change_part", Repeat("click btn_red", 5), Repeat("click btn_green", 3), "click btn_accept", "wait 8", "click btn_next",
			"click btn_start", Repeat("click btn_blue", 7), "click btn_change_part", Repeat("click btn_red", 2), Repeat("click btn_green", 4), Repeat("click btn_blue", 9), "click btn_accept", "wait 8", "click btn_next",
			"click btn_play_1"));

		// Only lines that begin with "[" are kept. Moving between levels with Next adds none of
		// them, and Main appears again only after the third level.
		Assert.Equal(new[] { "[Ask]", "[Main]", "[Gameplay]", "[Main]", "[Gameplay]" }, output.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("[")).ToArray());
		Assert.Contains("LevelPassed Leaf", output);
		Assert.Contains("LevelPassed Sea", output);
		Assert.DoesNotContain("Exception", output);
		// After the last level, the expected position is world 2, level 1.
		Assert.Equal(2, SaveManager.Instance.GetCurrentWorld());
		Assert.Equal(1, SaveManager.Instance.GetCurrentLevel());
	}

	/// <summary>
	/// Worked thresholds for level one: no drops give 0 percent and no stars, four reds give 52
	/// percent and one star, and five reds give 63 percent and two stars. So two stars begin above
	/// 52 and three above 63.
	/// </summary>
	[Fact]
	public void StarsFollowTheLevelThresholdsAndALostLevelShowsItsButtons () {
		string lost = Play(gameplay, "click btn_start", "click btn_accept", "wait 5");
		Assert.Contains("debug_percent: 0", lost);
		Assert.Equal(0, SaveManager.Instance.GetStars(1));
		Assert.Equal(-3.7f, GameObject.Find("lost_buttons").transform.localPosition.y, 1);
		Assert.Equal(0, GameObject.Find("won_buttons").transform.localPosition.y);
		Assert.Contains("Sound: lose plays", lost);
		Assert.Contains("Analytics: event Game LevelLose Apple", lost);

		Play(Commands(gameplay, "click btn_start", Repeat("click btn_red", 4), "click btn_accept", "wait 8"));
		Assert.Equal(1, SaveManager.Instance.GetStars(1));
		Assert.Equal(52, SaveManager.Instance.GetPercent(1));

		Play(Commands(gameplay, "click btn_start", Repeat("click btn_red", 5), "click btn_accept", "wait 8"));
		Assert.Equal(2, SaveManager.Instance.GetStars(1));
		Assert.Equal(63, SaveManager.Instance.GetPercent(1));
	}

	[Fact]
	public void AColourStopsAtItsCapAndItsButtonIsDisabled () {
		// Twelve clicks are tried. Counting stops at 10/8, so only ten drops sound. Once the
		// collider is disabled, Player.Click sends nothing. The direct AddColor call must not add
		// an eleventh drop either.
		string output = Play(Commands(gameplay, "click btn_start", Repeat("click btn_red", 12), "call MainController.AddColor 0"));

		Assert.Contains("debug_red: 10/8", output);
		Assert.DoesNotContain("11/8", output);
		Assert.Equal(10, Count(output, "Sound: drop plays"));
		Assert.False(GameObject.Find("btn_red").GetComponent<BoxCollider2D>().enabled);
		Assert.True(GameObject.Find("btn_green").GetComponent<BoxCollider2D>().enabled);
	}

	[Fact]
	public void PartsSwitchOnlyBetweenStartAndAccept () {
		// Level two's first part targets green. ChangePart before Start is expected to leave that
		// part in place, so green still shows 0/6.
		string output = Play("call SaveManager.SetCurrentLevel 2", gameplay, "call MainController.ChangePart", "click btn_start");
		Assert.Equal("debug_green: 0/6", Last(output, "debug_green"));

		// After Accept, ChangePart is expected to do nothing, so the second part's red 0/5 stays
		// the last red line.
		output = Play("call SaveManager.SetCurrentLevel 2", gameplay, "click btn_start", "click btn_change_part", "click btn_accept", "call MainController.ChangePart");
		Assert.Equal("debug_red: 0/5", Last(output, "debug_red"));
	}

	[Fact]
	public void TheTutorialLeadsThroughItsStepsOnceAndTwoPartsGetTheirOwn () {
		string output = Play(gameplay, "click btn_start", "click btn_red", "click btn_accept", "wait 3");
		string[] steps = { "tutorial_down: Press Start to paint the model", "tutorial_up: Add red, green and blue drops", "tutorial_up: Press Accept when the colours match" };
		// The filter keeps only the three step texts, so the assertion checks that each step
		// appears once and in this order.
		Assert.Equal(steps, output.Split('\n').Select(l => l.Trim()).Where(steps.Contains).ToArray());
		Assert.DoesNotContain("level_name: Apple", output);
		Assert.True(SaveManager.Instance.IsTutorialPassed(TutorialType.Main));
		Assert.Null(GameObject.Find("tutorial"));

		output = Play(gameplay);
		Assert.Contains("level_name: Apple", output);
		Assert.DoesNotContain("tutorial_down: Press", output);

		// The two-part tutorial has its own step and its own saved flag, separate from the main
		// tutorial.
		output = Play("call SaveManager.SetCurrentLevel 2", gameplay, "click btn_start", "click btn_change_part", "click btn_accept");
		Assert.Contains("tutorial_up: Press Next part to paint another part", output);
		Assert.True(SaveManager.Instance.IsTutorialPassed(TutorialType.TwoColors));
	}

	[Fact]
	public void SetAutomaticlyNumbersEveryPartInOneCall () {
		// Prefab keeps the level out of the scene, so the test drives LevelProps alone. One call
		// must number all three materials of the child model.
		GameObject level = Player.Prefab("level");
		GameObject model = new GameObject("model");
		model.transform.parent = level.transform;
		model.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material { name = "a" }, new Material { name = "b" }, new Material { name = "c" } };
		LevelProps props = level.AddComponent<LevelProps>();

		props.SetAutomaticly();

		Assert.Equal(3, props.materialsCount);
		Assert.Equal(new[] { 0, 1, 2 }, props.materialsNums.Take(3));
	}

	[Fact]
	public void ADropIsRemovedWhenItTouchesTheModel () {
		Play(gameplay, "click btn_start", "click btn_red");
		GameObject drop = MainController.Instance.drops[0];
		Collider model = Object.FindObjectsOfType<Collider>().First(c => c.tag == "Model");
		Collider other = new GameObject("floor").AddComponent<Collider>();

		// A collider without the Model tag must leave the drop in place.
		drop.SendMessage("OnTriggerEnter", other);
		// Destruction happens only inside Player.Frame. Before that frame, the drop still compares
		// unequal to null.
		Player.Frame();
		Assert.True(drop != null);
		drop.SendMessage("OnTriggerEnter", model);
		Player.Frame();
		Assert.True(drop == null);
	}
}
