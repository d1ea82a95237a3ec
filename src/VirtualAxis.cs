/*
 * Merges several digital and analogic sources into one smoothed axis value, much like Unity's
 * input axes with sensitivity, gravity and snap. Load must run once before Update: it copies both
 * source lists into axisSources and loads each source and the optional condition. Each Update
 * checks the condition, updates every source with that result, and takes the source of largest
 * magnitude as rawValue. It then moves value toward rawValue at a fixed rate per second and sends
 * value times Time.deltaTime through OnUpdate.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class VirtualAxis {

	[SerializeField]
	private string							name;
	[SerializeField]
	private bool							snap				= false;
	[SerializeField]
	private IEvaluable						condition;
	[SerializeField]
	private List<DigitalAxisSource>			digitalSources;
	[SerializeField]
	private List<AnalogicAxisSource>		analogicSources;
	[SerializeField]
	private float							value				= 0f;
	[SerializeField]
	private	float							rawValue			= 0f;
	
	/// <summary>
	/// float.MaxValue means no smoothing: the step gravityDirection * deltaTime is then far larger
	/// than any gap, so value jumps straight to rawValue.
	/// </summary>
	[SerializeField]
	private	float							sensitivity			= float.MaxValue;
	[SerializeField]
	private	float							gravity				= float.MaxValue;
	
	/// <summary>
	/// This list is filled only by Load; until then Update returns at once.
	/// </summary>
	private List<AxisSource>				axisSources			= new List<AxisSource>();
	
	public event Action<float> OnUpdate;
	#region Serialized Properties
	[XmlAttribute("name")]
	public string Name
	{ get { return name; } set { name = value; } }

	[XmlAttribute("sensitivity")]
	public float Sensitivity
	{ get { return sensitivity; } set { sensitivity = value; } }
	
	[XmlAttribute("gravity")]
	public float Gravity
	{ get { return gravity; } set { gravity = value; } }

	[XmlAttribute("snap")]
	public bool Snap
	{ get { return snap; } set { snap = value; } }

	[XmlElement(ElementName = "operator_and", Type = typeof(OperatorAND))]
	[XmlElement(ElementName = "event_source", Type = typeof(InputEventSource))]
	[XmlElement(ElementName = "operator_seq", Type = typeof(OperatorSEQ))]
	[XmlElement(ElementName = "operator_or", Type = typeof(OperatorOR))]
	public IEvaluable Condition
	{ get { return condition; } set { condition = value; } }
	
	[XmlElement(ElementName = "digital_source", Type = typeof(DigitalAxisSource))]
	public List<DigitalAxisSource> DigitalSources
	{ get { return digitalSources; } set { digitalSources = value; } }

	[XmlElement(ElementName = "analogic_source", Type = typeof(AnalogicAxisSource))]
	public List<AnalogicAxisSource> AnalogicSources
	{ get { return analogicSources; } set { analogicSources = value; } }
	
	#endregion

	#region Public Properties
	
	/// <summary>
	/// Scaled by the frame time, so this is a per-frame amount, while RawValue is the unscaled
	/// target.
	/// </summary>
	public float Value { get { return value * Time.deltaTime; } }
	public float RawValue { get { return rawValue; } }

	#endregion
	#region Public Methods

	public void Load () {
		// If gravity is not specified, gravity is equal to sensitivity.
		if (gravity == float.MaxValue) {
		    gravity = sensitivity;
		}
		
		// Cast all sources to the abstract base class. 
		foreach (DigitalAxisSource source in digitalSources)
		    axisSources.Add( source );
		foreach (AnalogicAxisSource source in analogicSources)
		    axisSources.Add( source );
		
		// Continue loading sources
		foreach (AxisSource source in axisSources)
		    source.Load ();
		
		if (condition != null) condition.Load();
	}
	
	public void Update () {
		
		if (axisSources.Count == 0)	return;
		
		bool active = true;
		
		// If there is an input condition
		if (condition != null) {
		    active = condition.Evaluate();
		}
		
		// Update all sources
		foreach (AxisSource source in axisSources) {
		    source.Update(active);
		}

		// Evaluate source with the greatest value.
		AxisSource dominant = axisSources[0];
		foreach (AxisSource source in axisSources) {
			// The strict > keeps the earlier source on a tie, and digital sources are listed
			// first, so a digital 1 beats an analogic -1.
			dominant = (Mathf.Abs(source.Value) > Mathf.Abs(dominant.Value)) ? source : dominant;
		}
		// With snap, a nonzero rawValue whose sign differs from value resets value to 0 before
		// smoothing. Mathf.Sign(0) returns 1, so a zero value facing a negative rawValue is also
		// reset, which changes nothing.
		rawValue = active ? dominant.Value : 0f;		
		
		// If snap, change direction
		if (snap && !Mathf.Approximately( rawValue, 0f ) && Mathf.Sign(rawValue) != Mathf.Sign(value)) {
		    // Unity's snap implies when the axe has a value of 0.
		    value = 0f;
		}
		
		// Calculate value
		if (value != rawValue) {
		    // Gravity drives the return toward zero; sensitivity drives movement toward a pressed
		    // value.
		    float gravityDirection = rawValue == 0f ? gravity : sensitivity;
		    // Example with sensitivity 3 and deltaTime 0.02: the step is 0.06, so moving from 0
		    // toward 1 gives 0.06, 0.12 and so on. Once the remaining gap is under 0.06, value is
		    // set to rawValue instead of overshooting.
		    if (Mathf.Abs(rawValue - value) >= gravityDirection * Time.deltaTime) {
		        value += gravityDirection * Mathf.Sign(rawValue - value) * Time.deltaTime;
		    } else {
		        value = rawValue;
		    }
		}
		
		// Send the value
		if (OnUpdate != null) OnUpdate(value * Time.deltaTime);
	}

	#endregion
}
