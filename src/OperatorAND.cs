using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// True when all of its children are true (also when it has none).
/// </summary>
[Serializable]
public class OperatorAND : IEvaluable {

	[SerializeField]
	private List<IEvaluable> children = new List<IEvaluable>();

	#region Serialized Properties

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

	public override bool Evaluate () {
		// Every child is evaluated each frame, so sequences nested below keep their state.
		return children.Count(c => c.Evaluate()) == children.Count;
	}
}
