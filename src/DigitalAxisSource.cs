using UnityEngine;
using System;
using System.Xml.Serialization;

[Serializable]
public class DigitalAxisSource : AxisSource {

    [SerializeField]
    private string positive; // The string defining the input pin that will have a value of 1.
    [SerializeField]
    private string negative; // The string defining the input pin that will have a value of -1.

    private InputDevice.InputData positiveInputData = null;
    private InputDevice.InputData negativeInputData = null;

    private InputPin positivePin = null;
    private InputPin negativePin = null;

    #region Serialized Properties

    /// <summary>
    /// Gets or sets the input value for positive source on axis.
    /// Any InputPin recognized can be used.
    /// Example: digitalSource.Positive = "Keyboard:A"
    /// </summary>
    /// <value>The input value for positive axis. </value>
    [XmlAttribute("positive")]
    public string Positive
    {
        get { return positive; }
        set { positive = value; }
    }

    /// <summary>
    /// Gets or sets the input value for negative source on axis.
    /// Any InputPin recognized can be used.
    /// Example: digitalSource.Negative = "Keyboard:D"
    /// </summary>
    /// <value>The input value for negative axis.</value>
    [XmlAttribute("negative")]
    public string Negative
    {
        get { return negative; }
        set { negative = value; }
    }

    #endregion

    /// <summary>
    /// Load this instance.
    /// </summary>
    public override void Load()
    {
        // Either side may be missing; a missing pin simply contributes 0.
        if (!string.IsNullOrEmpty(positive))
        {
            positiveInputData = InputDevice.ParseInput(positive);
            positivePin = InputDeviceManager.GetPin(positiveInputData);
            if(positivePin == null) {
                Debug.LogWarning("Null input pin. Pin not found: '" + positive + "'");
            }
        }
        if (!string.IsNullOrEmpty(negative))
        {
            negativeInputData = InputDevice.ParseInput(negative);
            negativePin = InputDeviceManager.GetPin(negativeInputData);
            if(negativePin == null) {
                Debug.LogWarning("Null input pin. Pin not found: '" + negative + "'");
            }
        }

        // This only logs; with both pins missing Update still runs and always yields 0.
        if(positivePin == null && negativePin == null) {
            Debug.LogError("There is no positive or negative input defined for a Digital Axis Source.");
        }
    }
    
    /// <summary>
    /// Update the specified active.
    /// </summary>
    /// <param name="active">If set to <c>true</c> active.</param>
    public override void Update(bool active = true)
    {
        // Evaluate pins.
        float positiveValue = positivePin != null ? positivePin.Value : 0f;
        // Pressing both sides cancels out: 1 - 1 gives 0, and with Multiplier 3 a single positive
        // press gives 3.
        float negativeValue = negativePin != null ? negativePin.Value : 0f;
        
        // Update the value of the axis.
        value = active ? (positiveValue - negativeValue) * Multiplier : 0f;
    }
}
