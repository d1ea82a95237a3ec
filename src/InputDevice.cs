using System;

/// <summary>
/// Names of device inputs, written "Device:Input" as in "Keyboard:A" or "Mouse:Button0".
/// </summary>
public static class InputDevice {

	/// <summary>
	/// A parsed input name.
	/// </summary>
	public class InputData {
		public string Device;
		public string Name;
	}

	/// <summary>
	/// Splits at the first colon. Text without one gives an empty Name, which no device knows.
	/// </summary>
	public static InputData ParseInput (string input) {
		int colon = input.IndexOf(':');
		InputData data = new InputData();
		data.Device = (colon < 0 ? input : input.Substring(0, colon)).Trim();
		data.Name = colon < 0 ? string.Empty : input.Substring(colon + 1).Trim();
		return data;
	}
}
