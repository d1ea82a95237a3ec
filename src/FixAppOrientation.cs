using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Records each anchor's local position once the anchors have run, and restores it when the screen
/// is resized.
/// </summary>
public class FixAppOrientation : MonoBehaviour {

	/// <summary>
	/// Static, so one resize handler can reset every instance; each entry leaves when it is destroyed.
	/// </summary>
	private static List<FixAppOrientation> instances = new List<FixAppOrientation>();

	private UIAnchor[] anchors;
	private Vector3[] positions;

	void Awake() {
		instances.Add(this);
		anchors = GetComponentsInChildren<UIAnchor>(true);
	}

	/// <summary>
	/// Waiting one frame lets the anchors apply their layout before their positions are stored.
	/// </summary>
	IEnumerator Start() {
		yield return null;
		positions = new Vector3[anchors.Length];
		for(int i = 0; i < anchors.Length; i++) {
			positions[i] = anchors[i].transform.localPosition;
		}
		// Only the first registered instance subscribes, so a resize runs Fix once for all
		// instances rather than once each. A destroyed one stays subscribed, so after a scene
		// loads again Fix may run twice, with the same result.
		if(this == instances[0]) {
			UICamera.onScreenResize += ScreenSizeChanged;
		}
	}
	
	void OnDestroy() {
		instances.Remove(this);
	}
	
	private void ScreenSizeChanged() {
		Fix();
	}
	
	public static void Fix() {
		foreach(FixAppOrientation instance in instances) {
			for(int i = 0; i < instance.anchors.Length; i++) {
				instance.anchors[i].transform.localPosition = instance.positions[i];
			}
		}
	}
}
