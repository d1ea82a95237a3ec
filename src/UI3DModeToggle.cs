/*
 * A click switches the orbit view between the OrbitManager ids idNormal and idLocker, turning the
 * current one off before the other on, and swaps the button sprite to match.
 */
using UnityEngine;

public class UI3DModeToggle : MonoBehaviour  {
	[SerializeField]
	private UISprite sprite;

	[SerializeField]
	private int idNormal;

	[SerializeField]
	private int idLocker;

	private Mode mode;

	private enum Mode {
		Normal,
		Locker
	}

	void OnClick() {
	   if(mode == Mode.Normal) {
			OrbitManager.Instance.Toggle(false, idNormal);
			OrbitManager.Instance.Toggle(true, idLocker);
			mode = Mode.Locker;
			sprite.spriteName = "common/no_taquilla";
		}
		else {
			OrbitManager.Instance.Toggle(false, idLocker);
			OrbitManager.Instance.Toggle(true, idNormal);
			mode = Mode.Normal;
			sprite.spriteName = "common/taquilla";
		}
		sprite.MakePixelPerfect();
	}

	/// <summary>
	/// Enabling resets only the button to Normal mode; OrbitManager is not told, so it keeps
	/// whichever id was last toggled on.
	/// </summary>
	void OnEnable() {
		mode = Mode.Normal;
		sprite.spriteName = "common/taquilla";
		sprite.MakePixelPerfect();
	}
}
