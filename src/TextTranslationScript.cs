/*
 * Sets the current language's font, and when key is non-empty the translated text, on the attached
 * TextMesh; UpdateText can be rerun after a language change.
 */
using UnityEngine;

public class TextTranslationScript : MonoBehaviour {

	public string key;

	private int sizePlus = -8;

	void Start () {
		GetComponent<TextMesh>().fontSize += sizePlus;
		UpdateText();
	}

	public void UpdateText() {
		GetComponent<TextMesh>().font = Lang.ins.GetCurrentFont();
		GetComponent<TextMesh>().renderer.sharedMaterial = Lang.ins.GetCurrentFont().material;

		if (key.Length > 0) {
			GetComponent<TextMesh>().text = Lang.ins.Translate(key);
		}
	}
}
