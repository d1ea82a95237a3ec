/*
 * On iPhone only, shifts the local position by the offset once, at Awake.
 */
using UnityEngine;

public class FixIOSPosition : MonoBehaviour {

	[SerializeField]
	private Vector3 offset;

	void Awake() {
		if(Application.platform == RuntimePlatform.IPhonePlayer) {
			transform.localPosition += offset;
		}
	}
}
