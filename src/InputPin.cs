using System;

/// <summary>
/// One input of a device (a key, a mouse axis or button), read afresh on every access.
/// </summary>
public class InputPin {

	private readonly Func<float> read;

	public InputPin (Func<float> read) {
		this.read = read;
	}

	/// <summary>
	/// 1 while a key or button is held and 0 otherwise; a mouse axis gives its current value.
	/// </summary>
	public float Value { get { return read(); } }
}
