using UnityEngine;

/// <summary>
/// Loads scenes by name; lives on the kept managers object.
/// </summary>
public class NavigationManager : MonoBehaviour {

	public static NavigationManager Instance;

	void Awake () {
		Instance = this;
	}

	public void LoadLevel (string level) {
		Application.LoadLevel(level);
	}
}
