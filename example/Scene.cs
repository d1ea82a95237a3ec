using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The app's scene, as the engine loads it from the scene file: its objects, their components and
/// their inspector values. Each root is built inactive, then all are activated together, so that
/// every Awake already sees its inspector values.
/// </summary>
public static class Scene
{
	#region VARIABLES

	/// <summary>
	/// What a button also sends on a click besides OnClick, as NGUI's button messages do.
	/// </summary>
	public static readonly List<(GameObject button, GameObject target, string method)> ButtonMessages = new List<(GameObject, GameObject, string)>();

	public static readonly List<UIAnimatedWindow> Windows = new List<UIAnimatedWindow>();
	public static UIAnimatedWindow MainMenu;
	public static OrbitCameraController Orbit;
	public static readonly List<GameObject> Models = new List<GameObject>();
	public static readonly List<TrackableBehaviour> Targets = new List<TrackableBehaviour>();

	private static readonly List<GameObject> roots = new List<GameObject>();

	#endregion

	public static void Load()
	{
		Add<AppLogic>(Root("AppLogic"), "keepBackButtons", false, "hideArrangeButtons", false);
		Add<InputManager>(Root("InputManager"));
		Add<Loader>(Root("Loader"));
		// The loading screen hides its own object when done, so it has one of its own.
		Add<LoaderGUI>(Root("LoaderGUI"),
			"logo", new LoaderGUI.Logo { texture = Resources.Load<Texture2D>("logo"), position = new Vector2(0f, -120f), size = new Vector2(256f, 128f) },
			"progressBar", new LoaderGUI.ProgressBar { position = new Vector2(0f, 40f), size = new Vector2(400f, 16f) });

		// Cameras: the NGUI camera of the flat screens, the AR camera with the AR screens' NGUI camera.
		GameObject uiRoot = Root("UI Root");
		GameObject uiCamera = Child("UICamera", uiRoot);
		Camera nguiCamera = Add<Camera>(uiCamera);
		UICamera nguiUICamera = Add<UICamera>(uiCamera);
		GameObject arCamera = Root("ARCamera");
		QCARBehaviour qcar = Add<QCARBehaviour>(arCamera);
		GameObject arUiCamera = Child("ARUICamera", arCamera);
		Add<Camera>(arUiCamera);
		UICamera arUICamera = Add<UICamera>(arUiCamera);

		// The windows first, so that buttons can name any of them.
		MainMenu = Window<UIAnimatedWindow>("MainMenu", uiRoot);
		UIAnimatedWindow contacts = Window<UIAnimatedWindow>("Contacts", uiRoot);
		UIAnimatedWindow game = Window<UIAnimatedWindow>("Game", uiRoot);
		UIAnimatedWindow noConnection = Window<UIAnimatedWindow>("NoConnection", game.gameObject);
		UILivesScreen livesScreen = Window<UILivesScreen>("LivesScreen", game.gameObject);
		UIPrizeScreen prizeScreen = Window<UIPrizeScreen>("PrizeScreen", game.gameObject);
		UIAnimatedWindow ar = Window<UIAnimatedWindow>("AR", uiRoot);
		UIAnimatedWindow viewer = Window<UIAnimatedWindow>("Viewer3D", uiRoot);
		Add<AppLoader>(Root("AppLoader"), "windows", Windows, "mainMenu", MainMenu);

		// Back actions: Escape returns to the main menu; on a sub-screen of the game the game's own
		// back action reacts too, so the sub-screen and the game close together.
		UIButtonBackAction contactsBack = Add<UIButtonBackAction>(contacts.gameObject, "windowToShow", MainMenu);
		UIButtonBackAction contactsBackTo3D = Add<UIButtonBackAction>(contacts.gameObject, "windowToShow", viewer, "enabled", false);
		UIGameBackButtonAction gameBack = Add<UIGameBackButtonAction>(game.gameObject, "windowToShow", MainMenu);
		Add<UIButtonBackAction>(noConnection.gameObject);
		Add<UIButtonBackAction>(livesScreen.gameObject);
		Add<UIButtonBackAction>(prizeScreen.gameObject);
		Add<UIButtonBackAction>(ar.gameObject, "windowToShow", MainMenu);
		Add<UIButtonBackAction>(viewer.gameObject, "windowToShow", MainMenu);

		// Main menu.
		GameObject menu = MainMenu.gameObject;
		Add<UIButtonExitAction>(menu);
		Label("Title", menu, "menu_title");
		Add<LocaleSwitchNGUI>(Text("Spanish", menu, "ES").gameObject, "language", "es");
		Add<LocaleSwitchNGUI>(Text("English", menu, "EN").gameObject, "language", "en");
		GameObject gameButton = Button("GameButton", menu, "menu_game", game, MainMenu);
		ButtonMessages.Add((gameButton, game.gameObject, "StartGame"));
		Add<UIButtonNavigateExtended>(Label("ContactsButton", menu, "menu_contacts").gameObject,
			"windowToShow", contacts, "windowToHide", MainMenu, "backActionToEnable", contactsBack, "backActionToDisable", contactsBackTo3D);
		GameObject arButton = Button("ARButton", menu, "menu_ar", ar, MainMenu);
		Button("ViewerButton", menu, "menu_3d", viewer, MainMenu);
		Add<UIOpenUrlOnClick>(Label("WebLink", menu, "menu_web").gameObject, "url", "https://www.example.com/");

		// Contacts.
		Label("Title", contacts.gameObject, "representatives_title");
		Contact("Contact1", contacts.gameObject, "Laura Gómez", "laura.gomez@example.com", "+34 600 000 001");
		Contact("Contact2", contacts.gameObject, "Carlos Ruiz", "carlos.ruiz@example.com", "+34 600 000 002");

		// The game: its controller and the parts it drives.
		GameObject g = game.gameObject;
		Label("Title", g, "menu_game");
		GameObject hud = Child("Hud", g);
		List<UISprite> lives = new List<UISprite> { Sprite("Life1", hud, "game/life"), Sprite("Life2", hud, "game/life"), Sprite("Life3", hud, "game/life") };
		GameObject playButton = Label("PlayButton", hud, "game_play").gameObject;
		ButtonMessages.Add((playButton, g, "Play"));
		// Shown once the slot machine is centred.
		playButton.SetActive(false);
		UIGame uiGame = Add<UIGame>(hud, "sprites", lives, "playButton", playButton);
		// Each entry to the game hides the play button until the slot machine is centred again.
		ButtonMessages.Add((gameButton, hud, "HidePlayButton"));
		UILabel dateTitle = Text("DateTitle", g, "");
		UILabel dateLabel = Text("DateLabel", g, "");
		GameObject slots = Child("SlotMachine", g);
		SlotMachine slotMachine = Add<SlotMachine>(slots,
			"reels", new List<UISprite> { Sprite("Reel1", slots, ""), Sprite("Reel2", slots, ""), Sprite("Reel3", slots, "") },
			"symbols", new List<string> { "slot/Charger", "slot/Usb", "slot/Wine", "slot/Ham" });
		Label("Message", noConnection.gameObject, "game_noConnection");
		Label("Message", livesScreen.gameObject, "game_noLives");
		GameObject livesOk = Button("LivesOk", livesScreen.gameObject, "game_prizeOk", null, livesScreen);
		ButtonMessages.Add((livesOk, g, "DoHide"));
		Label("Message", prizeScreen.gameObject, "game_prize");
		UISprite prizeSprite = Sprite("Prize", prizeScreen.gameObject, "");
		GameObject recover = Child("RecoverCheck", prizeScreen.gameObject);
		UIPrizeRecoverCheck check = Add<UIPrizeRecoverCheck>(recover, "check", Sprite("Tick", recover, "common/tick"));
		GameObject prizeOk = Button("PrizeOk", prizeScreen.gameObject, "game_prizeOk", null, prizeScreen);
		ButtonMessages.Add((prizeOk, g, "RecoverPrize"));
		ButtonMessages.Add((prizeOk, g, "CheckLives"));
		Set(prizeScreen, "check", check, "okButton", prizeOk.transform);

		TrackableHandler slotTarget = Target("SlotTarget", "slotmachine", g, "OnSlotMachineCentered");
		PlayMakerFSM fsm = Add<PlayMakerFSM>(g);
		Add<GameController>(g, "fsm", fsm, "checkDate", true, "isTablet", false, "isFakeWebService", false,
			"dateLabel", dateLabel, "dateTitle", dateTitle, "prizeSprite", prizeSprite, "uiGame", uiGame,
			"arCamera", arCamera.GetComponent<Camera>(), "nguiCamera", nguiUICamera, "behaviour", qcar, "arUiCamera", arUICamera,
			"trackables", new List<TrackableHandler> { slotTarget }, "slotMachine", slotMachine);
		Set(gameBack, "controller", g.GetComponent<GameController>());

		// The game's FSM: each state calls the controller or shows a screen, as the game's graph does.
		fsm.enabled = false;
		fsm.SetStart(g, "CheckConnection");
		fsm.AddTransition("OnConnectionFound", g, "CheckDate");
		fsm.AddTransition("OnConnectionNotFound", noConnection.gameObject, "Show");
		fsm.AddTransition("OnDateCorrect", g, "CheckPendingPrize");
		// The screens show on the NGUI camera, which AR turns off.
		fsm.AddTransition("PrizePending", g, "StopAR");
		fsm.AddTransition("PrizePending", prizeScreen.gameObject, "ShowImmediate");
		fsm.AddTransition("NoPrizePending", g, "CheckLives");
		fsm.AddTransition("EnoughtLives", g, "SetLives");
		fsm.AddTransition("EnoughtLives", g, "StartAR");
		fsm.AddTransition("NotEnoughtLives", g, "SetLives");
		fsm.AddTransition("NotEnoughtLives", g, "StopAR");
		fsm.AddTransition("NotEnoughtLives", livesScreen.gameObject, "ShowImmediate");

		// The AR window, entered from the main menu.
		Label("Title", ar.gameObject, "menu_ar");
		TrackableHandler arTarget = Target("ARTarget", "catalogue", null, null);
		Add<UIAR>(ar.gameObject, "arCamera", arCamera.GetComponent<Camera>(), "nguiCamera", nguiCamera, "behaviour", qcar,
			"arUiCamera", arUICamera, "trackables", new List<BaseTrackableHandler> { arTarget });
		Add<UIARToggle>(arButton, "uiAr", ar.GetComponent<UIAR>(), "returnWindow", MainMenu);

		// The 3D view: the orbit camera round a stage holding one model per mode.
		GameObject stage = Root("Stage");
		Models.Add(Model("ModelNormal", stage));
		Models.Add(Model("ModelLocker", stage));
		GameObject orbitCamera = Root("OrbitCamera");
		Orbit = Add<OrbitCameraController>(orbitCamera, "camera", Add<Camera>(orbitCamera), "target", stage.transform, "targetOffset", new Vector3(0f, 1f, 0f));
		Add<OrbitManager>(Root("OrbitManager"), "controller", Orbit, "targets", new List<OrbitManager.TargetElement> { Element(0, Models[0]), Element(1, Models[1]) });

		GameObject v = viewer.gameObject;
		Label("Title", v, "menu_3d");
		GameObject flat = Child("Flat", v);
		Sprite("Picture", flat, "viewer/product");
		GameObject view3D = Child("View3D", v);
		GameObject modeToggle = Child("ModeToggle", view3D);
		Add<UI3DModeToggle>(modeToggle, "sprite", Add<UISprite>(modeToggle), "idNormal", 0, "idLocker", 1);
		GameObject orbitCollider = Child("OrbitCollider", v);
		UIOrbitCollider uiOrbit = Add<UIOrbitCollider>(orbitCollider, "orbitController", Orbit);
		Add<UI3DToggle>(Label("Toggle3D", v, "menu_3d").gameObject, "id", 0, "container", flat, "container3D", view3D, "uiOrbitController", uiOrbit);
		Add<UIButtonNavigateExtended>(Label("ContactButton", v, "menu_contacts").gameObject,
			"windowToShow", contacts, "windowToHide", viewer, "backActionToEnable", contactsBackTo3D, "backActionToDisable", contactsBack);

		// The scene is loaded: every object wakes.
		foreach (GameObject root in roots)
			root.SetActive(true);
	}

