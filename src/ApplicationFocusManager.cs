/*
 * Stops image tracking and then the camera when the application pauses, and on resume restarts
 * them in the reverse order, camera first and tracker second.
 */
using UnityEngine;

public class ApplicationFocusManager : MonoBehaviour {
	public ApplicationFocusManager () {}
	
	void OnApplicationPause (bool pause)
	{
		if (pause) {
			QCARWrapper.Instance.ImageTrackerStop();
			QCARWrapper.Instance.CameraDeviceStopCamera();
		} else {
			QCARWrapper.Instance.CameraDeviceStartCamera();
			QCARWrapper.Instance.ImageTrackerStart();
		}
	}
}
