/*
 * Runs one color-matching level. Start reads the saved world and level, then spawns two copies of
 * the level's model: obj, which the player paints, and objTrue, which is hidden at zero scale and
 * whose material colors are the target. Color buttons call AddColor, which raises one channel of
 * the selected material in fixed steps up to a cap. Each change goes into currentColors and then
 * out to the tweened materials, the derived helper materials and the button bars. StartLevel turns
 * every color black and enables part switching. Accept scores currentColors against the target,
 * rescales that against the score of an all-black model, awards stars, saves the stats and shows
 * both models side by side.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class MainController : MonoBehaviour 
{
	public static MainController Instance;
	public float rotateSpeed;
	public float distancePlus;
	public float scalePlus;
	public LevelsBase _base;
	public Button[] buttons;
	public Button startButton;
	public GameObject panel;
	public GameObject wonButtons;
	public GameObject loseButtons;
	public GameObject upButtons;
	public GameObject changePartButton;
	public GameObject buttonBack;
	public GameObject helpObject;
	public TextMesh levelName;
	public bool started;
	public GameObject dropPrefab;
	public GameObject starPrefab;
	public Color[] colors;
	public Result resultObject;
	public TextMesh[] debugClrs;
	[HideInInspector]
	public LevelProps levelProps;
	[HideInInspector]
	public MeshRenderer objMeshRenderer;
	[HideInInspector]
	public MeshRenderer objTrueMeshRenderer;
	[HideInInspector]
	public string shareText = string.Empty;

	private int currentLevel;
	private int currentWorld;
	/// <summary>
	/// Position within levelProps.materialsNums. This is not a material index. currentMaterialNum
	/// holds the material index it maps to.
	/// </summary>
	private int currentMaterialArrayNum;
	private int currentMaterialNum;
	private GameObject obj;
	private GameObject objTrue;
	/// <summary>
	/// One entry per material of obj, in material order. This is the player's working color, and
	/// the tweens push it onto the renderer.
	/// </summary>
	private List<Color> currentColors;
	/// <summary>
	/// Material indexes whose colors are derived by RefreshHelpColors. They are left out of every
	/// score average.
	/// </summary>
	private List<int> ignoreMats;
	/// <summary>
	/// Target colors, read from objTrue's materials at spawn. Nothing writes to those materials
	/// afterwards.
	/// </summary>
	private Material[] mats;
	private bool rotateBoth;
	private Vector3 startFigurePos = new Vector3(0, 0.2f, 0);
	private float distance = 0.4f;
	private float smallScale = 0.7f;
	private float startAngleY;
	private float startMousePosX;
	private bool scrollStarted;
	/// <summary>
	/// The per-channel cap is exactly ten steps, so a channel is full after ten additions.
	/// </summary>
	private const float maxColorValue = 0.3921568627f;
	private const float step = 0.0392156862f;
	public List<GameObject> drops = new List<GameObject>();
		
	void Awake()
	{
		Instance = this;
	}

	void CheckAds()
	{
		int freqNumber = 2;
		// GamesCountPlus runs first, so the count includes this game. A count of 4 shows an
		// interstitial and a count of 5 does not.
		if (SaveManager.Instance.GetGamesCount() % freqNumber == 0)
		{
			AdsManager.Instance.ShowInterstitle();
		}
	}

	void Start()
	{
		SaveManager.Instance.GamesCountPlus();
		CheckAds();
		currentLevel = SaveManager.Instance != null ? SaveManager.Instance.GetCurrentLevel() : 1;
		currentWorld = SaveManager.Instance != null ? SaveManager.Instance.GetCurrentWorld() : 1;
		currentColors = new List<Color>();
		resultObject.transform.localScale = Vector3.zero;
		// Saved world and level numbers start at 1, so each is reduced by one to index the arrays.
		levelProps = _base.worlds[currentWorld - 1].levels[currentLevel - 1];
		InitLevel();
		startButton.ChangeColor(levelProps.colorForButton1, levelProps.colorForButton2);
		Tutorial.I.StartTutorial();
		if (!Tutorial.I.TutorialNow())
		{
			levelName.text = Lang.ins.GetName(_base.worlds[currentWorld - 1].levels[currentLevel - 1].levelName);
		}

		SoundManager.Instance.MusicVolumeSmooth(true);
	}

	void ShowDebug()
	{
		// Debug readout of current and target channels in whole steps. A red of 0.196 displays as
		// 5.
		debugClrs[0].text = Mathf.RoundToInt(currentColors[currentMaterialNum].r / step) + "/" + Mathf.RoundToInt(levelProps.materials[currentMaterialArrayNum].color.r / step);
		debugClrs[1].text = Mathf.RoundToInt(currentColors[currentMaterialNum].g / step) + "/" + Mathf.RoundToInt(levelProps.materials[currentMaterialArrayNum].color.g / step);
		debugClrs[2].text = Mathf.RoundToInt(currentColors[currentMaterialNum].b / step) + "/" + Mathf.RoundToInt(levelProps.materials[currentMaterialArrayNum].color.b / step);
		
		float rPercent = 0;
		float gPercent = 0;
		float bPercent = 0;
		int allPercent = 0;
		for (int i = 0; i < mats.Length; i++)
		{
			if (ignoreMats.Contains(i))
				continue;
			rPercent = (Mathf.Abs(maxColorValue - Mathf.Abs(currentColors[i].r - mats[i].color.r)) / maxColorValue) * 100;
			gPercent = (Mathf.Abs(maxColorValue - Mathf.Abs(currentColors[i].g - mats[i].color.g)) / maxColorValue) * 100;
			bPercent = (Mathf.Abs(maxColorValue - Mathf.Abs(currentColors[i].b - mats[i].color.b)) / maxColorValue) * 100;
			allPercent += Mathf.RoundToInt((rPercent + gPercent + bPercent) / 3);
		}
		// This is integer division before rounding, so 245 summed over 3 materials gives 81.
		allPercent = Mathf.RoundToInt(allPercent / (mats.Length - ignoreMats.Count));

		float startPercent = CalculateStartPercent();
		allPercent = Mathf.RoundToInt(((allPercent - startPercent) / (100f - startPercent)) * 100f);

		debugClrs[3].text = allPercent.ToString();
	}

	void Update()
	{
		ShowDebug();
		// Before StartLevel the unpainted model spins on its own each frame.
		if (obj != null && !started)
		{
			obj.transform.Rotate(0, rotateSpeed, 0);
		}
		if (rotateBoth)
		{
			// After Accept the player model spins at twice the speed, and the reference copy takes
			// the negated yaw so the two mirror each other.
			obj.transform.rotation = Quaternion.Euler(0, obj.transform.rotation.eulerAngles.y + 2 * rotateSpeed, 0);
			objTrue.transform.rotation = Quaternion.Euler(0, -obj.transform.rotation.eulerAngles.y, 0);
		}
		RotCheck();
	}

	void InitLevel()
	{
		obj = Instantiate(levelProps.gameObject, startFigurePos, Quaternion.identity) as GameObject;
		objMeshRenderer = obj.transform.GetChild(0).GetComponent<MeshRenderer>();
		objTrue = Instantiate(levelProps.gameObject, startFigurePos, Quaternion.identity) as GameObject;
		objTrueMeshRenderer = objTrue.transform.GetChild(0).GetComponent<MeshRenderer>();
		objTrue.transform.localScale = Vector3.zero;
		// The target colors come from the copy that stays hidden and untouched.
		mats = objTrueMeshRenderer.materials;
		ignoreMats = new List<int>();
		for (int i = 0; i < levelProps.helpMaterialsCount; i++)
		{
			ignoreMats.Add(levelProps.helpMaterialsNumsTo[i]);
		}
		FillColors();
		RefreshHelpColors();

		FindObjectOfType<DinamicBackground>().ChangeColor(levelProps.backgroundColor);
	}

	public void AddColor(int colorNum)
	{
		float[] cols = new float[3];
		// The array starts as all zeros, so the chosen channel always gets one step. The next
		// three lines zero any channel that already sits at the cap, which makes presses on a full
		// channel do nothing.
		cols[colorNum] = cols[colorNum] < maxColorValue ? step : 0;
		cols[0] = currentColors[currentMaterialNum].r >= maxColorValue ? 0 : cols[0];
		cols[1] = currentColors[currentMaterialNum].g >= maxColorValue ? 0 : cols[1];
		cols[2] = currentColors[currentMaterialNum].b >= maxColorValue ? 0 : cols[2];

		if (cols[colorNum] > 0)
		{
			CreateDrop(colorNum);
			// Pitch uses the channel value before this addition. A red of 0.196 plays at 1.196.
			float pitch = colorNum == 0 ? currentColors[currentMaterialNum].r : colorNum == 1 ? currentColors[currentMaterialNum].g : currentColors[currentMaterialNum].b;
			SoundManager.Instance.PlaySound(SoundType.Drop, 0.6f, 1 + pitch);
		}

		currentColors[currentMaterialNum] += new Color(cols[0], cols[1], cols[2]);
		RefreshModelColors();
		RefreshButtons();
		// This must run after the edit so helper materials follow the material just changed.
		RefreshHelpColors();
	}

	void RefreshModelColors()
	{
		for (int i = 0; i < objMeshRenderer.materials.Length; i++)
		{
			HOTween.To(objMeshRenderer.materials[i], 0.3f, "color", currentColors[i]);
		}
	}

	void RefreshHelpColors()
	{
		for (int i = 0; i < levelProps.helpMaterialsCount; i++)
		{
			// Each helper is its source color plus half of differents × step on every channel.
			// With differents = 2, each channel is one step brighter than the source.
			currentColors[levelProps.helpMaterialsNumsTo[i]] = currentColors[levelProps.helpMaterialsNumsFrom[i]] + 
				new Color((levelProps.differents[i] * step) / 2f, (levelProps.differents[i] * step) / 2f, (levelProps.differents[i] * step) / 2f);
		}
		RefreshModelColors();
	}

	void RefreshButtons()
	{
		// Each bar shows the remaining headroom as a percentage. A channel at 4 steps gives (10 −
		// 4) / 10 × 100 = 60.
		buttons[0].UpdateColorBar(((maxColorValue - currentColors[currentMaterialNum].r) / maxColorValue) * 100);
		buttons[1].UpdateColorBar(((maxColorValue - currentColors[currentMaterialNum].g) / maxColorValue) * 100);
		buttons[2].UpdateColorBar(((maxColorValue - currentColors[currentMaterialNum].b) / maxColorValue) * 100);
		if (currentColors[currentMaterialNum].r >= maxColorValue)
		{
			buttons[0].DisableColorButton();
		}
		else
		{
			buttons[0].EnableColorButton();
		}
		if (currentColors[currentMaterialNum].g >= maxColorValue)
		{
			buttons[1].DisableColorButton();
		}
		else
		{
			buttons[1].EnableColorButton();
		}
		if (currentColors[currentMaterialNum].b >= maxColorValue)
		{
			buttons[2].DisableColorButton();
		}
		else
		{
			buttons[2].EnableColorButton();
		}
	}

	void RotCheck()
	{
		if (Input.GetMouseButtonDown(0))
		{
			// Only presses between the bottom quarter and the top quarter of the screen begin a
			// drag, so presses near the edges do not rotate the model.
			if (Input.mousePosition.y > Screen.height / 4f && Input.mousePosition.y < Screen.height - Screen.height / 4f)
			{
				scrollStarted = true;
				startAngleY = obj.transform.rotation.eulerAngles.y;
				startMousePosX = Input.mousePosition.x;
			}
		}
		if (Input.GetMouseButton(0) && scrollStarted)
		{
			if (Mathf.Abs(startMousePosX - Input.mousePosition.x) > 100)
			{
				Tutorial.I.SetFlag(TutorialFlagType.Swipe);
			}
			// Four pixels of drag equal one degree. Dragging 200 px to the left adds 50° to the
			// yaw captured at press time.
			obj.transform.rotation = Quaternion.Euler(0, startAngleY  + ((startMousePosX - Input.mousePosition.x) / 4f), 0);
			objTrue.transform.rotation = Quaternion.Euler(0, -obj.transform.rotation.eulerAngles.y, 0);
		}
		if (Input.GetMouseButtonUp(0) && scrollStarted)
		{
			scrollStarted = false;
		}
	}

	public void StartLevel()
	{
		levelName.text = string.Empty;
		TweenParms paramsObject = new TweenParms().Prop("localPosition", new Vector3(0, -4, 0)).Ease(EaseType.EaseOutQuint);
		HOTween.To(panel.transform, 1f, paramsObject);
		ResetColor();
		started = true;
		// This selects the first part in the level's list, since currentMaterialArrayNum is still
		// 0 at this point.
		currentMaterialNum = levelProps.materialsNums[currentMaterialArrayNum];
		HOTween.To(upButtons.transform, 1f, new TweenParms().Prop("localPosition", new Vector3(0, 4.5f, 0)).Ease(EaseType.EaseOutQuint));
		changePartButton.GetComponent<BoxCollider2D>().enabled = true;
	}

	void FillColors()
	{
		currentColors.Clear();
		foreach (Material mat in objMeshRenderer.materials)
		{
			currentColors.Add(mat.color);
		}
	}

	public void ChangePart()
	{
		if (!started || rotateBoth)
			return;
		// Cycles through the parts and wraps to the first. With materialsCount = 3 the order is 0,
		// 1, 2, 0.
		currentMaterialArrayNum = currentMaterialArrayNum + 1 < levelProps.materialsCount ? currentMaterialArrayNum + 1 : 0;
		currentMaterialNum = levelProps.materialsNums[currentMaterialArrayNum];
		if (levelProps.materialsCount > 1)
		{
			// The flash and the button lock run only when there is more than one part to switch
			// between.
			StartCoroutine(BlickPart());
			StartCoroutine(DisableDropButtons(0.5f));
		}
	}

	/// <summary>
	/// Flashes the newly selected material, and every helper fed from it, to grey for 0.2 s and
	/// then tweens each back. Colors are captured before their tweens begin.
	/// </summary>
	IEnumerator BlickPart()
	{
		Color startColor = objMeshRenderer.materials[currentMaterialNum].color;
		List<Color> startColors = new List<Color>();
		HOTween.To(objMeshRenderer.materials[currentMaterialNum], 0.2f, "color", new Color(0.6f, 0.6f, 0.6f));
		for (int i = 0; i < levelProps.helpMaterialsNumsFrom.Length; i++)
		{
			if (levelProps.helpMaterialsNumsFrom[i] == currentMaterialNum && levelProps.helpMaterialsNumsFrom[i] != levelProps.helpMaterialsNumsTo[i])
			{
				startColors.Add(objMeshRenderer.materials[levelProps.helpMaterialsNumsTo[i]].color);
				HOTween.To(objMeshRenderer.materials[levelProps.helpMaterialsNumsTo[i]], 0.2f, "color", new Color(0.6f, 0.6f, 0.6f));
			}
		}
		yield return new WaitForSeconds(0.2f);
		HOTween.To(objMeshRenderer.materials[currentMaterialNum], 0.2f, "color", startColor);
		for (int i = 0; i < levelProps.helpMaterialsNumsFrom.Length; i++)
		{
			if (levelProps.helpMaterialsNumsFrom[i] == currentMaterialNum && levelProps.helpMaterialsNumsFrom[i] != levelProps.helpMaterialsNumsTo[i])
			{
				// Helpers are restored in the same loop order in which they were queued, so taking
				// the front of the list pairs each one with its own saved color.
				HOTween.To(objMeshRenderer.materials[levelProps.helpMaterialsNumsTo[i]], 0.2f, "color", startColors[0]);
				startColors.Remove(startColors[0]);
			}
		}
		RefreshButtons();
	}

	void ResetColor()
	{
		for (int i = 0; i < currentColors.Count; i++)
		{
			// Every material, helpers included, starts black, which is also the baseline that
			// CalculateStartPercent scores.
			currentColors[i] = new Color(0, 0, 0);
			HOTween.To(objMeshRenderer.materials[i], 0.5f, "color", currentColors[i]);
		}
		TweenParms param = new TweenParms().Prop("localRotation", new Vector3(0, 0, 0)).Ease(EaseType.EaseOutQuint);
		HOTween.To(obj.transform, 1f, param);
	}

	public void ResetCurrentColor()
	{
		currentColors[currentMaterialNum] = new Color(0,0,0);
		RefreshButtons();
		RefreshModelColors();
		RefreshHelpColors();
	}

	public void Accept()
	{
		// These fields accumulate, starting from 0.4 and 0.7, so each call moves the models
		// farther apart and scales them up.
		distance += levelProps.distance;
		smallScale += levelProps.scalePlus;
		objTrue.transform.localPosition = new Vector3(distance, -0.1f, 0);
		HOTween.To(obj.transform, 1f, new TweenParms().Prop("localPosition", new Vector3(-distance, -0.1f, 0)).Prop("localScale", new Vector3(smallScale, smallScale, smallScale)).Ease(EaseType.EaseOutSine));
		// The negative x scale mirrors the reference copy.
		HOTween.To(objTrue.transform, 1f, new TweenParms().Prop("localScale", new Vector3(-smallScale, smallScale, smallScale)).Ease(EaseType.EaseOutSine));

		// Folds the child mesh's yaw into the parent and zeroes it on the child, so the parent
		// rotation set by Update drives the whole visible turn.
		obj.transform.localRotation = Quaternion.Euler(0, (obj.transform.localRotation.eulerAngles.y + objMeshRenderer.transform.localRotation.eulerAngles.y), 0);
		objMeshRenderer.transform.localRotation = Quaternion.Euler(objMeshRenderer.transform.localRotation.eulerAngles.x, 0, objMeshRenderer.transform.localRotation.eulerAngles.z);

		objTrue.transform.localRotation = Quaternion.Euler(0, -obj.transform.localRotation.eulerAngles.y, 0);
		objTrueMeshRenderer.transform.localRotation = Quaternion.Euler(objTrueMeshRenderer.transform.localRotation.eulerAngles.x, 0, objTrueMeshRenderer.transform.localRotation.eulerAngles.z);

		rotateBoth = true;
		HOTween.To(upButtons.transform, 1f, new TweenParms().Prop("localPosition", new Vector3(0, 6f, 0)).Ease(EaseType.EaseOutQuint));
		TweenParms paramsObject = new TweenParms().Prop("localPosition", new Vector3(0, -6, 0)).Ease(EaseType.EaseInQuint);
		HOTween.To(panel.transform, 1f, paramsObject);

		float rPercent = 0;
		float gPercent = 0;
		float bPercent = 0;
		int allPercent = 0;
		for (int i = 0; i < mats.Length; i++)
		{
			if (ignoreMats.Contains(i))
				continue;
			// Closeness per channel is (cap − |current − target|) / cap × 100. A target of 5 steps
			// against a current of 3 steps scores 80.
			rPercent = (Mathf.Abs(maxColorValue - Mathf.Abs(currentColors[i].r - mats[i].color.r)) / maxColorValue) * 100;
			gPercent = (Mathf.Abs(maxColorValue - Mathf.Abs(currentColors[i].g - mats[i].color.g)) / maxColorValue) * 100;
			bPercent = (Mathf.Abs(maxColorValue - Mathf.Abs(currentColors[i].b - mats[i].color.b)) / maxColorValue) * 100;
			allPercent += Mathf.RoundToInt((rPercent + gPercent + bPercent) / 3);
		}
		allPercent = Mathf.RoundToInt(allPercent / (mats.Length - ignoreMats.Count));

		float startPercent = CalculateStartPercent();
		// Rescales against the all-black baseline. With a baseline of 50 and a raw score of 80,
		// the result is 30 / 50 × 100 = 60. A raw score below the baseline gives a negative
		// result.
		allPercent = Mathf.RoundToInt(((allPercent - startPercent) / (100f - startPercent)) * 100f);

		int[] ps = new int[3]{ _base.worlds[currentWorld - 1].levels[currentLevel - 1].p_bronze, 
								_base.worlds[currentWorld - 1].levels[currentLevel - 1].p_silver, 
								_base.worlds[currentWorld - 1].levels[currentLevel - 1].p_gold};
		// Thresholds are checked from gold down. With thresholds of {50, 70, 90}, a score of 75
		// earns 2 stars.
		int starsCount = allPercent >= ps[2] ? 3 : allPercent >= ps[1] ? 2 : allPercent >= ps[0] ? 1 : 0;
		if (SaveManager.Instance != null)
		{
			SaveManager.Instance.SaveLevelStats(currentLevel, allPercent, starsCount, -1);
		}
		Tutorial.I.SetFlag(TutorialFlagType.Win);
		ShowResult(allPercent, ps);
		
		SetShareText(allPercent, _base.worlds[currentWorld - 1].levels[currentLevel - 1].levelName);
	}

	int CalculatePercent(int percent, int colorsCount)
	{
		// The baseline drops by 8 for each color past the first. With 3 colors it is 44, a score
		// of 72 maps to 28 / 56 × 100 = 50, and anything under 44 maps to 0.
		float startPercent = 60 - (colorsCount - 1) * 8f;
		return percent < startPercent ? 0 : Mathf.RoundToInt((percent - startPercent) / (100f - startPercent) * 100f);
	}

	public void SetShareText(int percent, string levelName)
	{
		// The fifth option is empty, so about one pick in five adds no phrase.
		string[] phrases = new string[5]{ Lang.ins.Translate("share_lvl_phrase1"),Lang.ins.Translate("share_lvl_phrase2"),
			Lang.ins.Translate("share_lvl_phrase3"), Lang.ins.Translate("share_lvl_phrase4"), string.Empty };
		string phrase = phrases[Random.Range(0, phrases.Length)];
		shareText = string.Format(Lang.ins.Translate("share_lvl_description"), phrase, percent, Lang.ins.GetName(levelName));
	}

	void ShowResult(int percent, int[] ps)
	{
		resultObject.UpdateResult(percent, ps);
	}

	int CalculateStartPercent()
	{
		float rPercent = 0;
		float gPercent = 0;
		float bPercent = 0;
		int allPercent = 0;
		for (int i = 0; i < mats.Length; i++)
		{
			if (ignoreMats.Contains(i))
				continue;
			// This is the same closeness formula with the current color fixed at black. A target
			// of 5 steps on a channel gives 50.
			rPercent = (Mathf.Abs(maxColorValue - Mathf.Abs(mats[i].color.r)) / maxColorValue) * 100;
			gPercent = (Mathf.Abs(maxColorValue - Mathf.Abs(mats[i].color.g)) / maxColorValue) * 100;
			bPercent = (Mathf.Abs(maxColorValue - Mathf.Abs(mats[i].color.b)) / maxColorValue) * 100;
			allPercent += Mathf.RoundToInt((rPercent + gPercent + bPercent) / 3);
		}
		allPercent = Mathf.RoundToInt(allPercent / (mats.Length - ignoreMats.Count));
		return allPercent;
	}

	void CreateDrop(int colorNum)
	{
		GameObject drop = Instantiate(dropPrefab, new Vector3(0, 0.9f, 0), Quaternion.identity) as GameObject;
		// Each drop is tinted with the swatch for the pressed channel and kept in drops.
		drop.transform.GetChild(0).GetComponent<MeshRenderer>().material.color = colors[colorNum];
		drops.Add(drop);
	}

	IEnumerator DisableDropButtons(float delay)
	{
		// The colliders stay off for 0.5 s, which outlasts the 0.4 s blink, so color presses
		// cannot land on a part while it is flashing.
		foreach (Button btn in buttons)
		{
			btn.GetComponent<BoxCollider2D>().enabled = false;
		}
		yield return new WaitForSeconds(delay);
		foreach (Button btn in buttons)
		{
			btn.GetComponent<BoxCollider2D>().enabled = true;
		}
	}
}