	#region BUILDERS

	private static GameObject Root(string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		roots.Add(go);
		return go;
	}

	private static GameObject Child(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>
	/// Sets inspector values by name, as the scene file does.
	/// </summary>
	private static T Set<T>(T target, params object[] fields)
	{
		for (int i = 0; i < fields.Length; i += 2)
			EngineHost.SetField(target, (string)fields[i], fields[i + 1]);
		return target;
	}

	private static T Add<T>(GameObject go, params object[] fields) where T : Component
	{
		return Set(go.AddComponent<T>(), fields);
	}

	private static T Window<T>(string name, GameObject parent) where T : UIAnimatedWindow
	{
		T window = Add<T>(Child(name, parent), "startVisible", false);
		Windows.Add(window);
		return window;
	}

	private static UILabel Text(string name, GameObject parent, string text)
	{
		UILabel label = Add<UILabel>(Child(name, parent));
		label.text = text;
		return label;
	}

	/// <summary>
	/// A label whose text comes from the texts file.
	/// </summary>
	private static UILabel Label(string name, GameObject parent, string textId)
	{
		UILabel label = Text(name, parent, "");
		Add<I18nNGUILabel>(label.gameObject, "textId", textId);
		return label;
	}

	private static UISprite Sprite(string name, GameObject parent, string spriteName)
	{
		return Add<UISprite>(Child(name, parent), "spriteName", spriteName);
	}

	private static GameObject Button(string name, GameObject parent, string textId, UIAnimatedWindow show, UIAnimatedWindow hide)
	{
		GameObject go = Label(name, parent, textId).gameObject;
		Add<UIButtonNavigate>(go, "windowToShow", show, "windowToHide", hide);
		return go;
	}

	private static void Contact(string id, GameObject parent, string name, string mail, string phone)
	{
		GameObject go = Child(id, parent);
		UITexture photo = Add<UITexture>(Child(id + "Photo", go));
		UILabel nameLabel = Text(id + "Name", go, ""), phoneLabel = Text(id + "Phone", go, ""), mailLabel = Text(id + "Mail", go, "");
		GameObject meeting = Label(id + "Meeting", go, "representatives_meeting").gameObject;
		Add<UIContact>(go, "info", Set(new ContactInfo(), "name", name, "mail", mail, "phone", phone),
			"nameLabel", nameLabel, "phoneLabel", phoneLabel, "mailLabel", mailLabel, "photo", photo, "arrangeMeeting", meeting);
		ButtonMessages.Add((meeting, go, "ArrangeMeeting"));
	}

	/// <summary>
	/// An image target with its handler and the content shown while the camera sees it.
	/// </summary>
	private static TrackableHandler Target(string name, string trackableName, GameObject target, string message)
	{
		GameObject go = Root(name);
		Targets.Add(Add<ImageTargetBehaviour>(go, "mTrackableName", trackableName));
		Add<MeshRenderer>(Child(name + "Content", go), "enabled", false);
		return Add<TrackableHandler>(go, "target", target, "message", message);
	}

	private static GameObject Model(string name, GameObject stage)
	{
		GameObject go = Child(name, stage);
		Add<MeshRenderer>(go);
		return go;
	}

	private static OrbitManager.TargetElement Element(int id, GameObject model)
	{
		return Set(new OrbitManager.TargetElement(), "id", id, "target", model.transform);
	}

	#endregion
}
