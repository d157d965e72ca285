/*
 * Keeps a target glued to this object's position every frame and mirrors this component's enabled
 * state onto the target's active state.
 */
using UnityEngine;

public class AnchorElementToMe : MonoBehaviour {

	public Transform target;

	void Update () {
		target.transform.position = transform.position;
	}

	void LateUpdate() {
		target.transform.position = transform.position;
	}

	void OnEnable() {
		target.gameObject.SetActive(true);
	}

	void OnDisable() {
		target.gameObject.SetActive(false);
	}
}
