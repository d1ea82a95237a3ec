using System;
using UnityEngine;

/// <summary>
/// Gives the pins of the keyboard and the mouse, read from the engine's Input.
/// </summary>
public static class InputDeviceManager {

	/// <summary>
	/// "Keyboard:" takes any KeyCode name; "Mouse:" takes X, Y, ScrollWheel or Button0 to Button2
	/// (left, right, middle).
	/// Unknown devices and inputs give null.
	/// </summary>
	public static InputPin GetPin (InputDevice.InputData data) {
		switch (data.Device) {
		case "Keyboard":
			KeyCode key;
			// IsDefined refuses bare numbers, which Enum.TryParse would accept.
			if (Enum.TryParse(data.Name, true, out key) && Enum.IsDefined(typeof(KeyCode), key))
				return new InputPin(() => Input.GetKey(key) ? 1f : 0f);
			break;
		case "Mouse":
			if (data.Name == "X" || data.Name == "Y" || data.Name == "ScrollWheel") {
				string axis = "Mouse " + data.Name;
				return new InputPin(() => Input.GetAxis(axis));
			}
			int button;
			if (data.Name.StartsWith("Button") && int.TryParse(data.Name.Substring(6), out button) && button >= 0 && button <= 2)
				return new InputPin(() => Input.GetMouseButton(button) ? 1f : 0f);
			break;
		}
		return null;
	}
}
