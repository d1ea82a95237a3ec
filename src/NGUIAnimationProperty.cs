/*
 * Each frame, copies the float value into the sibling UIWidget property named propertyName, which
 * Start looks up once by reflection.
 */
using UnityEngine;
using System.Reflection;

public class NGUIAnimationProperty : MonoBehaviour
{
	private UIWidget widget;
	public string propertyName;
	public float value;
	
	private PropertyInfo property;

	private void Awake ()
	{
		widget = GetComponent<UIWidget> ();
	}
	
	private void Start ()
	{
		property = widget.GetType ().GetProperty (propertyName);

		if (property == null)
			Debug.LogError ("Property '" + propertyName + "' not found");		
	}
	
	private void Update ()
	{
		// A name not found in Start leaves property null, so updates stop here.
		if (property == null)
			return;

		property.SetValue (widget, value, null);
	}
}
