/*
 * A click opens the serialized url, skipped when the url is null or empty.
 */
using UnityEngine;

public class UIOpenUrlOnClick : MonoBehaviour {
	
	[SerializeField]
	private string url;

	void OnClick() {
		if(!string.IsNullOrEmpty(url))
			Application.OpenURL(url);
	}
}
