/*
 * Pushes the body upward once at start and destroys it when it touches a Model-tagged trigger.
 */
using UnityEngine;

public class Drop : MonoBehaviour {

	public float force;

	void Start () {
		rigidbody.AddForce(0, force, 0);
	}

	void OnTriggerEnter(Collider other) {
		if (other.tag == "Model") {
			Destroy(gameObject);
		}
	}
}
