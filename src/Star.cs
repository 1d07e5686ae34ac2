/*
 * Spins the object around its y axis by rotateSpeed degrees each frame.
 */
using UnityEngine;

public class Star : MonoBehaviour {

	public float rotateSpeed;

	void Update () {
		transform.Rotate(0, rotateSpeed, 0);
	}
}
