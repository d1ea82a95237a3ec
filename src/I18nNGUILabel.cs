using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Localized NGUI Label.
/// </summary>
[RequireComponent(typeof(UILabel))]
public class I18nNGUILabel : MonoBehaviour {

	#region VARIABLES

	/// <summary>
	/// The NGUI label.
	/// </summary>
	[HideInInspector]
	public UILabel label;

	#region SERIALIZED VARIABLES

	/// <summary>
	/// The identifier.
	/// </summary>
	[SerializeField][HideInInspector]
	public string textId;			// the label ID

	/// <summary>
	/// The text popup identifier.
	/// </summary>
	[SerializeField][HideInInspector]
	public string textPopupId;		// pseudonym in UI dropdown list for usability

	#endregion

	#region NON-SERIALIZED VARIABLES

	/// <summary>
	/// The arguments for the string.
	/// </summary>
	private List<object> args;

	#endregion

	#endregion

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake() {
		// Fetched here so UpdateLabel can be called from the language event.
		label = GetComponent<UILabel>();
		args = new List<object> ();

		// Subscribed in Awake so the text follows language changes even while the object is
		// inactive.
		LocaleManager.OnLanguageChanged += LanguageChanged;

		// if LocaleManager is already loaded
		if (LocaleManager.Loaded)
			LanguageChanged ();
	}

	/// <summary>
	/// On language changed, update the text.
	/// </summary>
	private void LanguageChanged() {
		// Replays the last FormatLabel call so formatted labels keep their arguments across
		// language changes; more than three arguments are not replayed.
		switch (args.Count) {
		case 0:
			UpdateLabel (LocaleManager.GetText (textId));
			break;
		case 1:
			FormatLabel (args [0]);
			break;
		case 2:
			FormatLabel (args [0], args [1]);
			break;
		case 3:
			FormatLabel (args [0], args [1], args [2]);
			break;
		}
	}

	#region PUBLIC METHODS

	/// <summary>
	/// Formats the label.
	/// </summary>
	/// <param name="arg0">First argument.</param>
	public void FormatLabel(object arg0) {
		args.Clear ();
		args.Add (arg0);
		// The arguments are stored before formatting so a language change can rebuild the text.
		UpdateLabel (string.Format (LocaleManager.GetText (textId), arg0));
	}

	/// <summary>
	/// Formats the label.
	/// </summary>
	/// <param name="arg0">First argument.</param>
	/// <param name="arg1">Second argument.</param>
	public void FormatLabel(object arg0, object arg1) {
		args.Clear ();
		args.Add (arg0);
		args.Add (arg1);
		UpdateLabel (string.Format (LocaleManager.GetText (textId), arg0, arg1));
	}

	/// <summary>
	/// Formats the label.
	/// </summary>
	/// <param name="arg0">First argument.</param>
	/// <param name="arg1">Second argument.</param>
	/// <param name="arg2">Third argument.</param>
	public void FormatLabel(object arg0, object arg1, object arg2) {
		args.Clear ();
		args.Add (arg0);
		args.Add (arg1);
		args.Add (arg2);
		UpdateLabel (string.Format (LocaleManager.GetText (textId), arg0, arg1, arg2));
	}

	#endregion

	#region PRIVATE METHODS

	/// <summary>
	/// Updates the label with the new text.
	/// </summary>
	/// <param name="text">The new text.</param>
	private void UpdateLabel(string text) {
		label.text = text;

		// When the object has a collider, it is resized to the new text bounds.
		if (collider)
			NGUITools.AddWidgetCollider (gameObject);
	}

	#endregion

	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	void OnDestroy() {
		LocaleManager.OnLanguageChanged -= LanguageChanged;
	}
}
