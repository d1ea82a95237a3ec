/*
 * A click sets which window the AR screen's back action will show next.
 */
using UnityEngine;

public class UIARToggle : MonoBehaviour {

	[SerializeField]
	private UIAR uiAr;

	[SerializeField]
	private UIAnimatedWindow returnWindow;

	void OnClick() {
		uiAr.ButtonBackAction.WindowToShow = returnWindow;
	}
}
