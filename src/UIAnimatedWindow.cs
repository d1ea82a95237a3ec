using UnityEngine;

/// <summary>
/// A window shown and hidden by scaling it: Vector3.one when shown, a tiny scale when hidden, moved
/// over animTime seconds after delay seconds by the window's own Update.
/// </summary>
public class UIAnimatedWindow : UIWindow {

	#region EDITOR

	/// <summary>
	/// Start applies Show(0, 0) when set, Hide(0, 0) otherwise.
	/// </summary>
	[SerializeField]
	private bool startVisible;

	/// <summary>
	/// Seconds the argument-free Show and Hide take.
	/// </summary>
	[SerializeField]
	private float animTime = 0.3f;

	#endregion

	/// <summary>
	/// A tiny scale hides the window without deactivating it, so its behaviours keep running.
	/// </summary>
	protected static readonly Vector3 hiddenScale = Vector3.one * 0.000001f;

	private bool isAnimating;
	private bool moving;
	private Vector3 fromScale;
	private Vector3 toScale;
	private float startTime;
	private float duration;

	/// <summary>
	/// True from a Show or Hide until its move ends, the delay included.
	/// </summary>
	public bool IsAnimating {
		get { return isAnimating; }
	}

	#region MONOBEHAVIOUR METHODS

	/// <summary>
	/// Subclasses hook their parts here; the window itself needs nothing before Start.
	/// </summary>
	protected virtual void Awake() {
	}

	void Start() {
		// A window set visible raises one OnShow here at start-up, a hidden one an OnHide.
		if(startVisible)
			Show(0f, 0f);
		else
			Hide(0f, 0f);
	}

	void Update() {
		if(isAnimating)
			Step();
	}

	#endregion

	#region METHODS

	public virtual void Show() {
		isVisible = true;
		Move(Vector3.one, animTime, 0f);
	}

	public virtual void Show(float animTime, float delay = 0) {
		isVisible = true;
		Move(Vector3.one, animTime, delay);
	}

	public virtual void Hide() {
		Hide(animTime, 0f);
	}

	public virtual void Hide(float animTime, float delay = 0) {
		isVisible = false;
		RaiseHideStarted();
		Move(hiddenScale, animTime, delay);
	}

	/// <summary>
	/// Replaces any move under way; a time and delay of 0 end at once, inside the call.
	/// </summary>
	private void Move(Vector3 scale, float time, float delay) {
		toScale = scale;
		duration = time;
		startTime = Time.time + delay;
		moving = false;
		isAnimating = true;
		if(time <= 0f && delay <= 0f)
			Step();
	}

	private void Step() {
		if(Time.time < startTime)
			return;
		// The move starts from wherever the window is once the delay is over.
		if(!moving) {
			fromScale = transform.localScale;
			moving = true;
		}
		float t = duration > 0f ? Mathf.Clamp01((Time.time - startTime) / duration) : 1f;
		transform.localScale = fromScale + (toScale - fromScale) * t;
		if(t < 1f)
			return;
		isAnimating = false;
		if(isVisible)
			RaiseShow();
		else
			RaiseHide();
	}

	#endregion
}
