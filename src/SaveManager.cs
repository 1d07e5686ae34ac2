/*
 * Keeps progress and settings in PlayerPrefs under fixed keys, with per-level stars and percents
 * keyed by world and level number (both default to 1). One instance survives scene loads, and any
 * later copy destroys itself in Awake. Many getters write a default when their key is missing
 * (current level and world, music and sound on, language from the system), and some one-shot flags
 * set their key on first read, so reading can change stored state. Only some setters call
 * PlayerPrefs.Save; the others rely on a later save.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SaveManager : MonoBehaviour {

	public LevelsBase _base;
	[HideInInspector]
	public int openToLevel;

	private const string CURRENT_LEVEL = "CurrentLevel";
	private const string LEVEL_STARS = "Level_{0}-{1}_stars";
	private const string LEVEL_PERCENTS = "Level_{0}-{1}_percent";
	private const string CURRENT_WORLD = "CurrentWorld";
	private const string GAMES_COUNT = "GamesCount";
	private const string WIN_COUNT = "WinGameCount";
	private const string TUTORIAL_PASSED = "Tutorial_{0}_passed";
	private const string MUSICS_STATE = "MusicOn";
	private const string SOUNDS_STATE = "SoundsOn";
	private const string RATED = "IsRated";
	private const string PLAYED = "Played"; 
	private const string COUNTRY_SENT = "CountrySended";
	private const string MY_NICKNAME = "MyNickname";
	private const string CURRENT_LANG = "CurrentLanguage";
	private const string DISABLE_ASKING = "DisableAsk";
	private const string FIRST_PUSHING = "FirstPushing";
	private const string AUTH_TRY = "AuthTried";
	public static SaveManager Instance;
	
	void Awake () {
		Application.targetFrameRate = 60;

		if (Instance != null) { // Ensured only 1 exist
			Destroy(gameObject);
		} else {
			Instance = this;
			DontDestroyOnLoad(gameObject);
		}
	}

	/// <summary>
	/// In the editor, pressing the minus key clears the editor console by calling an internal
	/// editor type's static Clear method through reflection.
	/// </summary>
	void Update() {
		// Test only
		if (Input.GetKeyDown(KeyCode.Minus) && Application.isEditor) {
			System.Type logEntries = System.Type.GetType("UnityEditorInternal.LogEntries,UnityEditor.dll");
			System.Reflection.MethodInfo clearConsoleMethod = logEntries.GetMethod("Clear", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
			clearConsoleMethod.Invoke(null,null);
		}
	}

	/// <summary>
	/// Keeps the best result ever stored: stored 2 stars plus a new 1 stays 2. Any run with stars
	/// counts as another win, even a replay. A world of -1 means the current world.
	/// </summary>
	public void SaveLevelStats(int level, int percent, int stars, int world = -1) {
		if (world == -1) world = GetCurrentWorld();
		PlayerPrefs.SetInt(string.Format(LEVEL_STARS, world, level), GetStars(level, world) < stars ? stars : GetStars(level, world));
		PlayerPrefs.SetInt(string.Format(LEVEL_PERCENTS, world, level), GetPercent(level, world) < percent ? percent : GetPercent(level, world));
		if (stars > 0) {
			WinGamePlus();
		}
		PlayerPrefs.Save();
	}

	public void OpenToLevel(int toLevel) {
		// All PlayerPrefs are wiped first, settings included. The first toLevel-1 levels across
		// worlds, in order, are then stored as passed with 88 percent and 3 stars; toLevel 5 fills
		// levels 1 to 4 of world 1 if that world has at least 4 levels.
		PlayerPrefs.DeleteAll();
		toLevel -= 1;
		int opened = 0;
		for (int k = 1; k <= _base.worlds.Count; k++) {
			for (int i = 1; i <= _base.worlds[k-1].levels.Count; i++) {
				if (toLevel > opened) {
					SaveLevelStats(i, 88, 3, k);
					opened++;
				} else {
					// Logs the first level left closed; if every level fits, the loops end without
					// this warning.
					Debug.LogWarning(string.Format("Opened to {0} level of {1} world", i, k));
					return;
				}
			}
		}
	}

	public bool IsLevelOpen(int level) {
		// Level 1 of any world is always open; any other level opens once the previous level of
		// the current world has stars.
		if (level == 1) {
			return true;
		} else {
			return PlayerPrefs.GetInt(string.Format(LEVEL_STARS, GetCurrentWorld(), level - 1)) > 0;
		}
	}

	public int GetCurrentLevel() {
		if (!PlayerPrefs.HasKey(CURRENT_LEVEL)) {
			PlayerPrefs.SetInt(CURRENT_LEVEL, 1);
		}

		return PlayerPrefs.GetInt(CURRENT_LEVEL);
	}

	public void SetCurrentLevel(int level) {
		PlayerPrefs.SetInt(CURRENT_LEVEL, level);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Past the last level of a world, moves to level 1 of the next world; after the last level of
	/// the last world, the level and world stay.
	/// </summary>
	public void SetNextLevel() {
		// World and level numbers count from 1, so the world index is one less. This method reads
		// the level list from MainController's _base, not this object's.
		if (MainController.Instance._base.worlds[GetCurrentWorld() - 1].levels.Count > GetCurrentLevel()) {
			SetCurrentLevel(GetCurrentLevel() + 1);
		} else if (GetCurrentWorld() < MainController.Instance._base.worlds.Count) {
			SetCurrentLevel(1);
			SetCurrentWorld(GetCurrentWorld() + 1);
		}
	}

	public int GetLastOpenLevel() {
		// Scans levels 2 to 9 of the current world and returns the level before the first closed
		// one: if level 4 is closed, it returns 3. If 2 to 9 are all open, it returns 10 without
		// checking 10.
		for (int i = 2; i < 10; i++) {
			if (!IsLevelOpen(i)) 
				return i-1;
		}
		return 10;
	}

	public bool IsCompletedAllLevels() {
		// All levels count as completed once the last level of the last world has stars.
		return GetStars(_base.worlds[_base.worlds.Count - 1].levels.Count, _base.worlds.Count) > 0;
	}

	public bool IsNameSet() {
		return PlayerPrefs.HasKey(MY_NICKNAME);
	}

	public void SetNickName(string nickname) {
		PlayerPrefs.SetString(MY_NICKNAME, nickname);
		PlayerPrefs.Save();
	}

	public string GetNickName() {
		return PlayerPrefs.GetString(MY_NICKNAME);
	}

	public bool Rated() {
		return PlayerPrefs.GetInt(RATED) == 1; 
	}

	public void SetRated() {
		PlayerPrefs.SetInt(RATED, 1);
		PlayerPrefs.Save();
	}

	public bool IsAskingDisable() {
		return PlayerPrefs.GetInt(DISABLE_ASKING) == 1;
	}
	
	public void SetAskingDisable() {
		PlayerPrefs.SetInt(DISABLE_ASKING, 1);
		PlayerPrefs.Save();
	}

	public bool IsFirstPushing() {
		// Returns true only on the first call ever, storing -1 as a marker that later calls find.
		if (!PlayerPrefs.HasKey(FIRST_PUSHING)) {
			PlayerPrefs.SetInt(FIRST_PUSHING, -1);
			PlayerPrefs.Save();
			return true;
		}
		
		return false;
	}

	public bool AuthTried() {
		// The reverse of IsFirstPushing: false on the first call, true afterwards.
		if (!PlayerPrefs.HasKey(AUTH_TRY)) {
			PlayerPrefs.SetInt(AUTH_TRY, -1);
			PlayerPrefs.Save();
			return false;
		}
		
		return true;
	}

	#region Settings

	public bool MusicState() {
		// Music and sound default to on when never set.
		if (!PlayerPrefs.HasKey(MUSICS_STATE)) SetMusicState(true);
		return PlayerPrefs.GetInt(MUSICS_STATE) == 1;
	}
	
	public bool SoundState() {
		if (!PlayerPrefs.HasKey(SOUNDS_STATE)) SetSoundState(true);
		return PlayerPrefs.GetInt(SOUNDS_STATE) == 1;
	}
	
	/// <summary>
	/// Does not call Save, so the value persists only when a later PlayerPrefs.Save runs.
	/// </summary>
	public void SetMusicState(bool on) {
		PlayerPrefs.SetInt(MUSICS_STATE, on ? 1 : 0);
	}

	public void SetSoundState(bool on) {
		PlayerPrefs.SetInt(SOUNDS_STATE, on ? 1 : 0);
	}

	#endregion

	public void UnlockAll() {
		// Passes the first 99 levels through OpenToLevel, which also erases all other saved data.
		OpenToLevel(100);
	}

	public bool IsTutorialPassed(TutorialType tt) {
		return PlayerPrefs.GetInt(string.Format(TUTORIAL_PASSED, tt.ToString())) == 1;
	}

	public void SetTutorialPassed(TutorialType tt) {
		PlayerPrefs.SetInt(string.Format(TUTORIAL_PASSED, tt.ToString()), 1);
	}

	public int GetScore() {
		// Sums stored percents for worlds 0 to 9 and levels 0 to 99; missing keys read as 0, so
		// only levels stored in those ranges count.
		int tmp = 0;
		for (int k = 0; k < 10; k++) {
			for (int i = 0; i < 100; i++) {
				tmp += GetPercent(i, k);
			}
		}
		return tmp;
	}

	public int WinGamesCount() {
		return PlayerPrefs.GetInt(WIN_COUNT);
	}

	public void WinGamePlus() {
		PlayerPrefs.SetInt(WIN_COUNT, WinGamesCount() + 1);
	}

	public int GetStars(int level, int worldNum = -1) {
		// A worldNum of -1 means the current world.
		return PlayerPrefs.GetInt(string.Format(LEVEL_STARS, worldNum == -1 ? GetCurrentWorld() : worldNum, level));
	}

	public int GetPercent(int level) {
		return PlayerPrefs.GetInt(string.Format(LEVEL_PERCENTS, GetCurrentWorld(), level));
	}

	public int GetPercent(int level, int world) {
		return PlayerPrefs.GetInt(string.Format(LEVEL_PERCENTS, world, level));
	}

	public int GetCurrentWorld() {
		if (!PlayerPrefs.HasKey(CURRENT_WORLD)) {
			PlayerPrefs.SetInt(CURRENT_WORLD, 1);
		}
		return PlayerPrefs.GetInt(CURRENT_WORLD);
	}

	public void SetCurrentWorld(int world) {
		PlayerPrefs.SetInt(CURRENT_WORLD, world);
	}

	public int GetAllCollectedStars() {
		int tmp = 0;
		for (int k = 0; k < 10; k++) {
			for (int i = 0; i < 100; i++) {
				tmp += GetStars(i, k);
			}
		}
		return tmp;
	}

	public int GetCollectedStarsOnCurrentWorld() {
		int tmp = 0;
		for (int i = 0; i < 100; i++) {
			tmp += GetStars(i);
		}
		return tmp;
	}

	public bool IsAllLevelsCompletedInCurrentWorld() {
		// The current world counts as completed once its last level has stars.
		return GetStars(_base.worlds[GetCurrentWorld() - 1].levels.Count) > 0;
	}

	public bool IsFirstPlaying() {
		// True only on the first call; the marker key is set but not saved here.
		if (!PlayerPrefs.HasKey(PLAYED)) {
			PlayerPrefs.SetInt(PLAYED, 1);
			return true;
		} else {
			return false;
		}
	}

	public bool IsCountrySent() {
		// The first call returns false and marks the country as sent, so every later call returns
		// true.
		if (PlayerPrefs.HasKey(COUNTRY_SENT)) {
			return true;
		} else {
			PlayerPrefs.SetInt(COUNTRY_SENT, 1);
			return false;
		}
	}

	public int GetGamesCount() {
		return PlayerPrefs.GetInt(GAMES_COUNT);
	}
	
	public void GamesCountPlus() {
		PlayerPrefs.SetInt(GAMES_COUNT, GetGamesCount() + 1);
		// && binds tighter than ||, so this logs at 10, 20, 30 and 40 games, then at every
		// multiple of 50.
		if (GetGamesCount() < 50 && GetGamesCount() % 10 == 0 || GetGamesCount() >= 50 && GetGamesCount() % 50 == 0) {
			AnalManager.Instance.LogEvent(EventCategory.Game, EventAction.GamesCount, GetGamesCount().ToString());
		}
	}

	public string GetCurrentLang() {
		if (!PlayerPrefs.HasKey(CURRENT_LANG)) {
			// Russian, Ukrainian and Belarusian systems default to RU and all others to EN, stored
			// as the enum name.
			if (Application.systemLanguage == SystemLanguage.Russian ||
			    Application.systemLanguage == SystemLanguage.Ukrainian ||
			    Application.systemLanguage == SystemLanguage.Belarusian) {
				SetCurrentLang(LangCode.RU);
			} else {
				SetCurrentLang(LangCode.EN);
			}
			
		}
		return PlayerPrefs.GetString(CURRENT_LANG);
	}

	public void SetCurrentLang(LangCode lang) {
		PlayerPrefs.SetString(CURRENT_LANG, lang.ToString());
	}

}
