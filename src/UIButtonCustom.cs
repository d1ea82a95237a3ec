/*
 * Once the button is initialised and enabled, re-evaluates its hover state on enable: controller
 * input checks the selected object, mouse input the hovered one, and other schemes reset to
 * Normal.
 */
using UnityEngine;

public class UIButtonCustom : UIButton
{
	protected override void OnEnable ()
	{
		if (this.isEnabled && this.mInitDone)
		{
			if (UICamera.currentScheme == UICamera.ControlScheme.Controller)
			{
				this.OnHover(UICamera.selectedObject == gameObject);
			}
			else if (UICamera.currentScheme == UICamera.ControlScheme.Mouse)
			{
				this.OnHover(UICamera.hoveredObject == gameObject);
			}
			else
			{
				this.SetState(UIButtonColor.State.Normal, false);
			}
		}
	}
	
	void Start () {
	
	}
}
