using System;
using System.Linq;

/// <summary>
/// True when all of its children are true (also when it has none).
/// </summary>
[Serializable]
public class OperatorAND : Operator {

	public override bool Evaluate () {
		// Every child is evaluated each frame, so sequences nested below keep their state.
		return children.Count(c => c.Evaluate()) == children.Count;
	}
}
