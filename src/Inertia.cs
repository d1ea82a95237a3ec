using System;
using UnityEngine;

/// <summary>
/// A value that eases towards its target every frame, keeping some of its motion.
/// </summary>
[Serializable]
public class Inertia {

	public float value;
	public float target;
	/// <summary>
	/// The share of the remaining gap kept each frame: 0 jumps to the target, 0.75 closes a
	/// quarter of it per frame.
	/// </summary>
	public float damping;
	/// <summary>
	/// Optional; without it value and target are not limited.
	/// </summary>
	public Range range;
	/// <summary>
	/// Wraps value and target around the range (an angle going past 360 comes back at 0) instead
	/// of limiting them to it.
	/// </summary>
	public bool loopRange;

	public Inertia (float value, float damping) {
		this.value = value;
		this.target = value;
		this.damping = damping;
	}

	public void Update () {
		value = target + (value - target) * damping;
		if (range == null) return;

		if (loopRange) {
			// Both move by whole laps, so the gap between them, and the way value turns, are kept.
			float length = range.max - range.min;
			if (length <= 0f) return;
			float laps = Mathf.Floor((value - range.min) / length) * length;
			value -= laps;
			target -= laps;
		}
		else {
			value = range.Limit(value);
			target = range.Limit(target);
		}
	}
}
