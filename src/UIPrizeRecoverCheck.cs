/*
 * A tick box: a click flips IsChecked and raises OnChecked with the new value, while setting
 * IsChecked directly raises nothing.
 */
using UnityEngine;

public class UIPrizeRecoverCheck : MonoBehaviour  {

	private bool isChecked;

	[SerializeField]
	private UISprite check;

	public delegate void CheckHandler(bool status);
	public event CheckHandler OnChecked;

	public bool IsChecked {
		get { return isChecked; }
		set { 
			isChecked = value;
			// Hides the tick by shrinking it to near zero rather than deactivating it.
			check.transform.localScale = Vector3.one * (isChecked ? 1f : 0.000001f);
		}
	}

	void OnClick() {
		IsChecked = !IsChecked;
		if(OnChecked != null)
			OnChecked(IsChecked);
	}
}
