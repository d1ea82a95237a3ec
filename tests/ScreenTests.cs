/*
 * Checks three UI components through the engine host: the prize screen's OK button, which follows
 * the recover tick box; the link, which writes OpenURL lines to the host log; and the contact
 * card, which fills its labels and launches intents. Each test starts from a reset host. Objects
 * are built with Scene.Load so their fields are set before they wake, and a frame is run so
 * start-up code executes. The components are then driven with SendMessage or direct calls, and the
 * tests read back scales, label texts, active flags and EngineHost.Log.
 */
using UnityEngine;
using Xunit;

// The prize screen, the web link and the contacts.
public class ScreenTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this reset gives every test an empty scene and
    /// log, and the iPhone platform set in one test does not carry into the next.
    /// </summary>
    public ScreenTests() { EngineHost.Reset(); }

    /// <summary>
    /// Unlike Scene.Load, the component is added to an already active object, so it wakes at once
    /// with default fields; this is used for widgets that only need to exist.
    /// </summary>
    static T New<T>(string name) where T : Component { return new GameObject(name).AddComponent<T>(); }

    [Fact]
    public void PrizeOkButtonAppearsOnlyOnceTheRecoverBoxIsTicked()
    {
        var check = Scene.Load<UIPrizeRecoverCheck>("Check", "check", New<UISprite>("Tick"));
        Transform ok = new GameObject("Ok").transform;
        // The screen is given both the check box and the OK transform that it scales.
        var screen = Scene.Load<UIPrizeScreen>("Prize", "check", check, "okButton", ok);
        // One frame lets both components start before the screen is shown.
        EngineHost.RunFrame();

        screen.Show();
        // While unticked, the OK button is scaled to almost nothing; ticking sets its x scale to 1
        // and unticking hides it again.
        Assert.True(ok.localScale.x < 0.01f);
        check.SendMessage("OnClick");
        Assert.Equal(1f, ok.localScale.x);
        check.SendMessage("OnClick");
        Assert.True(ok.localScale.x < 0.01f);

        // The box is ticked and the screen is shown again with a delay; the show is expected to
        // clear the tick and hide the OK button. ShowImmediate does the same and also brings the
        // screen itself to scale 1 at once.
        check.SendMessage("OnClick");
        screen.Show(0.3f);
        Assert.False(check.IsChecked);
        Assert.True(ok.localScale.x < 0.01f);
        check.SendMessage("OnClick");
        screen.ShowImmediate();
        Assert.False(check.IsChecked);
        Assert.True(ok.localScale.x < 0.01f && screen.transform.localScale.x == 1f);
    }

    [Fact]
    public void LinkOpensItsUrlAndAnEmptyOneNothing()
    {
        // Every OpenURL call adds one log entry, so a log with a single entry proves that the
        // empty url opened nothing.
        Scene.Load<UIOpenUrlOnClick>("Web", "url", "http://127.0.0.1/app").SendMessage("OnClick");
        Scene.Load<UIOpenUrlOnClick>("Empty", "url", "").SendMessage("OnClick");
        Assert.Equal(new[] { "OpenURL: http://127.0.0.1/app" }, EngineHost.Log);
    }

    static UIContact Contact(out GameObject button, bool hideButtons = false)
    {
        // AppLogic is loaded first so its hideArrangeButtons setting is in place before the
        // contact wakes; the out parameter hands back the meeting button so tests can read its
        // active flag.
        Scene.Load<AppLogic>("AppLogic", "hideArrangeButtons", hideButtons);
        var info = new ContactInfo();
        EngineHost.SetField(info, "name", "Ana Ruiz");
        EngineHost.SetField(info, "mail", "ana@example.com");
        EngineHost.SetField(info, "phone", "+34 600 000 000");
        // A 4 by 4 texture lets the test identify the photo by its width.
        EngineHost.SetField(info, "photo", new Texture2D(4, 4));
        button = new GameObject("Arrange");
        return Scene.Load<UIContact>("Contact", "info", info, "nameLabel", New<UILabel>("Name"), "phoneLabel", New<UILabel>("Phone"),
            "mailLabel", New<UILabel>("Mail"), "photo", New<UITexture>("Photo"), "arrangeMeeting", button);
    }

    /// <summary>
    /// Looks a label up by object name, which works because Contact gives each label its own name.
    /// </summary>
    static string Label(string name) { return EngineHost.Find(name).GetComponent<UILabel>().text; }

    [Fact]
    public void ContactShowsItsDataAndArrangesAMeetingByMail()
    {
        // The texts are loaded and English is selected before the contact wakes, because the mail
        // subject is expected in English.
        LocaleManager.LoadFromResources("xml/texts");
        LocaleManager.CurrentLanguage = "en";
        var contact = Contact(out GameObject button);
        EngineHost.RunFrame();
        Assert.Equal(("Ana Ruiz", "ana@example.com", "+34 600 000 000"), (Label("Name"), Label("Mail"), Label("Phone")));
        Assert.Equal(4, EngineHost.Find("Photo").GetComponent<UITexture>().mainTexture.width);
        Assert.True(button.activeSelf);

        contact.ArrangeMeeting();
        LaunchIntentPlugin.GetInstance().LaunchIntent("file:///sdcard/Docs/Brochure.PDF?v=2");
        LaunchIntentPlugin.GetInstance().LaunchIntent("http://127.0.0.1/page");
        // Prefix that the host writes before each call into the Android launcher class.
        const string launcher = "Android: com.calsazo.plugin.LaunchIntentPlugin.Launcher.";
        Assert.Contains(launcher + "LaunchMailIntent(\"ana@example.com\", \"Meeting request\")", EngineHost.Log);
        Assert.Contains(launcher + "LaunchIntent(\"file:///sdcard/Docs/Brochure.PDF?v=2\", \"application/pdf\")", EngineHost.Log);
        Assert.Contains(launcher + "LaunchIntent(\"http://127.0.0.1/page\", \"*/*\")", EngineHost.Log);
    }

    [Fact]
    public void MeetingButtonHiddenOnIPhoneOrByTheAppSetting()
    {
        // Here the meeting button is hidden by the AppLogic setting alone, on the default
        // platform.
        Contact(out GameObject bySetting, true);
        EngineHost.RunFrame();
        Assert.False(bySetting.activeSelf);

        // The second reset clears the first scene so that the earlier AppLogic and button cannot
        // be found; this time the iPhone platform alone must hide the button.
        EngineHost.Reset();
        Application.platform = RuntimePlatform.IPhonePlayer;
        Contact(out GameObject onIPhone);
        EngineHost.RunFrame();
        Assert.False(onIPhone.activeSelf);
    }
}
