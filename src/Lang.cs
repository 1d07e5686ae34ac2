using UnityEngine;

/// <summary>
/// The current language pack at run time: loads the saved language on Awake and translates keys.
/// </summary>
public class Lang : LangBase {

	public static Lang ins;

	/// <summary>
	/// One font per LangCode, in the enum's order.
	/// </summary>
	public Font[] fonts;

	void Awake () {
		ins = this;
		currentLang = (LangCode)System.Enum.Parse(typeof(LangCode), SaveManager.Instance.GetCurrentLang());
		Deserialize();
	}

	/// <summary>
	/// A key the pack lacks is shown as it is.
	/// </summary>
	public string Translate (string key) {
		TextData data = container.all.Find(t => t.key == key);
		return data != null ? data.value : key;
	}

	public string GetName (string levelName) {
		return Translate(levelName);
	}

	public Font GetCurrentFont () {
		return fonts[(int)currentLang];
	}
}
