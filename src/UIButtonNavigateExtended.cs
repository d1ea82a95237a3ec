/*
 * After navigating, disables one back action and enables another, so the next back press follows
 * the new screen.
 */
using UnityEngine;

public class UIButtonNavigateExtended : UIButtonNavigate {
	
	[SerializeField]
	private UIButtonBackAction backActionToEnable;
	
	[SerializeField]
	private UIButtonBackAction backActionToDisable;
	
	protected override void OnClick ()
	{
		base.OnClick ();
		backActionToDisable.enabled = false;
		backActionToEnable.enabled = true;
	}
}
