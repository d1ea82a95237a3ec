/*
 * Quits the application when Escape is released while this window is visible and not animating.
 */
using UnityEngine;

[RequireComponent(typeof(UIAnimatedWindow))]
public class UIButtonExitAction : MonoBehaviour {

	private UIAnimatedWindow window;

	void Awake () {
		window = GetComponent<UIAnimatedWindow>();
	}

	void Update () {
		if(Input.GetKeyUp(KeyCode.Escape)) {
			if(window.IsVisible && !window.IsAnimating) {
				Application.Quit();
			}
		}
	}
}
