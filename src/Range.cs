using System;
using UnityEngine;

/// <summary>
/// A closed interval from min to max, used to limit camera values.
/// </summary>
[Serializable]
public class Range {

	public float min;
	public float max;

	public Range (float min, float max) {
		this.min = min;
		this.max = max;
	}

	/// <summary>
	/// The value clamped into the range: with Range(-35, 35), 50 gives 35.
	/// </summary>
	public float Limit (float value) {
		return Mathf.Clamp(value, min, max);
	}
}
