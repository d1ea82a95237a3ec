/*
 * Calls MakePixelPerfect on the required sibling UIWidget after every frame's updates, in edit
 * mode as well.
 */
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
[ExecuteInEditMode()]
public class PixelPerfectCorrection : MonoBehaviour
{
	private UIWidget widget;

	private void Awake ()
	{
		widget = GetComponent<UIWidget> ();
	}

	void LateUpdate ()
	{
		widget.MakePixelPerfect ();
	}
}
