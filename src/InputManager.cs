using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Loads the virtual axes from the axes file in Resources on Start and updates them every frame.
/// </summary>
public class InputManager : MonoBehaviour {

	/// <summary>
	/// The axes file: an "axes" root holding one "axis" element per VirtualAxis.
	/// </summary>
	[XmlRoot("axes")]
	public class AxesData {
		[XmlElement("axis")]
		public List<VirtualAxis> Axes = new List<VirtualAxis>();
	}

	#region VARIABLES

	private static InputManager instance;

	[SerializeField]
	private string axesPath = "xml/axes";

	private Dictionary<string, VirtualAxis> axes = new Dictionary<string, VirtualAxis>();
	private bool loaded = false;

	#endregion

	#region EVENTS

	/// <summary>
	/// Fired once the axes are loaded; listeners that come later check Loaded instead.
	/// </summary>
	public event Action OnLoaded;

	#endregion

	#region GETTERS AND SETTERS

	/// <summary>
	/// The scene's manager, made on a new object when first needed if the scene has none.
	/// </summary>
	public static InputManager Instance {
		get {
			if (instance == null)
				new GameObject("InputManager").AddComponent<InputManager>();
			return instance;
		}
	}

	public bool Loaded { get { return loaded; } }

	#endregion

	#region MONOBEHAVIOUR

	void Awake () {
		instance = this;
	}

	void Start () {
		Load();
	}

	void Update () {
		foreach (VirtualAxis axis in axes.Values)
			axis.Update();
	}

	#endregion

	#region PUBLIC METHODS

	/// <summary>
	/// The axis with that name, e.g. "Camera.Pitch", or null when there is none.
	/// </summary>
	public VirtualAxis GetAxis (string name) {
		VirtualAxis axis;
		axes.TryGetValue(name, out axis);
		return axis;
	}

	#endregion

	#region PRIVATE METHODS

	private void Load () {
		TextAsset asset = Resources.Load(axesPath) as TextAsset;
		if (asset == null) {
			Debug.LogError("Axes file not found in Resources: '" + axesPath + "'");
			return;
		}
		AxesData data = ObjectXMLSerializer<AxesData>.Load(new MemoryStream(asset.bytes));
		// A later axis with the same name replaces the earlier one.
		foreach (VirtualAxis axis in data.Axes) {
			axis.Load();
			axes[axis.Name] = axis;
		}

		loaded = true;
		if (OnLoaded != null) OnLoaded();
	}

	#endregion
}
