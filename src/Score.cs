/*
 * Shows the summed stored level percentages as text at start.
 */
using UnityEngine;

public class Score : MonoBehaviour {

	public TextMesh txt;

	void Awake () {
	
	}
	
	void Start () {
		txt.text = SaveManager.Instance.GetScore().ToString();
	}
}
