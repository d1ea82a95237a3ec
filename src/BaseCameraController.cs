using UnityEngine;

/// <summary>
/// Base character camera controller.<br/>
/// Place on a Camera object attached to an empty/character controller.
/// </summary>
public abstract class BaseCameraController : MonoBehaviour {
	/// <summary>
	/// Hides Component.camera; assign it in the inspector.
	/// </summary>
	public new Camera camera;
	protected CharacterController controller;
	/// <summary>
	/// Load input axes when InputManager is loaded.
	/// </summary>
	protected abstract void LoadAxes();
	/// <summary>
	/// Reset character controller instantly to initial/existing position.
	/// </summary>
	public abstract void ResetController();
	/// <summary>
	/// Applies current values, such as when changing the clamp values.
	/// </summary>
	protected abstract void ApplyValues();
	
	/// <summary>
	/// Default alias is "Camera".
	/// </summary>
	public string inputAlias = "Camera";
	
	protected virtual void Awake() {
	}
	
	protected virtual void Start() {
		// Only logs; execution continues, so a missing camera still throws on the GetComponent
		// call below.
		if (!camera) Debug.LogError("No Camera component");
		
		//Take control of a CharacterController
		controller = camera.GetComponent<CharacterController>();
		
		// If input is already loaded, OnLoaded may not fire again, so axes are loaded directly;
		// otherwise loading waits for the event.
		if (InputManager.Instance.Loaded) LoadAxes();
		else InputManager.Instance.OnLoaded += InputManager_OnLoaded;
	}
	
	void InputManager_OnLoaded() {
		// Unsubscribe before calling LoadAxes so the handler runs only once per subscription, even
		// if OnLoaded fires again later.
		InputManager.Instance.OnLoaded -= InputManager_OnLoaded;
		LoadAxes();
	}
	
	/// <summary>
	/// Override default controller.<br/>
	/// This is usually used in external scripts for setting up dedicated controllers.<br/>
	/// Call this immediately after changing Unity scenes or instantiating a character as owner or else the old controller will be used.
	/// </summary>
	public void SetController(CharacterController controller) { this.controller = controller; }
	
	/// <summary>
	/// Sample the current position and rotation of the camera.<br/>
	/// This is useful for accessing values outside of the Update().
	/// </summary>
	public abstract void SamplePosition(out Vector3 position, out Quaternion rotation);
	
	protected virtual void Update() {
	}
}
