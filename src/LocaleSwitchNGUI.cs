using UnityEngine;

/// <summary>
/// NGUI locale switch.
/// </summary>
public class LocaleSwitchNGUI : MonoBehaviour {

	#region VARIABLES

	/// <summary>
	/// The language represented by this locale switch.
	/// </summary>
	[SerializeField][HideInInspector]
	public string language;

	#endregion


	/// <summary>
	/// On the click event invokes the current language change of the selected LocaleManager.
	/// </summary>
	private void OnClick() {
		// An unknown language is logged and ignored by the CurrentLanguage setter.
		LocaleManager.CurrentLanguage = language;
	}
}
