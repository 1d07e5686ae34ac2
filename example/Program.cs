/*
 * Drives the game from typed lines. Build registers three scene builders and makes the sound,
 * drop, star and level prefabs. Run then hands each line to Do until input ends or a line reads
 * quit, and after every line, even an empty or unknown one, calls Player.Wait(0.5f) and Report.
 * Build has to run before Run, because the scene builders read the prefab fields it fills. Every
 * builder starts with Managers, which makes the managers object only while SaveManager.Instance is
 * null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The host's part: builds the scenes Ask, Main and Gameplay as their scene files would, then passes typed
/// commands on as input and prints the scene and the texts that change.
/// </summary>
public static class Program {

	static GameObject soundPrefab, dropPrefab, starPrefab;
	/// <summary>
	/// The text last printed for each TextMesh, keyed by object; a scene change clears it so each
	/// text of the new scene is printed once.
	/// </summary>
	static readonly Dictionary<TextMesh, string> shown = new Dictionary<TextMesh, string>();
	/// <summary>
	/// Run resets this to null so the first Report after Player.Start prints the name of the loaded
	/// scene.
	/// </summary>
	static string scene;

	public static void Main () {
		Build();
		Run(Console.In);
	}

	/// <summary>
	/// Registers the scenes and makes the prefabs, the level prefabs through the project's own editor calls.
	/// </summary>
	public static void Build () {
		Player.AddScene("Ask", Ask);
		Player.AddScene("Main", MainMenu);
		Player.AddScene("Gameplay", Gameplay);

		soundPrefab = Player.Prefab("sound");
		soundPrefab.AddComponent<AudioSource>();
		dropPrefab = Player.Prefab("drop");
		dropPrefab.AddComponent<Rigidbody>();
		dropPrefab.AddComponent<Drop>().force = 300;
		Make("drop_mesh", dropPrefab).AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material { name = "drop" } };
		starPrefab = Player.Prefab("star");
		starPrefab.AddComponent<Star>().rotateSpeed = 2;

		// Steps counts LevelProps.step units per channel, so Steps(2, 4, 9) is (2, 4, 9) times
		// step; Sea has three parts, so Level gives it a help part.
		Level("Sea", Steps(0, 0, 7), Steps(2, 4, 9), Steps(1, 1, 8));
		Level("Leaf", Steps(0, 6, 0), Steps(5, 3, 0));
		Level("Apple", Steps(8, 0, 0));
	}

	public static void Run (TextReader input) {
		scene = null;
		Player.Start();
		// The loop starts from an empty line, so one Report shows the start scene before any input
		// is read; a null from ReadLine or a line trimming to quit ends it without reaching Do.
		for (string line = ""; line != null && line.Trim() != "quit"; line = input.ReadLine()) {
			Do(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
			Player.Wait(0.5f);
			Report();
		}
		PlayerPrefs.Save();
	}

	static void Do (string[] words) {
		if (words.Length == 0) {
			return;
		}
		switch (words[0]) {
		case "click":
			// Cases read their words by index, so too few words throw IndexOutOfRangeException,
			// which nothing here catches; Find takes the first live object with exactly that name.
			GameObject target = GameObject.Find(words[1]);
			if (target == null) {
				Console.WriteLine("no " + words[1] + " here");
			} else {
				Player.Click(target);
			}
			break;
		case "drag":
			Player.Drag(Number(words[1]), Number(words[2]), Number(words[3]), Number(words[4]));
			break;
		case "wait":
			Player.Wait(Number(words[1]));
			break;
		case "call":
			// The part before the first dot names the type and the part after the last dot the
			// method, so A.B.C means type A, method C; the remaining words are the arguments.
			Call(words[1].Split('.'), words.Skip(2).ToArray());
			break;
		default:
			Console.WriteLine("commands: click NAME, drag X1 Y1 X2 Y2, wait SECONDS, call TYPE.METHOD ARGS..., quit");
			break;
		}
	}

	static float Number (string word) {
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Calls a public method on the first component of the type in the scene, as the inspector's buttons do.
	/// </summary>
	static void Call (string[] name, string[] args) {
		// The name must be a full type name in the assembly holding SaveManager; an unknown name
		// gives null and the call prints that nothing is here.
		Type type = typeof(SaveManager).Assembly.GetType(name[0]);
		UnityEngine.Object component = type == null ? null : UnityEngine.Object.FindObjectOfType(type);
		// The first public method of that name whose count fits: for M(int a, int b = 3) one or
		// two words match, none or three do not; argument types are not checked.
		MethodInfo method = type == null ? null : type.GetMethods().FirstOrDefault(m => m.Name == name[name.Length - 1]
			&& m.GetParameters().Count(p => !p.IsOptional) <= args.Length && args.Length <= m.GetParameters().Length);
		if (component == null || method == null) {
			Console.WriteLine("no " + string.Join(".", name) + " here");
			return;
		}
		// Parameters without a word take their default; the rest go through Enum.Parse or
		// Convert.ChangeType, so a word that does not convert throws here, outside the try below.
		object[] values = method.GetParameters().Select((p, i) => i >= args.Length ? p.DefaultValue
			: p.ParameterType.IsEnum ? Enum.Parse(p.ParameterType, args[i])
			: Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
		try {
			// Exceptions from inside the method arrive wrapped in TargetInvocationException and
			// only the inner one is printed; a null non-void result prints an empty line.
			object result = method.Invoke(component, values);
			if (method.ReturnType != typeof(void)) {
				Console.WriteLine(result);
			}
		} catch (TargetInvocationException e) {
			Console.WriteLine(e.InnerException);
		}
	}

	static void Report () {
		// Reloading the same scene prints no header and keeps old entries, but its TextMesh
		// objects are new keys, since UnityEngine.Object.Equals compares references, so their
		// texts print again.
		if (scene != Application.loadedLevelName) {
			scene = Application.loadedLevelName;
			shown.Clear();
			Console.WriteLine("[" + scene + "]");
		}
		foreach (TextMesh text in UnityEngine.Object.FindObjectsOfType<TextMesh>()) {
			string before;
			if (!shown.TryGetValue(text, out before) || before != text.text) {
				shown[text] = text.text;
				Console.WriteLine(text.name + ": " + text.text);
			}
		}
	}

	static GameObject Make (string name, GameObject parent = null) {
		GameObject g = new GameObject(name);
		g.transform.parent = parent == null ? null : parent.transform;
		return g;
	}

	static TextMesh Text (string name, GameObject parent, string key, string text = "") {
		GameObject g = Make(name, parent);
		g.AddComponent<MeshRenderer>();
		TextMesh mesh = g.AddComponent<TextMesh>();
		mesh.text = text;
		mesh.fontSize = 48;
		g.AddComponent<TextTranslationScript>().key = key;
		return mesh;
	}

	static Button Btn (string name, GameObject parent, ButtonActionType action, string key = null) {
		GameObject g = Make(name, parent);
		g.AddComponent<SpriteRenderer>();
		g.AddComponent<BoxCollider2D>();
		Button button = g.AddComponent<Button>();
		button.action = action;
		if (key != null) {
			Text(name + "_text", g, key);
		}
		return button;
	}

	static Color Steps (int r, int g, int b) {
		return new Color(r * LevelProps.step, g * LevelProps.step, b * LevelProps.step);
	}

	/// <summary>
	/// A level prefab: its model is child 0; a third part is a help part that follows the first.
	/// </summary>
	static void Level (string name, params Color[] parts) {
		GameObject root = Player.Prefab(name);
		GameObject model = Make("model", root);
		model.tag = "Model";
		model.AddComponent<Collider>();
		model.AddComponent<MeshRenderer>().sharedMaterials = parts.Select((c, i) => new Material { name = name + i, color = c }).ToArray();
		LevelProps level = root.AddComponent<LevelProps>();
		level.SetAutomaticly();
		level.distance = 0.2f;
		// A three-part level keeps the first two entries of materials and pairs entry 0 with entry
		// 2 as help materials, leaving materialsCount 2; this reads materials[2], so
		// SetAutomaticly must have filled three entries.
		if (parts.Length > 2) {
			level.helpMaterialsCount = 1;
			level.helpMaterialsFrom[0] = level.materials[0];
			level.helpMaterialsTo[0] = level.materials[2];
			level.differents[0] = 2;
			level.materials = level.materials.Take(2).ToArray();
			level.materialsCount = 2;
		}
		level.SetButtonColors();
		level.SaveChanges();
		Player.AddResource("Prefabs/All", root);
	}

	/// <summary>
	/// The managers object, made by whichever scene starts first; SaveManager keeps it.
	/// </summary>
	static void Managers () {
		if (SaveManager.Instance != null) {
			return;
		}
		GameObject managers = Make("managers");
		// SaveManager is added first because AddComponent runs Awake at once, and Lang's Awake
		// below already calls SaveManager.Instance.GetCurrentLang.
		SaveManager save = managers.AddComponent<SaveManager>();
		SoundManager sound = managers.AddComponent<SoundManager>();
		sound.clips = Enum.GetNames(typeof(SoundType)).Select(n => new AudioClip { name = n.ToLower(), length = 0.5f }).ToArray();
		sound.mainTheme = new AudioClip { name = "main_theme", length = 120 };
		sound.gameplayTheme = new AudioClip { name = "gameplay_theme", length = 120 };
		sound.soundPrefab = soundPrefab;
		managers.AddComponent<AdsManager>();
		managers.AddComponent<AnalManager>();
		managers.AddComponent<LeaderboardManager>();
		// Lang.GetCurrentFont indexes this array by the LangCode value, so each LangCode needs a
		// font at its position.
		managers.AddComponent<Lang>().fonts = new[] { new Font("latin"), new Font("cyrillic") };
		managers.AddComponent<NavigationManager>();
		LevelsBase levels = managers.AddComponent<LevelsBase>();
		levels.levelsInWorld = 2;
		levels.AutoFill();
		levels.AutoSetting();
		levels.PushInWorlds();
		save._base = levels;
		managers.AddComponent<GoogleAnalyticsV4>();
		managers.AddComponent<AudioSource>();
	}

	static void Ask () {
		Managers();
		AskManager ask = Make("ask").AddComponent<AskManager>();
		ask.shadow = Make("shadow", ask.gameObject);
		Text("question", null, "ask_question");
		Btn("btn_yes", null, ButtonActionType.IHave18, "ask_yes");
		Btn("btn_no", null, ButtonActionType.IDontHave18, "ask_no");
		Btn("btn_dont_ask", null, ButtonActionType.DontAsk, "ask_dont_ask");
	}

	static void MainMenu () {
		Managers();
		Text("title", null, "menu_title");
		Text("score_label", null, "menu_score");
		TextMesh score = Text("score", null, "");
		score.gameObject.AddComponent<Score>().txt = score;
		for (int i = 1; i <= 2; i++) {
			// Play buttons carry levels 1 and 2; Button loads Gameplay only when
			// SaveManager.IsLevelOpen accepts the level, otherwise the click does nothing.
			Btn("btn_play_" + i, null, ButtonActionType.SelectLevel).level = i;
		}
		Btn("btn_music", null, ButtonActionType.Music, "menu_music");
		Btn("btn_sound", null, ButtonActionType.SoundFX, "menu_sound");
		Btn("btn_unlock", null, ButtonActionType.UnlockAll, "menu_unlock");
		Btn("btn_clear", null, ButtonActionType.ClearPrefs, "menu_clear");
		Btn("btn_language", null, ButtonActionType.ChangeLanguage, "menu_language");
		Btn("btn_leaderboard", null, ButtonActionType.Leaderboard, "menu_leaderboard");
		GameObject list = Make("list");
		for (int i = 1; i <= 20; i++) {
			Make("row_" + i, list);
		}
		Make("scroll").AddComponent<Scroll>().scrollObject = list.transform;
	}

	static void Gameplay () {
		Managers();
		Make("background").AddComponent<SpriteRenderer>().gameObject.AddComponent<DinamicBackground>();
		MainController main = Make("game").AddComponent<MainController>();
		main.rotateSpeed = 1;
		main._base = SaveManager.Instance._base;
		main.colors = new[] { new Color(1, 0, 0), new Color(0, 1, 0), new Color(0, 0, 1) };
		main.dropPrefab = dropPrefab;
		main.starPrefab = starPrefab;

		main.panel = Make("panel");
		main.startButton = Btn("btn_start", main.panel, ButtonActionType.StartLevel);
		// The inner sprite is added before the label so it becomes child 0, the child whose
		// SpriteRenderer Button.ChangeColor recolours.
		Make("btn_start_inner", main.startButton.gameObject).AddComponent<SpriteRenderer>();
		Text("btn_start_text", main.startButton.gameObject, "game_start");
		main.levelName = Text("level_name", main.panel, "");

		main.upButtons = Make("up_buttons");
		string[] colorNames = { "btn_red", "btn_green", "btn_blue" };
		main.buttons = new Button[3];
		for (int i = 0; i < 3; i++) {
			// Red_plus + i gives Red_plus, Green_plus and Blue_plus for i = 0, 1, 2, matching the
			// colors above; Button turns the action back into i with action - Red_plus.
			main.buttons[i] = Btn(colorNames[i], main.upButtons, ButtonActionType.Red_plus + i);
			main.buttons[i].bar = Make(colorNames[i] + "_bar", main.buttons[i].gameObject).transform;
		}
		main.changePartButton = Btn("btn_change_part", main.upButtons, ButtonActionType.ChangePart, "game_change_part").gameObject;
		main.changePartButton.GetComponent<BoxCollider2D>().enabled = false;
		Btn("btn_reset", main.upButtons, ButtonActionType.ResetCurrentColor, "game_reset");
		Btn("btn_accept", main.upButtons, ButtonActionType.Accept, "game_accept");

		main.wonButtons = Make("won_buttons");
		Btn("btn_next", main.wonButtons, ButtonActionType.NextLevel, "game_next");
		Btn("btn_restart", main.wonButtons, ButtonActionType.Restart, "game_restart");
		main.loseButtons = Make("lost_buttons");
		Btn("btn_retry", main.loseButtons, ButtonActionType.Restart, "game_restart");
		Btn("btn_menu", main.loseButtons, ButtonActionType.GoToMainMenu, "game_menu");
		main.buttonBack = Btn("btn_back", null, ButtonActionType.GoToMainMenu, "game_menu").gameObject;
		main.debugClrs = new[] { Text("debug_red", null, ""), Text("debug_green", null, ""), Text("debug_blue", null, ""), Text("debug_percent", null, "") };

		Result result = Make("result").AddComponent<Result>();
		Func<string, SpriteRenderer> sprite = n => Make(n, result.gameObject).AddComponent<SpriteRenderer>();
		result.c_back_half = sprite("c_back_half");
		result.c_full = sprite("c_full");
		result.c_half = sprite("c_half");
		result.c_half2 = sprite("c_half2");
		result.c_back_half2 = sprite("c_back_half2");
		result.c_half_help = sprite("c_half_help");
		result.start_shadow = sprite("start_shadow");
		result.toPaint = new[] { sprite("result_back") };
		result.marks = new[] { Make("mark_bronze", result.gameObject).transform, Make("mark_silver", result.gameObject).transform, Make("mark_gold", result.gameObject).transform };
		result.wonButtons = main.wonButtons.transform;
		result.loseButtons = main.loseButtons.transform;
		result.starPrefab = starPrefab;
		result.colorBr = new Color(0.8f, 0.5f, 0.2f);
		result.colorSl = new Color(0.75f, 0.75f, 0.75f);
		result.colorGl = new Color(1, 0.84f, 0);
		result.percentsText = Text("percent", result.gameObject, "");
		result.withTween = true;
		main.resultObject = result;

		Tutorial tutorial = Make("tutorial").AddComponent<Tutorial>();
		tutorial.text1 = Text("tutorial_up", tutorial.gameObject, "");
		tutorial.text2 = Text("tutorial_down", tutorial.gameObject, "");
		// Each tutorial text ends at the flag its button sets in Button.OnMouseUpAsButton:
		// PushedStart, PushedPlus for any colour plus, PushedAccept and PushedChangePart.
		tutorial.tutProps = new[] {
			new TutorialProp { tutType = TutorialType.Main, texts = new[] {
				new TutorialText { text = "tut_start", flagToOff = TutorialFlagType.PushedStart },
				new TutorialText { text = "tut_plus", flagToOff = TutorialFlagType.PushedPlus, upText = true },
				new TutorialText { text = "tut_accept", flagToOff = TutorialFlagType.PushedAccept, upText = true } } },
			new TutorialProp { tutType = TutorialType.TwoColors, texts = new[] {
				new TutorialText { text = "tut_change_part", flagToOff = TutorialFlagType.PushedChangePart, upText = true } } } };
	}
}
