/*
 * Runs GameController against a local GameServer over HTTP and checks the FSM events it raises,
 * the prize sprite, the life colours and the counts the server reports. The constructor resets the
 * host and the locale, then loads the config and the texts. StartGame points serviceUrl at a free
 * loopback port, starts a server there only when a date is given, and builds an FSM whose
 * transitions chain the connection, date, prize and lives checks. It sets the controller's fields
 * before the first frame. Dispose stops the server, and events are read back from log lines
 * prefixed "FSM event: ".
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The prize game through WebService against the game server's stand-in.
public class WebServiceTests : IDisposable
{
    /// <summary>
    /// Stays null when a test starts without a server date, hence the null-conditional call in
    /// Dispose.
    /// </summary>
    GameServer server;
    GameController game;
    UISprite prize;
    UILabel dateTitle;
    UISprite[] lives;

    public WebServiceTests()
    {
        EngineHost.Reset();
        LocaleManager.Reset();
        Config.LoadFromResources();
        LocaleManager.LoadFromResources("xml/texts");
    }

    public void Dispose() { server?.Stop(); }

    /// <summary>
    /// 11 is the length of "FSM event: ", so only the event name remains.
    /// </summary>
    static string[] Events() => EngineHost.Log.Where(l => l.StartsWith("FSM event: ")).Select(l => l.Substring(11)).ToArray();

    /// <summary>
    /// Runs frames until the event has been logged or the limit of 10 is reached; the bool tells
    /// which happened.
    /// </summary>
    static bool Run(string fsmEvent) => EngineHost.RunUntil(() => Events().Contains(fsmEvent), 10);

    // The game's scene with the real service; the FSM runs the checks one after another as the app's does.
    void StartGame(DateTime? serverDate)
    {
        int port = Loopback.FreePort();
        // Without a date no server starts, yet the URL still names the free port, so requests find
        // nothing listening.
        if (serverDate != null)
        {
            server = new GameServer(port, serverDate);
            server.Start();
        }
        Config.SetVar("serviceUrl", "http://127.0.0.1:" + port + "/Service/");

        var go = new GameObject("Game");
        var fsm = go.AddComponent<PlayMakerFSM>();
        // Kept disabled while its start state and transitions are added.
        fsm.enabled = false;
        fsm.SetStart(go, "CheckConnection");
        // Each event moves to the next check on the same object; events with no transition, such
        // as PrizePending or OnDateIncorrect, end the chain.
        fsm.AddTransition("OnConnectionFound", go, "CheckDate");
        fsm.AddTransition("OnDateCorrect", go, "CheckPendingPrize");
        fsm.AddTransition("NoPrizePending", go, "CheckLives");
        fsm.AddTransition("EnoughtLives", go, "SetLives");

        lives = Enumerable.Range(0, 3).Select(i => new GameObject("Life" + i).AddComponent<UISprite>()).ToArray();
        var ui = new GameObject("UIGame").AddComponent<UIGame>();
        EngineHost.SetField(ui, "sprites", lives);
        EngineHost.SetField(ui, "playButton", new GameObject("Play"));
        var slots = new GameObject("SlotMachine").AddComponent<SlotMachine>();
        EngineHost.SetField(slots, "reels", Enumerable.Range(0, 3).Select(i => new GameObject("Reel" + i).AddComponent<UISprite>()).ToArray());
        EngineHost.SetField(slots, "symbols", new[] { "Charger", "Usb", "Wine", "Ham" });

        game = go.AddComponent<GameController>();
        prize = new GameObject("Prize").AddComponent<UISprite>();
        dateTitle = new GameObject("DateTitle").AddComponent<UILabel>();
        foreach (var f in new (string, object)[] { ("fsm", fsm), ("checkDate", true), ("isFakeWebService", false), ("uiGame", ui),
            ("slotMachine", slots), ("prizeSprite", prize), ("dateTitle", dateTitle), ("dateLabel", new GameObject("Date").AddComponent<UILabel>()),
            ("arCamera", new GameObject("ARCamera").AddComponent<Camera>()), ("behaviour", new GameObject("QCAR").AddComponent<QCARBehaviour>()), ("trackables", new TrackableHandler[0]) })
            EngineHost.SetField(game, f.Item1, f.Item2);
        // One frame lets the components start before StartGame enters the FSM's first state.
        EngineHost.RunFrame();
        game.StartGame();
    }

    // What the server itself says, asked through a WebService of its own.
    static int Ask(Action<WebService> call)
    {
        // int.MinValue marks "no answer yet"; either event overwrites it, and a pending prize is
        // stored as its int value.
        int answer = int.MinValue;
        var ws = new WebService();
        ws.OnUserLifeCountRecovered += n => answer = n;
        ws.OnPendingPrizeRecovered += p => answer = (int)p;
        call(ws);
        // If no answer arrives within the limit of 5, the sentinel is returned.
        EngineHost.RunUntil(() => answer != int.MinValue, 5);
        return answer;
    }

    [Fact]
    public void PrizeGameAgainstTheServer()
    {
        StartGame(new DateTime(2014, 4, 4));
        // The first run passes all four checks in order, and every life shows green.
        Assert.True(Run("EnoughtLives"));
        Assert.Equal(new[] { "OnConnectionFound", "OnDateCorrect", "NoPrizePending", "EnoughtLives" }, Events());
        Assert.All(lives, s => Assert.Equal(Color.green, s.color));

        // The server's first play of a user wins the charger, and each play takes a life on both sides.
        game.OnSlotMachineCentered();
        // One play shows the charger as the prize and turns the last of three lives red, and the
        // server likewise reports 2 lives left.
        game.Play();
        Assert.True(Run("PrizePending"));
        Assert.Equal("ar/PrizesScreen/Charger", prize.spriteName);
        Assert.Equal(new[] { Color.green, Color.green, Color.red }, lives.Select(s => s.color));
        // The device identifier is the user key the game sends, so asking with it reads the same
        // server record.
        string user = SystemInfo.deviceUniqueIdentifier;
        Assert.Equal(2, Ask(w => w.GetUserLifeCount(user)));

        // The prize stays pending on the server until the game recovers it.
        prize.spriteName = null;
        // The sprite is cleared first, so the second PrizePending together with the charger sprite
        // proves the prize was read from the server again.
        game.CheckPendingPrize();
        Assert.True(EngineHost.RunUntil(() => Events().Count(e => e == "PrizePending") == 2, 5));
        Assert.Equal("ar/PrizesScreen/Charger", prize.spriteName);
        game.RecoverPrize();
        // Ask is repeated on each frame until the server answers -1, which is taken as "no pending
        // prize" once the recovery has landed.
        Assert.True(EngineHost.RunUntil(() => Ask(w => w.HasPendingPrize(user)) == -1, 5));
        // Any exception or WebService message logged during the whole run fails the test.
        Assert.DoesNotContain(EngineHost.Log, l => l.Contains("Exception") || l.Contains("WebService:"));
    }

    [Fact]
    public void ServerDateAfterTheWindowShowsTheAfterTexts()
    {
        // A server date after the game window fails the date check, and the title is expected to
        // show the Spanish end text from the loaded texts.
        StartGame(new DateTime(2014, 4, 6));
        Assert.True(Run("OnDateIncorrect"));
        Assert.Equal("El juego ha terminado", dateTitle.text);
    }

    [Fact]
    public void ConnectionNotFoundWhenNothingAnswers()
    {
        // With nothing listening, the connection check raises OnConnectionNotFound and the chain
        // stops there.
        StartGame(null);
        Assert.True(Run("OnConnectionNotFound"));
        Assert.DoesNotContain("OnConnectionFound", Events());
    }
}
