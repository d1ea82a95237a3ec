using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The app's start: loads the scene and runs the engine's frame loop. The terminal is the phone's
/// screen, keys and camera: each line typed is a touch, a key or what the camera sees, then the
/// frames run and the screen is printed.
/// </summary>
public static class Program
{
	private const string Help =
		"click NAME           touch a button (those marked * on the screen)\n" +
		"key KEY              press and release a key, e.g. key Escape (back)\n" +
		"drag NAME DX DY      drag on an object, e.g. drag OrbitCollider 100 0\n" +
		"track NAME STATUS    what the camera sees of a target: NOT_FOUND, DETECTED, TRACKED, EXTENDED_TRACKED\n" +
		"wait SECONDS         let time pass (a spin takes 3 s)\n" +
		"quit";

	private static int logShown;

	public static void Main()
	{
		// The app runs on a phone.
		Application.platform = RuntimePlatform.Android;
		Scene.Load();
		// Start-up: config and texts load, then the main menu shows.
		EngineHost.RunUntil(() => Scene.MainMenu.IsVisible && !Scene.MainMenu.IsAnimating, 10f);
		Print();
		Console.WriteLine("(type help for the commands)");

		string line;
		while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			if (Console.IsInputRedirected)
				Console.WriteLine("> " + line.Trim());
			string command = words[0].ToLowerInvariant();
			if (command == "quit")
				break;
			if (command == "help")
			{
				Console.WriteLine(Help);
				continue;
			}
			try
			{
				float seconds = Do(command, words);
				EngineHost.RunSeconds(seconds);
				// Then until the downloads are done and no window moves.
				EngineHost.RunUntil(() => Loader.Instance.Progress >= 1f && !Scene.Windows.Any(w => w.IsAnimating), 10f);
			}
			catch (Exception e)
			{
				Console.WriteLine("? " + (e.InnerException ?? e).Message + " (help lists the commands)");
				continue;
			}
			Print();
		}
	}

	/// <summary>
	/// Does one command and gives the seconds to run after it.
	/// </summary>
	private static float Do(string command, string[] words)
	{
		switch (command)
		{
			case "click":
				GameObject button = Touch(words[1]);
				// A tap: the button's OnClick, and the touch that the app itself watches.
				button.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
				Input.SetMouseButtonUp(0);
				foreach (var message in Scene.ButtonMessages.Where(m => m.button == button))
					message.target.SendMessage(message.method);
				return 1f;
			case "key":
				Input.SetKeyUp((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
				return 1f;
			case "drag":
				Touch(words[1]).SendMessage("OnDrag", new Vector2(Number(words[2]), Number(words[3])));
				return 1f;
			case "track":
				TrackableBehaviour target = Find(words[1]).GetComponent<TrackableBehaviour>();
				if (!target.SetStatus((TrackableBehaviour.Status)Enum.Parse(typeof(TrackableBehaviour.Status), words[2], true)))
					Console.WriteLine("  (the camera is off: nothing seen)");
				return 1f;
			case "wait":
				return Number(words[1]);
		}
		throw new Exception("unknown command " + command);
	}

	private static GameObject Find(string name)
	{
		GameObject go = EngineHost.Find(name);
		if (go == null)
			throw new Exception("no object " + name);
		return go;
	}

	private static GameObject Touch(string name)
	{
		GameObject go = Find(name);
		if (!OnScreen(go))
			throw new Exception(name + " is not on the screen");
		return go;
	}

	private static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Active, not faded out and not shrunk away by a hidden window or a hidden button.
	/// </summary>
	private static bool OnScreen(GameObject go)
	{
		if (!go.activeInHierarchy)
			return false;
		UIWidget widget = go.GetComponent<UIWidget>();
		if (widget != null && widget.alpha <= 0f)
			return false;
		for (Transform t = go.transform; t != null; t = t.parent)
			if (t.localScale.x < 0.001f)
				return false;
		return true;
	}

	#region PRINTING

	/// <summary>
	/// The windows on screen with their labels, sprites and buttons (marked *), the camera views,
	/// then what was logged since the last print.
	/// </summary>
	private static void Print()
	{
		foreach (UIAnimatedWindow window in Scene.Windows.Where(w => w.IsVisible && OnScreen(w.gameObject)))
		{
			Console.WriteLine("[" + window.name + "]");
			foreach (Transform child in window.GetComponentsInChildren<Transform>())
			{
				GameObject go = child.gameObject;
				if (go == window.gameObject || NGUITools.FindInParents<UIAnimatedWindow>(go) != window || !OnScreen(go))
					continue;
				string text = Describe(go);
				if (text != null)
					Console.WriteLine("  " + text);
			}
		}
		if (QCARWrapper.Instance.CameraRunning)
			Console.WriteLine("[camera] " + string.Join(", ", Scene.Targets.Select(t =>
				t.name + " " + t.CurrentStatus + (t.GetComponentInChildren<Renderer>().enabled ? " (content shown)" : ""))));
		if (Scene.Orbit.enabled)
			Console.WriteLine("[3D] " + Scene.Models.First(m => m.activeSelf).name + " yaw " + Scene.Orbit.yaw.ToString("0.0") +
				" pitch " + Scene.Orbit.pitch.ToString("0.0") + " distance " + Scene.Orbit.distance.ToString("0.0"));
		for (; logShown < EngineHost.Log.Count; logShown++)
			Console.WriteLine("  | " + EngineHost.Log[logShown]);
	}

	private static string Describe(GameObject go)
	{
		bool button = Scene.ButtonMessages.Any(m => m.button == go) || go.GetComponents<MonoBehaviour>().Any(c =>
			c.GetType().GetMethod("OnClick", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null ||
			c.GetType().GetMethod("OnDrag", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null);
		UILabel label = go.GetComponent<UILabel>();
		UISprite sprite = go.GetComponent<UISprite>();
		string text = null;
		if (label != null && label.text != "")
			text = "\"" + label.text + "\"";
		else if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName))
			text = "[" + sprite.spriteName + (sprite.color == Color.green ? " green" : sprite.color == Color.red ? " red" : "") + "]";
		if (text == null && !button)
			return null;
		return go.name + (button ? "*" : "") + (text != null ? " " + text : "");
	}

	#endregion
}
