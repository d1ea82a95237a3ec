using System;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// True while its input pin is held down (or, for a mouse axis, not at rest).
/// </summary>
[Serializable]
public class InputEventSource : IEvaluable {

	[SerializeField]
	private string input;

	private InputPin pin = null;

	#region Serialized Properties

	/// <summary>
	/// Any InputPin recognized, e.g. "Mouse:Button0".
	/// </summary>
	[XmlAttribute("input")]
	public string Input
	{ get { return input; } set { input = value; } }

	#endregion

	public override void Load () {
		pin = string.IsNullOrEmpty(input) ? null : InputDeviceManager.GetPin(InputDevice.ParseInput(input));
		// A missing pin is never held, so the condition stays false.
		if (pin == null) Debug.LogWarning("Input pin not found for event source: '" + input + "'");
	}

	public override bool Evaluate () {
		return pin != null && pin.Value != 0f;
	}
}
