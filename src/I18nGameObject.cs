using UnityEngine;
using System.Xml.Schema;
using System.Xml.Serialization;

/// <summary>
/// I18n game object.
/// This script handles the addition and visualization of GameObjects that depend on the locale language.
/// </summary>
public class I18nGameObject : MonoBehaviour {

	#region VARIABLES

	#region SERIALIZED VARIABLES

	/// <summary>
	/// The GameObjects.
	/// </summary>
	public GameObject[] objects;

	/// <summary>
	/// The languages.
	/// </summary>
	public string[] languages;

	#endregion

	#region NON-SERIALIZED VARIABLES

	/// <summary>
	/// The current enabled GameObject's index.
	/// </summary>
	private int current;

	#endregion

	#endregion


	#region MONOBEHAVIOUR METHODS

	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake() {
		// Deactivate all objects
		current = 0;
		// Every entry must be assigned; a null element throws here.
		for (int i = 0; i < objects.Length; i++) {
			objects[i].SetActive (false);
		}

		// If this component is enabled, show the default one
		if (enabled) {
			// Index 0 is shown until a language matches, so objects must hold at least one
			// element.
			objects[current].SetActive(true);
		}
		
		// Subscribed in Awake rather than OnEnable, so disabled components still track the current
		// language and show the right object when re-enabled.
		LocaleManager.OnLanguageChanged += LanguageChanged;

		// If LocaleManager is already loaded, show the correct GameObject immediately
		if (LocaleManager.Loaded)
			LanguageChanged();
	}

	/// <summary>
	/// Raises the language changed event.
	/// It disables the last active GameObject and enables the one that matches the new language.
	/// </summary>
	private void LanguageChanged() {
		// languages is matched by index with objects; a language with no matching entry leaves the
		// current object shown.
		for (int i = 0; i < languages.Length; i++) {
			if (languages[i] == LocaleManager.CurrentLanguage) {
				// Disable last active GameObject if active
				if (current != -1)
					objects[current].SetActive(false);
				
				// Enable GameObject that matches the new language if this component is enabled
				current = i;
				// A disabled component only records the index; OnEnable shows it later.
				if (enabled)
					objects[current].SetActive(true);
				
				return;
			}
		}
	}

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	private void OnEnable() {
		// The bounds and null checks let these run safely before Awake has filled the array or
		// after objects are destroyed.
		if (objects.Length > current && objects[current])
			objects[current].SetActive (true);
	}

	/// <summary>
	/// Raises the disable event.
	/// </summary>
	private void OnDisable() {
		if (objects.Length > current && objects[current])
			objects[current].SetActive (false);
	}

	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	private void OnDestroy() {
		LocaleManager.OnLanguageChanged -= LanguageChanged;
	}

	#endregion
}
