/*
 * Each time this object is enabled, resets the first UIScrollView in itself or its children and
 * zeroes its clip offset and local position.
 */
using UnityEngine;

public class ScrollViewReposition : MonoBehaviour {

	private UIScrollView scroll;

	void Awake() {
		scroll = GetComponentsInChildren<UIScrollView>()[0];
	}

	void OnEnable() {
		scroll.ResetPosition();
		scroll.GetComponent<UIPanel>().clipOffset = Vector2.zero;
		scroll.transform.localPosition = Vector3.zero;
	}
}
