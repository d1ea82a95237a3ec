/*
 * An on-screen back button kept on iPhone, or on any platform when AppLogic keeps back buttons,
 * and destroyed at Start otherwise.
 */
using System.Linq;
using UnityEngine;

public class UIIosBackButton : MonoBehaviour {
	
	private UIButtonBackAction buttonBackAction;

	void Start() {
		buttonBackAction = transform.GetComponentInParent<UIButtonBackAction>();
		if(AppLogic.Instance.keepBackButtons)
			return;
		if(Application.platform != RuntimePlatform.IPhonePlayer) {
			Destroy(gameObject);
		}
	}

	void OnClick() {
		buttonBackAction = transform.GetComponentInParent<UIButtonBackAction>();
		// Awful code to detect 'enabled' not deactivated back actions
		buttonBackAction = buttonBackAction.gameObject.GetComponents<UIButtonBackAction>().ToList().FirstOrDefault(c => c.enabled);
		if(buttonBackAction) {
			buttonBackAction.DoHide();
		}
	}
}
