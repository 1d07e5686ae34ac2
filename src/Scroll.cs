/*
 * Drags scrollObject vertically by pointer: the position follows the pointer at a hundredth of its
 * pixel movement since the press. On release it tweens back to 0 if below the start, or to the far
 * limit lastPosY - 6.3. lastPosY is child count times 0.41, so 20 children give 8.2 and a limit of
 * 1.9.
 */
using UnityEngine;
using Holoville.HOTween;

public class Scroll : MonoBehaviour {

	public Transform scrollObject;

	private float startY;
	private float startMousePos;
	private float lastPosY;
	private bool startScroll = false;
	private const float oneRowValue = 0.41f;

	void Start () {
		lastPosY = scrollObject.childCount * oneRowValue;
	}

	void Update () {
		Scrolling();
	}

	void Scrolling() {
		if (Input.GetMouseButtonDown(0)) {
			// Presses in the bottom sixth of the screen do not start a drag; Unity's mouse y
			// counts from the bottom.
			if (Input.mousePosition.y > Screen.height / 6f) {
				// Stops any running snap-back tween so it does not fight the drag.
				HOTween.Kill(scrollObject);
				startScroll = true;
				startY = scrollObject.localPosition.y;
				startMousePos = Input.mousePosition.y;
			}
		}

		if (Input.GetMouseButton(0)&&startScroll) {
			scrollObject.localPosition = new Vector3(scrollObject.localPosition.x, startY + (Input.mousePosition.y - startMousePos)/100, scrollObject.localPosition.z);
		}

		if (Input.GetMouseButtonUp(0)&&startScroll) {
			startScroll = false;
			if (scrollObject.localPosition.y < 0) {
				HOTween.To(scrollObject, 0.5f, "localPosition", Vector3.zero);
			}
			if (scrollObject.localPosition.y > lastPosY-6.3f) {
				HOTween.To(scrollObject, 0.5f, "localPosition", new Vector3(0, lastPosY-6.3f, 0));
			}
		}
	}
}
