using UnityEngine;

/// <summary>
/// Base of the app's windows: whether the window is shown, and the events raised as it shows and
/// hides.
/// </summary>
public abstract class UIWindow : MonoBehaviour {

	public delegate void WindowHandler(UIWindow sender);

	/// <summary>
	/// Raised when a show has finished.
	/// </summary>
	public event WindowHandler OnShow;

	/// <summary>
	/// Raised when a hide has finished.
	/// </summary>
	public event WindowHandler OnHide;

	/// <summary>
	/// Raised as soon as a hide is asked for, before it moves.
	/// </summary>
	public event WindowHandler OnHideStarted;

	protected bool isVisible;

	/// <summary>
	/// True from a Show until the next Hide, whether or not the move has finished.
	/// </summary>
	public bool IsVisible {
		get { return isVisible; }
	}

	protected void RaiseShow() {
		if(OnShow != null)
			OnShow(this);
	}

	protected void RaiseHide() {
		if(OnHide != null)
			OnHide(this);
	}

	protected void RaiseHideStarted() {
		if(OnHideStarted != null)
			OnHideStarted(this);
	}
}
