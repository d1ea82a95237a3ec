using System;
using System.Linq;

/// <summary>
/// True when any of its children is true (never when it has none).
/// </summary>
[Serializable]
public class OperatorOR : Operator {

	public override bool Evaluate () {
		// Every child is evaluated each frame, so sequences nested below keep their state.
		return children.Count(c => c.Evaluate()) > 0;
	}
}
