/*
 * Escape hides this window and, if windowToShow is set, shows that window, with no animation time
 * or delay when immediate is ticked. Subclasses and UIIosBackButton call DoHide directly.
 */
using UnityEngine;

[RequireComponent(typeof(UIAnimatedWindow))]
public class UIButtonBackAction : MonoBehaviour {

	private UIAnimatedWindow window;

	[SerializeField]
	private UIAnimatedWindow windowToShow;
	
	[SerializeField]
	private bool immediate;

	public UIAnimatedWindow WindowToShow {
		set { windowToShow = value; }
	}

	void Awake () {
		window = GetComponent<UIAnimatedWindow>();
	}

	void Update () {
		if(Input.GetKeyUp(KeyCode.Escape)) {
			// Presses are ignored while the window is hidden or still animating.
			if(window.IsVisible && !window.IsAnimating) {
				DoHide();
			}
		}
	}

	public virtual void DoHide() {
		window.Hide();
		if(windowToShow) {
			if(immediate)
				windowToShow.Show(0f, 0f);
			else
				windowToShow.Show();
		}
	}
}
