/*
 * Turns drags on this collider into orbit camera yaw and pitch through two inertia values updated
 * each frame. Both values are static, so every instance shares them.
 */
using UnityEngine;

public class UIOrbitCollider : MonoBehaviour {

	[SerializeField]
	private OrbitCameraController orbitController;

	private static Inertia yawInertia = new Inertia(0f, 0.75f);
	private static Inertia pitchInertia = new Inertia(0f, 0.75f);

	void Start() {
		yawInertia.loopRange = true;
		pitchInertia.loopRange = true;
		yawInertia.range = new Range(0f, 360f);
		pitchInertia.range = new Range(0f, 360f);
	}

	void Update() {
		yawInertia.Update();
		pitchInertia.Update();
		orbitController.yaw = yawInertia.value;
		orbitController.pitch = pitchInertia.value;
	}

	void OnDrag (Vector2 offset)
	{
		// Applies half the drag distance: a drag of 20 along x raises the yaw target by 10.
		yawInertia.target += offset.x * 0.5f;
		pitchInertia.target += offset.y * 0.5f;
	}
}
