/*
 * A window whose ShowImmediate shows it with no animation time or delay.
 */
using UnityEngine;

public class UILivesScreen : UIAnimatedWindow {

	public void ShowImmediate() {
		Show(0f, 0f);
	}
}
