/*
 * A condition built from child conditions: XML deserialization fills Children from its child
 * elements, and Load passes down to every child, so a whole tree loads from its root.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// A condition made of other conditions, read from XML as its child elements.
/// </summary>
[Serializable]
public abstract class Operator : IEvaluable {

	[SerializeField]
	protected List<IEvaluable> children = new List<IEvaluable>();

	#region Serialized Properties

	/// <summary>
	/// Each element name picks the concrete type XmlSerializer creates for that entry, so only
	/// these four kinds can appear as children.
	/// </summary>
	[XmlElement(ElementName = "operator_and", Type = typeof(OperatorAND))]
	[XmlElement(ElementName = "event_source", Type = typeof(InputEventSource))]
	[XmlElement(ElementName = "operator_seq", Type = typeof(OperatorSEQ))]
	[XmlElement(ElementName = "operator_or", Type = typeof(OperatorOR))]
	public List<IEvaluable> Children
	{ get { return children; } set { children = value; } }

	#endregion

	public override void Load () {
		foreach (IEvaluable child in children)
			child.Load();
	}
}
