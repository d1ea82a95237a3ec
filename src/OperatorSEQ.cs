using System;
using System.Linq;

/// <summary>
/// True once its children have become true in their order and while they all stay true, like
/// holding Shift and then pressing a key. A child already true before its turn does not count
/// until it is let go and becomes true again.
/// </summary>
[Serializable]
public class OperatorSEQ : Operator {

	private int reached = 0;		// How many children, from the first, became true in order.
	private bool[] last;			// Each child's result at the previous evaluation.

	public override void Load () {
		base.Load();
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
