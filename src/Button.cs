/*
 * Turns a click into a game action. OnMouseUpAsButton first reports Clicked to the tutorial, then
 * switches on the action and calls the singleton managers: MainController for play, SaveManager
 * for saved state, NavigationManager for scene loads. Gameplay actions report their own tutorial
 * flag after the call has run. Colour buttons also use the other methods: a bar scaled to a
 * percent, and Disable and Enable, which switch the collider with a half-transparent or white
 * sprite.
 */
using UnityEngine;

/// <summary>
/// A sprite button: a click does its action. Colour buttons also show a bar and dim at their cap.
/// </summary>
public class Button : MonoBehaviour {

	public ButtonActionType action;
	/// <summary>
	/// The level that SelectLevel opens.
	/// </summary>
	public int level;
	public Transform bar;

	public void ChangeColor (Color color1, Color color2) {
		GetComponent<SpriteRenderer>().color = color1;
		// The second colour goes to the first child's SpriteRenderer, so child 0 must have one or
		// this throws NullReferenceException.
		transform.GetChild(0).GetComponent<SpriteRenderer>().color = color2;
	}

	/// <summary>
	/// The bar's height is the percent, 100 for a full bar.
	/// </summary>
	public void UpdateColorBar (float percent) {
		// Only the y scale changes: 50 gives a half-height bar, 100 the full one; x and z keep
		// their values.
		bar.localScale = new Vector3(bar.localScale.x, percent / 100f, bar.localScale.z);
	}

	public void DisableColorButton () {
		GetComponent<BoxCollider2D>().enabled = false;
		GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);
	}

	public void EnableColorButton () {
		GetComponent<BoxCollider2D>().enabled = true;
		GetComponent<SpriteRenderer>().color = Color.white;
	}

	void SetTutorialFlag (TutorialFlagType flag) {
		// Tutorial.I is null where no tutorial exists, and flags are then dropped, so buttons also
		// work in Main and Ask.
		if (Tutorial.I != null) {
			Tutorial.I.SetFlag(flag);
		}
	}

	void OnMouseUpAsButton () {
		SetTutorialFlag(TutorialFlagType.Clicked);
		switch (action) {
		case ButtonActionType.StartLevel:
			MainController.Instance.StartLevel();
			SetTutorialFlag(TutorialFlagType.PushedStart);
			break;
		case ButtonActionType.Red_plus:
		case ButtonActionType.Green_plus:
		case ButtonActionType.Blue_plus:
			// The difference from Red_plus is the channel index, 0 for red, 1 for green, 2 for
			// blue.
			MainController.Instance.AddColor(action - ButtonActionType.Red_plus);
			SetTutorialFlag(TutorialFlagType.PushedPlus);
			break;
		case ButtonActionType.ChangePart:
			MainController.Instance.ChangePart();
			SetTutorialFlag(TutorialFlagType.PushedChangePart);
			break;
		case ButtonActionType.ResetCurrentColor:
			MainController.Instance.ResetCurrentColor();
			SetTutorialFlag(TutorialFlagType.PushedReset);
			break;
		case ButtonActionType.Accept:
			MainController.Instance.Accept();
			SetTutorialFlag(TutorialFlagType.PushedAccept);
			break;
		case ButtonActionType.NextLevel:
			// World and level are read before SetNextLevel so the load can tell whether they
			// changed; if not, the player returns to Main.
			int world = SaveManager.Instance.GetCurrentWorld(), current = SaveManager.Instance.GetCurrentLevel();
			SaveManager.Instance.SetNextLevel();
			// With no next level, SetNextLevel leaves both as they were.
			NavigationManager.Instance.LoadLevel(world == SaveManager.Instance.GetCurrentWorld() && current == SaveManager.Instance.GetCurrentLevel() ? "Main" : "Gameplay");
			break;
		case ButtonActionType.Restart:
			NavigationManager.Instance.LoadLevel("Gameplay");
			break;
		case ButtonActionType.GoToMainMenu:
			NavigationManager.Instance.LoadLevel("Main");
			break;
		case ButtonActionType.SelectLevel:
			// A closed level ignores the click: nothing is saved and no scene loads.
			if (SaveManager.Instance.IsLevelOpen(level)) {
				SaveManager.Instance.SetCurrentLevel(level);
				NavigationManager.Instance.LoadLevel("Gameplay");
			}
			break;
		case ButtonActionType.Music:
			// The saved state is flipped first, then UpdateState reads it.
			SaveManager.Instance.SetMusicState(!SaveManager.Instance.MusicState());
			SoundManager.Instance.UpdateState();
			break;
		case ButtonActionType.SoundFX:
			SaveManager.Instance.SetSoundState(!SaveManager.Instance.SoundState());
			SoundManager.Instance.UpdateState();
			break;
		case ButtonActionType.UnlockAll:
			SaveManager.Instance.UnlockAll();
			break;
		case ButtonActionType.ClearPrefs:
			// Only the prefs are deleted; nothing already on screen is refreshed here.
			PlayerPrefs.DeleteAll();
			break;
		case ButtonActionType.ChangeLanguage:
			// After the last language comes the first.
			Lang.ins.currentLang = (LangCode)(((int)Lang.ins.currentLang + 1) % System.Enum.GetValues(typeof(LangCode)).Length);
			SaveManager.Instance.SetCurrentLang(Lang.ins.currentLang);
			// The pack is reloaded before the texts are updated, so each UpdateText works against
			// the new language; with three languages, index 2 moves to (2 + 1) % 3 = 0.
			Lang.ins.Deserialize();
			foreach (TextTranslationScript text in FindObjectsOfType<TextTranslationScript>()) {
				text.UpdateText();
			}
			break;
		case ButtonActionType.IHave18:
			AnalManager.Instance.LogEvent(EventCategory.Button, EventAction.YES);
			AdsManager.Instance.Show18();
			break;
		case ButtonActionType.IDontHave18:
			AnalManager.Instance.LogEvent(EventCategory.Button, EventAction.NO);
			NavigationManager.Instance.LoadLevel("Main");
			break;
		case ButtonActionType.DontAsk:
			AnalManager.Instance.LogEvent(EventCategory.Button, EventAction.DONT_ASK);
			SaveManager.Instance.SetAskingDisable();
			NavigationManager.Instance.LoadLevel("Main");
			break;
		case ButtonActionType.Leaderboard:
		// Both leaderboard actions log the same event and show the same board.
		case ButtonActionType.OpenLeaderBoard:
			AnalManager.Instance.LogEvent(EventCategory.Button, EventAction.Leaderboard);
			LeaderboardManager.Instance.ShowLeaderboard();
			break;
		case ButtonActionType.TestInter:
			AdsManager.Instance.ShowInterstitle();
			break;
		}
	}
}
