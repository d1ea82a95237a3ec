/*
 * Switches a panel between its 2D widgets and a 3D view: a click flips the state, and the parent
 * window starting to hide forces it off. Turning 3D on fades every widget under container to alpha
 * 0, activates container3D and the orbit collider if one is assigned, and tells OrbitManager to
 * enable this id; turning it off reverses each step.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class UI3DToggle : MonoBehaviour {

	[SerializeField]
	private int id;

	[SerializeField]
	private GameObject container;

	[SerializeField]
	private GameObject container3D;

	[SerializeField]
	private UIOrbitCollider uiOrbitController;

	private UIAnimatedWindow window;
	private List<UIWidget> widgets;
	private List<UIWidget> widgets3D;
	private bool isEnabled;

	void Awake() {
		window = NGUITools.FindInParents<UIAnimatedWindow>(gameObject);
		window.OnHideStarted += window_OnHideStarted;
		widgets = container.GetComponentsInChildren<UIWidget>(true).ToList();
	}

	void window_OnHideStarted (UIWindow sender)
	{
		isEnabled = false;
		Toggle(false);
	}

	void OnClick() {
		isEnabled = !isEnabled;
		Toggle(isEnabled);
	}

	/// <summary>
	/// The parameter hides the field of the same name; callers set the field before calling.
	/// </summary>
	private void Toggle(bool isEnabled) {
		if(isEnabled) {
			widgets.ForEach(w => w.alpha = 0f);
			container3D.gameObject.SetActive(true);
		}
		else {
			widgets.ForEach(w => w.alpha = 1f);
			container3D.gameObject.SetActive(false);
		}

		if(uiOrbitController)
			uiOrbitController.gameObject.SetActive(isEnabled);

		OrbitManager.Instance.Toggle(isEnabled, id);
	}
}
