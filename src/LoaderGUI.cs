using UnityEngine;

/// <summary>
/// Loader GUI class.
/// It requires the Loader class and it must NOT persist accross scenes.
/// </summary>
public class LoaderGUI : MonoBehaviour {

	#region VARIABLES

	#region SERIALIZED VARIABLES

	/// <summary>
	/// The Logo object.
	/// </summary>
	public Logo logo = new Logo();

	/// <summary>
	/// The Progress Bar object.
	/// </summary>
	public ProgressBar progressBar = new ProgressBar();

	#endregion

	#region NON-SERIALIZED VARIABLES

	/// <summary>
	/// The line material.
	/// </summary>
	private static Material lineMaterial = null;

	/// <summary>
	/// Logo Rect.
	/// </summary>
	private Rect logoRect;

	/// <summary>
	/// Background Progress Bar Rect.
	/// </summary>
	private Rect progressBackgroundRect;

	/// <summary>
	/// Foreground Progress Bar Rect.
	/// </summary>
	private Rect progressForegroundRect;

	/// <summary>
	/// Label Rect.
	/// </summary>
	private Rect labelRect;

	/// <summary>
	/// The label text.
	/// </summary>
	private string label;

	#endregion

	#endregion

	#region PUBLIC CLASSES

	/// <summary>
	/// Logo.
	/// </summary>
	[System.Serializable]
	public class Logo {

		/// <summary>
		/// The logo texture.
		/// </summary>
		public Texture2D texture;

		/// <summary>
		/// Position.
		/// It's relative to the center of the screen.
		/// </summary>
		public Vector2 position;

		/// <summary>
		/// Size.
		/// </summary>
		public Vector2 size;

	}

	/// <summary>
	/// Progress Bar.
	/// </summary>
	[System.Serializable]
	public class ProgressBar {

		/// <summary>
		/// Position.
		/// It's relative to the center of the screen.
		/// </summary>
		public Vector2 position;

		/// <summary>
		/// Size.
		/// </summary>
		public Vector2 size;

		/// <summary>
		/// Background color.
		/// </summary>
		public Color background = new Color (0.0f, 0.0f, 0.0f);

		/// <summary>
		/// Foreground color.
		/// </summary>
		public Color foreground = new Color (1.0f, 1.0f, 1.0f);

	}

	#endregion

	#region MONOBEHAVIOUR METHODS

	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake() {

	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update() {

		// Disable if loading is complete
		if (Loader.Instance.Progress == 1.0f) {
			// Progress is compared exactly to 1.0, so the screen only hides once the loader
			// reports a full value; the rects are then left as they were.
			gameObject.SetActive(false);
			return;
		}

		// Create Logo Rect
		logoRect = new Rect (logo.position.x, logo.position.y, logo.size.x, logo.size.y);
		// Position is an offset from the screen center: a 200x100 logo at (0,-50) on a 1280x720
		// screen lands at x 540, y 260.
		CenterRect(ref logoRect);

		// Create Back Progress Bar Rect
		progressBackgroundRect = new Rect (progressBar.position.x, progressBar.position.y, progressBar.size.x, progressBar.size.y);
		CenterRect(ref progressBackgroundRect);

		// Create Fore Progress Bar Rect
		progressForegroundRect = new Rect (progressBackgroundRect);
		// The foreground shares the background's origin and height; its width scales with
		// progress, e.g. a 300 wide bar at 0.25 gives 75.
		progressForegroundRect.width = progressBar.size.x * Loader.Instance.Progress;

		// Create progress label text
		label = (Loader.Instance.Progress * 100).ToString("0.00") + "% - " + Loader.Instance.Bytes + " bytes";
	}

	#endregion

	#region METHODS

	/// <summary>
	/// Positions a Rect relative to the screen center.
	/// </summary>
	/// <param name="r"> Rect to position. </param>
	private void CenterRect (ref Rect r) {
		// Adds half the free space on each axis, turning a center-relative offset into a top-left
		// screen position.
		r.x += (Screen.width - r.width) / 2;
		r.y += (Screen.height - r.height) / 2;
	}

	/// <summary>
	/// Raises the GUI event.
	/// </summary>
	private void OnGUI() {
		// Draw the logo
		GUI.DrawTexture (logoRect, logo.texture, ScaleMode.ScaleToFit);

		// Draw bars
		if (Event.current != null && Event.current.type == EventType.Repaint) {
			// GL drawing is only valid while repainting; in layout or input passes it would draw
			// nothing useful, so the bars are skipped there.
			DrawRect (progressBackgroundRect, progressBar.background);
			DrawRect (progressForegroundRect, progressBar.foreground);
		}

		// Draw label
		GUI.contentColor = progressBar.background;
		// The label is measured every GUI pass so it stays centered under the bar whatever its
		// length.
		Vector2 labelSize = GUI.skin.label.CalcSize (new GUIContent(label));
		// The label sits below the bar by half its own height, then gets centered like the other
		// rects.
		labelRect = new Rect (progressBar.position.x, progressBar.position.y + progressBar.size.y + labelSize.y / 2, labelSize.x, labelSize.y);
		CenterRect(ref labelRect);
		GUI.Label (labelRect, label);

		// Draw error
		if (!string.IsNullOrEmpty(Loader.Instance.Error)) {
			Vector2 errorSize = GUI.skin.label.CalcSize (new GUIContent (Loader.Instance.Error));
			// The error is centered horizontally and pinned to the bottom edge of the screen.
			Rect errorRect = new Rect ((Screen.width - errorSize.x) / 2.0f, Screen.height - errorSize.y, errorSize.x, errorSize.y);
			GUI.Label (errorRect, Loader.Instance.Error);
		}
	}

	/// <summary>
	/// Makes the material.
	/// </summary>
	private static void MakeMaterial() {
		// Built once from inline shader source: vertex color with alpha blending, no depth write
		// or culling, so flat colored quads draw over the GUI.
		lineMaterial = new Material("Shader \"Lines/Colored Blended\" {SubShader { Pass {   BindChannels { Bind \"Color\", color }   Blend SrcAlpha OneMinusSrcAlpha   ZWrite Off Cull Off Fog { Mode Off }} } }" );
		// Hidden and not saved, so the material outlives scene loads and is not written into the
		// scene.
		lineMaterial.hideFlags = HideFlags.HideAndDontSave;
		lineMaterial.shader.hideFlags = HideFlags.HideAndDontSave;
	}

	/// <summary>
	/// Draws a rectangle.
	/// </summary>
	/// <param name="r">R.</param>
	/// <param name="c">C.</param>
	private static void DrawRect(Rect r, Color c) {
		// Lazily creates the shared static material on the first bar drawn.
		if (!lineMaterial) {
			MakeMaterial();
		}
		// The pass must be set before GL.Begin so the quad uses the blended vertex-color shader.
		lineMaterial.SetPass(0);

		GL.Color (c);
		GL.Begin (GL.QUADS);
		// Vertices use GUI rect coordinates directly, so the quad lines up with GUI.DrawTexture
		// and GUI.Label output.
		GL.Vertex3(r.xMin, r.yMin, 0);
		GL.Vertex3(r.xMin, r.yMax, 0);
		GL.Vertex3(r.xMax, r.yMax, 0);
		GL.Vertex3(r.xMax, r.yMin, 0);
		GL.End();
	}

	#endregion
}
