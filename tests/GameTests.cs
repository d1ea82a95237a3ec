/*
 * Builds the prize game scene by hand and runs it on EngineHost's clock to check GameController
 * and its parts. The tests cover a full game, from the connection check to a back-key exit,
 * against a GameServer on loopback. They also cover how trackable handlers show content and count
 * finds, and when the camera is asked to focus. Effects are read from sprite names, component
 * switches and EngineHost.Log lines such as FSM events and focus requests, which Count tallies.
 * BuildGame sets the controller's fields by name, then runs one second so that start-up has turned
 * AR off before a test goes on.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Status = TrackableBehaviour.Status;

public class GameTests
{
    /// <summary>
    /// This is the line CameraDevice.SetFocusMode logs for each trigger-auto request, so its count
    /// in the log is the number of focus requests.
    /// </summary>
    const string Focus = "CameraDevice.SetFocusMode(FOCUS_MODE_TRIGGERAUTO)";
    GameObject game, playButton, content;
    GameController controller;
    PlayMakerFSM fsm;
    UISprite prize;
    List<UISprite> lives, reels;
    Camera arCamera, nguiCamera;
    QCARBehaviour qcar;
    TrackableHandler handler;

    public GameTests()
    {
        EngineHost.Reset();
        // Every test starts with the image tracker stopped, and trackables ignore SetStatus until
        // something starts it.
        QCARWrapper.Instance.ImageTrackerStop();
    }

    static int Count(string line) { return EngineHost.Log.Count(l => l == line); }

    /// <summary>
    /// Makes n sprites, each on its own object named s0, s1 and so on.
    /// </summary>
    static List<UISprite> Sprites(int n) { return Enumerable.Range(0, n).Select(i => new GameObject("s" + i).AddComponent<UISprite>()).ToList(); }

    static Camera Cam(string name, bool ui)
    {
        var go = new GameObject(name);
        // The UICamera goes on before the Camera, and the controller is later handed the UICamera
        // for its NGUI and AR UI fields.
        if(ui) go.AddComponent<UICamera>();
        return go.AddComponent<Camera>();
    }

    // A target with a TrackableBehaviour, one piece of content (renderer and collider) and the handler.
    T Target<T>(string name) where T : MonoBehaviour
    {
        var go = new GameObject(name);
        go.AddComponent<ImageTargetBehaviour>();
        content = new GameObject(name + "Content");
        content.transform.parent = go.transform;
        content.AddComponent<MeshRenderer>();
        content.AddComponent<BoxCollider>();
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Content counts as shown only when both its renderer and its collider are on.
    /// </summary>
    static bool Shown(GameObject c) { return c.GetComponent<Renderer>().enabled && c.GetComponent<Collider>().enabled; }

    // The game scene: controller and its FSM, UIGame, the slot machine on the target, the AR and UI cameras.
    void BuildGame()
    {
        game = new GameObject("GameController");
        game.AddComponent<ConnectionChecker>();
        controller = game.AddComponent<GameController>();
        fsm = new GameObject("FSM").AddComponent<PlayMakerFSM>();
        // Left off while the scene is built; the back-key check at the end expects it off again.
        fsm.enabled = false;

        var uiGame = new GameObject("UIGame").AddComponent<UIGame>();
        EngineHost.SetField(uiGame.gameObject.AddComponent<UIAnimatedWindow>(), "startVisible", true);
        // Ties the back key to this controller, and the Escape check at the end goes through it.
        EngineHost.SetField(uiGame.gameObject.AddComponent<UIGameBackButtonAction>(), "controller", controller);
        playButton = new GameObject("PlayButton");
        playButton.SetActive(false);
        lives = Sprites(3);
        EngineHost.SetField(uiGame, "sprites", lives);
        EngineHost.SetField(uiGame, "playButton", playButton);

        handler = Target<TrackableHandler>("SlotTarget");
        // On a find, the handler is expected to send OnSlotMachineCentered to the controller's
        // object.
        EngineHost.SetField(handler, "target", game);
        EngineHost.SetField(handler, "message", "OnSlotMachineCentered");
        var slot = new GameObject("SlotMachine").AddComponent<SlotMachine>();
        slot.transform.parent = handler.transform;
        reels = Sprites(3);
        EngineHost.SetField(slot, "reels", reels);
        // There are four symbols, and the reels are expected to start on the first three.
        EngineHost.SetField(slot, "symbols", new List<string> { "charger", "usb", "wine", "ham" });

        arCamera = Cam("ARCamera", false);
        qcar = arCamera.gameObject.AddComponent<QCARBehaviour>();
        nguiCamera = Cam("UICamera", true);
        prize = Sprites(1)[0];
        var set = new Dictionary<string, object> {
            { "fsm", fsm }, { "prizeSprite", prize }, { "uiGame", uiGame }, { "arCamera", arCamera },
            { "nguiCamera", nguiCamera.GetComponent<UICamera>() }, { "behaviour", qcar },
            { "arUiCamera", Cam("ARUICamera", true).GetComponent<UICamera>() },
            { "trackables", new List<TrackableHandler> { handler } }, { "slotMachine", slot } };
        foreach(var kv in set) EngineHost.SetField(controller, kv.Key, kv.Value);
        // Start's InitAR turns AR off after half a second.
        EngineHost.RunSeconds(1f);
    }

    /// <summary>
    /// AR counts as running only when all four hold: AR camera and QCAR behaviour on, NGUI camera
    /// off and the tracker started.
    /// </summary>
    bool ARRunning { get { return arCamera.enabled && qcar.enabled && !nguiCamera.enabled && QCARWrapper.Instance.TrackerRunning; } }

    /// <summary>
    /// 3.1 s covers a whole spin: the first spin below has not settled at 1.8 s but has by 3.0 s.
    /// </summary>
    void Spin() { controller.Play(); EngineHost.RunSeconds(3.1f); }

    [Fact]
    public void PrizeGameRunsFromStartToTheSpinsAndBackEndsIt()
    {
        int port = Loopback.FreePort();
        // The connection check asks the service's address (here the server stand-in on loopback).
        var server = new GameServer(port, null);
        server.Start();
        try
        {
            Config.LoadFromResources();
            Config.SetVar("serviceUrl", "http://127.0.0.1:" + port + "/Service/");
            BuildGame();
            // The game FSM's states, each calling the controller as it is entered.
            fsm.SetStart(game, "CheckConnection");
            fsm.AddTransition("OnConnectionFound", game, "CheckDate");
            fsm.AddTransition("OnDateCorrect", game, "CheckPendingPrize");
            fsm.AddTransition("NoPrizePending", game, "CheckLives");
            fsm.AddTransition("EnoughtLives", game, "StartAR");
            // Starts the FSM at CheckConnection, and each state's event moves it on until StartAR
            // turns AR on.
            controller.StartGame();
            // The chain needs server round trips over several frames, so the test waits up to 5 s
            // for AR.
            Assert.True(EngineHost.RunUntil(() => ARRunning, 5f));
            Assert.Equal("ar/PrizesScreen/NoPrize", prize.spriteName);
            Assert.False(lives[0].gameObject.activeSelf);
            Assert.Equal(new[] { "charger", "usb", "wine" }, reels.Select(r => r.spriteName));
            // Before the target is found, the slot machine's content stays hidden.
            Assert.False(Shown(content));

            handler.GetComponent<TrackableBehaviour>().SetStatus(Status.TRACKED);
            Assert.True(Shown(content) && playButton.activeSelf);
            // Finding the target shows the content and the play button and raises SlotMachineFixed
            // once.
            Assert.Equal(1, Count("FSM event: SlotMachineFixed"));

            // The fake service gives Ham, nothing, Wine, nothing, Charger.
            controller.Play();
            EngineHost.RunFrame();
            // Two frames apart, the reels show different symbols, which shows they are turning.
            string[] turning = reels.Select(r => r.spriteName).ToArray();
            EngineHost.RunFrame();
            Assert.NotEqual(turning, reels.Select(r => r.spriteName));
            EngineHost.RunSeconds(1.8f);
            // At 1.8 s into the spin no prize has been reported; by 3.0 s the reels settle on ham
            // and PrizePending is raised.
            Assert.Equal(0, Count("FSM event: PrizePending"));
            EngineHost.RunSeconds(1.2f);
            Assert.Equal("ar/PrizesScreen/Ham", prize.spriteName);
            Assert.All(reels, r => Assert.Equal("ham", r.spriteName));
            Assert.Equal(1, Count("FSM event: PrizePending"));

            Spin();
            // The second answer is nothing, so the reels are expected to stop on mixed symbols
            // with the play button still shown.
            Assert.True(reels.Select(r => r.spriteName).Distinct().Count() > 1);
            Assert.True(playButton.activeSelf);
            Spin();
            // The third answer, Wine, gives the second PrizePending.
            Assert.All(reels, r => Assert.Equal("wine", r.spriteName));
            Assert.Equal(2, Count("FSM event: PrizePending"));

            // The real service counts lives down; none left turns a losing spin into NotEnoughtLives.
            EngineHost.SetField(controller, "lives", 0);
            // The fourth answer is nothing again, and with 0 lives the controller raises
            // NotEnoughtLives and hides the play button.
            Spin();
            Assert.Equal(1, Count("FSM event: NotEnoughtLives"));
            Assert.False(playButton.activeSelf);

            // The back key mid-spin stops AR, the FSM and the reels.
            controller.Play();
            EngineHost.RunFrame();
            // Escape is released between two frames of the spin.
            Input.SetKeyUp(KeyCode.Escape);
            EngineHost.RunFrame();
            string[] stopped = reels.Select(r => r.spriteName).ToArray();
            EngineHost.RunSeconds(3f);
            // Three more seconds leave the reels as they stopped, so the spin ended at the key and
            // did not run on to its end.
            Assert.Equal(stopped, reels.Select(r => r.spriteName));
            Assert.False(fsm.enabled || arCamera.enabled || qcar.enabled || playButton.activeSelf || Shown(content));
            Assert.True(nguiCamera.enabled && !QCARWrapper.Instance.TrackerRunning && !handler.IsEnabled);
        }
        finally
        {
            // Stopped in finally so the port is freed even when an assert fails.
            server.Stop();
        }
    }

    /// <summary>
    /// Counts the Found messages sent to its object.
    /// </summary>
    public class Receiver : MonoBehaviour { public int found; public void Found() { found++; } }

    [Fact]
    public void TargetsShowContentOncePerFindAndDisabledHandlersIgnoreChanges()
    {
        // SetStatus below takes effect only while the tracker runs.
        QCARWrapper.Instance.ImageTrackerStart();
        var byDefault = Target<DefaultTrackableEventHandler>("Default");
        GameObject defaultContent = content;
        var handler = Target<TrackableHandler>("Handler");
        var receiver = new GameObject("Receiver").AddComponent<Receiver>();
        EngineHost.SetField(handler, "target", receiver.gameObject);
        EngineHost.SetField(handler, "message", "Found");
        // One frame lets both handlers start before any status change.
        EngineHost.RunFrame();
        TrackableBehaviour[] targets = { byDefault.GetComponent<TrackableBehaviour>(), handler.GetComponent<TrackableBehaviour>() };
        // Gives one status to both targets, checks that the default handler and TrackableHandler
        // agree, and returns whether the content is shown.
        System.Func<Status, bool> see = s =>
        {
            foreach(var t in targets) t.SetStatus(s);
            Assert.Equal(Shown(content), Shown(defaultContent));
            return Shown(content);
        };
        // The reset gives a known state with no find yet.
        handler.DoReset();
        Assert.False(see(Status.NOT_FOUND));
        // Each status past NOT_FOUND shows the content, but the three together count as one find,
        // so Found arrives once.
        Assert.True(see(Status.DETECTED) && see(Status.TRACKED) && see(Status.EXTENDED_TRACKED));
        Assert.Equal(1, receiver.found);
        Assert.False(see(Status.NOT_FOUND));
        // Losing the target and finding it again is a new find, so found goes from 1 to 2.
        Assert.True(see(Status.TRACKED));
        Assert.Equal(2, receiver.found);

        // Reset forgets the find, so the same status counts as a new one.
        handler.DoReset();
        // The reset also hides the content.
        Assert.False(Shown(content));
        targets[1].SetStatus(Status.TRACKED);
        Assert.True(Shown(content));
        Assert.Equal(3, receiver.found);

        // A disabled handler ignores status changes, so there is no content and no message.
        handler.IsEnabled = false;
        handler.DoReset();
        targets[1].SetStatus(Status.TRACKED);
        Assert.False(Shown(content));
        Assert.Equal(3, receiver.found);
    }

    [Fact]
    public void CameraFocusesAtOnceEvery10SecondsAndOnTapsWhileARRuns()
    {
        BuildGame();
        // BuildGame left AR off, so 11 s pass without a focus request.
        EngineHost.RunSeconds(11f);
        Assert.Equal(0, Count(Focus));

        controller.StartAR();
        EngineHost.RunFrame();
        // StartAR asks for focus on its first frame and then every 10 s.
        Assert.Equal(1, Count(Focus));
        EngineHost.RunSeconds(10f);
        Assert.Equal(2, Count(Focus));

        // A tap focuses at once and restarts the 10 s count.
        EngineHost.RunSeconds(4f);
        // The tap comes 4 s after the second focus. The old schedule would focus 6 s later, so
        // having no request at 7 s shows the count restarted, and the next request comes 10 s
        // after the tap.
        Input.SetMouseButtonUp(0);
        EngineHost.RunFrame();
        Assert.Equal(3, Count(Focus));
        EngineHost.RunSeconds(7f);
        Assert.Equal(3, Count(Focus));
        EngineHost.RunSeconds(3.1f);
        Assert.Equal(4, Count(Focus));
        // A touch ending also counts as a tap.
        Input.SetTouches(new Touch { phase = TouchPhase.Ended });
        EngineHost.RunFrame();
        Assert.Equal(5, Count(Focus));

        controller.StopAR();
        // With AR stopped, 25 s pass without another request.
        EngineHost.RunSeconds(25f);
        Assert.Equal(5, Count(Focus));
    }
}
