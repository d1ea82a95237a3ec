/*
 * A prize window whose OK button appears only while the recover check is ticked. Each Show unticks
 * the check and hides the button itself, because setting IsChecked does not raise OnChecked.
 */
using UnityEngine;

public class UIPrizeScreen : UIAnimatedWindow {

	[SerializeField]
	private UIPrizeRecoverCheck check;

	[SerializeField]
	private Transform okButton;

	protected override void Awake ()
	{
		base.Awake ();
		check.OnChecked += OnChecked;
	}

	public override void Show ()
	{
		base.Show();
		check.IsChecked = false;
		okButton.transform.localScale = hiddenScale;
	}

	public void ShowImmediate() {
		Show(0f, 0f);
	}

	public override void Show (float animTime, float delay = 0)
	{
		base.Show (animTime, delay);
		check.IsChecked = false;
		okButton.transform.localScale = hiddenScale;
	}

	void OnChecked (bool status)
	{
		if(status) {
			okButton.transform.localScale = Vector3.one;
		}
		else {
			okButton.transform.localScale = hiddenScale;
		}
	}
}
