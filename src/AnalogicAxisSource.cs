using UnityEngine;
using System;
using System.Xml.Serialization;

[Serializable]
public class AnalogicAxisSource : AxisSource {

    [SerializeField]
    private string input; // The string defining the input pin.
    [SerializeField]
    private float dead;

    private InputDevice.InputData inputData = null;
    private InputPin inputPin = null;

    #region Serialized Properties

    /// <summary>
    /// Gets or sets the input value. Any InputPin recognized can be used.
    /// Example: analogicSource.Input = "Keyboard:A"
    /// </summary>
    /// <value>The input value</value>
    [XmlAttribute("input")]
    public string Input
    {
        get { return input; }
        set { input = value; }
    }

    [XmlAttribute("dead")]
    public float Dead
    {
        get { return dead; }
        set { dead = value; }
    }

    #endregion

    /// <summary>
    /// Load this instance.
    /// </summary>
    public override void Load()
    {
        // An empty input leaves the pin null, so Update keeps the last value, initially 0.
        if (!string.IsNullOrEmpty(input))
        {
            inputData = InputDevice.ParseInput(input);
            inputPin = InputDeviceManager.GetPin(inputData);
            if(inputPin == null) {
                Debug.LogWarning("Input Pin not found: '" + input + "'");
            }
        }
        else
        {
            Debug.LogError("There is no input defined for an Analogic Axis Source");
        }
    }

    /// <summary>
    /// Update the specified active.
    /// </summary>
    /// <param name="active">If set to <c>true</c> active.</param>
    public override void Update(bool active = true)
    {
        // Update the value of the axis.
		if (inputPin != null)
		{
        	// The dead zone applies after scaling: with Multiplier 2 and dead 0.1, a pin reading
        	// of 0.04 gives 0.08 and is zeroed.
        	value = active ? inputPin.Value * Multiplier : 0f;
        	value = (Mathf.Abs(value) <= dead) ? 0f : value;
		}
    }
}
