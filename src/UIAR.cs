/*
 * Ties the augmented reality view to its window's visibility. Showing the window hands rendering
 * to the AR cameras, starts the device camera and image tracker, and enables tracking and every
 * trackable handler. Hiding the window undoes all of that. Awake runs the hide handler once, so AR
 * starts switched off before the window is ever shown.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(UIAnimatedWindow))]
[RequireComponent(typeof(UIButtonBackAction))]
public class UIAR : MonoBehaviour {

	#region EDITOR
	[SerializeField]
	private Camera arCamera;

	[SerializeField]
	private Camera nguiCamera;

	[SerializeField]
	private QCARBehaviour behaviour;

	[SerializeField]
	private UICamera arUiCamera;


	#endregion

	private UIAnimatedWindow window;
	[SerializeField]
	private List<BaseTrackableHandler> trackables; 
	private UIButtonBackAction buttonBackAction;

	public UIButtonBackAction ButtonBackAction {
		get { return buttonBackAction; }
	}

	void Awake() {
		window = GetComponent<UIAnimatedWindow>();
		window.OnShow += window_OnShow;
		window.OnHide += window_OnHide;
		buttonBackAction = GetComponent<UIButtonBackAction>();
		// Null is passed because the handler never reads its sender.
		window_OnHide(null);
		trackables.ForEach(t => t.IsEnabled = false);
	}

	void window_OnShow (UIWindow sender)
	{
		arUiCamera.camera.enabled = true;
		nguiCamera.enabled = false;
		arCamera.enabled = true;
		QCARWrapper.Instance.CameraDeviceStartCamera();
		QCARWrapper.Instance.ImageTrackerStart();
		behaviour.enabled = true;
		QCARUtils.SetTrackingEnabled(true);
		trackables.ForEach(t => t.IsEnabled = true);
	}
	
	void window_OnHide (UIWindow sender)
	{
		arUiCamera.camera.enabled = false;
		nguiCamera.enabled = true;
		arCamera.enabled = false;
		// Stops in the reverse order of window_OnShow, with the tracker stopped before the device
		// camera.
		QCARWrapper.Instance.ImageTrackerStop();
		QCARWrapper.Instance.CameraDeviceStopCamera();
		behaviour.enabled = false;
		QCARUtils.SetTrackingEnabled(false);
		trackables.ForEach(t => t.IsEnabled = false);
	}
}
