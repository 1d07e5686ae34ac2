using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// The scene's background sprite, tinted to each level's background colour.
/// </summary>
public class DinamicBackground : MonoBehaviour {

	public void ChangeColor (Color color) {
		HOTween.To(GetComponent<SpriteRenderer>(), 1f, "color", color);
	}
}
