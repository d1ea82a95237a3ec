using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// True once its children have become true in their order and while they all stay true, like
/// holding Shift and then pressing a key. A child already true before its turn does not count
/// until it is let go and becomes true again.
/// </summary>
[Serializable]
public class OperatorSEQ : IEvaluable {

	[SerializeField]
	private List<IEvaluable> children = new List<IEvaluable>();

	private int reached = 0;		// How many children, from the first, became true in order.
	private bool[] last;			// Each child's result at the previous evaluation.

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
		reached = 0;
		last = new bool[children.Count];
	}

	public override bool Evaluate () {
		bool[] now = children.Select(c => c.Evaluate()).ToArray();

		// A reached child that is let go drops the sequence back to it.
		for (int i = 0; i < reached; i++) {
			if (!now[i]) {
				reached = i;
				break;
			}
		}
		// The next children count only when they turn true now; several may turn in one frame.
		while (reached < now.Length && now[reached] && !last[reached])
			reached++;

		last = now;
		return reached == now.Length;
	}
}
