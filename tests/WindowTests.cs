/*
 * Tests UIAnimatedWindow navigation: start-up through AppLoader, buttons that show one window and
 * hide another, back actions on the Escape key, the exit action, and the on-screen back button.
 * Windows are built with Scene.Load and a startVisible flag. A window counts as shown when it is
 * visible, still and at scale 1, and as hidden when it is not visible, still, and scaled below
 * 0.001 in x. Escape sets the key-up and runs one frame, so only the actions enabled at that
 * moment can react, and RunSeconds calls let the animations finish.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class WindowTests
{
    /// <summary>
    /// xUnit runs this per test, so the host, the log and the platform start fresh each time.
    /// </summary>
    public WindowTests() { EngineHost.Reset(); }

    static UIAnimatedWindow W(string name, bool visible = false) { return Scene.Load<UIAnimatedWindow>(name, "startVisible", visible); }
    static bool Shown(UIAnimatedWindow w) { return w.IsVisible && !w.IsAnimating && w.transform.localScale == Vector3.one; }
    /// <summary>
    /// Hidden windows stay active and are only scaled close to zero, which is why scale is part of
    /// the check.
    /// </summary>
    static bool Hidden(UIAnimatedWindow w) { return !w.IsVisible && !w.IsAnimating && w.transform.localScale.x < 0.001f; }
    /// <summary>
    /// The key-up only counts once a frame is run, which is when the back and exit actions can see
    /// it.
    /// </summary>
    static void Escape() { Input.SetKeyUp(KeyCode.Escape); EngineHost.RunFrame(); }

    [Fact]
    public void StartUpShowsTheMainMenuInTheConfiguredLanguageAndHidesTheOtherWindows()
    {
        LocaleManager.Reset();
        // The windows are created inactive, as in a loaded scene, and the loader is expected to
        // activate all of them as it wakes.
        var windows = new[] { "Main", "Game", "Contacts" }.Select(n =>
        {
            var go = new GameObject(n);
            go.SetActive(false);
            return go.AddComponent<UIAnimatedWindow>();
        }).ToList();
        var title = new GameObject("Title");
        title.transform.parent = windows[0].transform;
        var label = title.AddComponent<I18nNGUILabel>();
        label.textId = "menu_title";
        var app = new GameObject("App");
        app.SetActive(false);
        var loader = app.AddComponent<AppLoader>();
        EngineHost.SetField(loader, "windows", windows);
        EngineHost.SetField(loader, "mainMenu", windows[0]);
        app.SetActive(true);
        Assert.All(windows, w => Assert.True(w.gameObject.activeSelf));

        EngineHost.RunFrame();
        // After one frame the config and texts are loaded and the main menu is animating in; the
        // screen height is then 800.
        Assert.True(Config.Loaded && LocaleManager.Loaded && windows[0].IsAnimating);
        Assert.Equal(800, Screen.height);
        EngineHost.RunSeconds(0.5f);
        Assert.True(Shown(windows[0]));
        // The title shows the Spanish text for menu_title, the language chosen by the loaded
        // configuration.
        Assert.Equal("Menú principal", label.label.text);
        Assert.True(Hidden(windows[1]) && Hidden(windows[2]));
    }

    [Fact]
    public void ButtonsAndTheBackKeyMoveBetweenWindows()
    {
        UIAnimatedWindow menu = W("Menu", true), list = W("List"), detail = W("Detail");
        var listBack = list.gameObject.AddComponent<UIButtonBackAction>();
        EngineHost.SetField(listBack, "windowToShow", menu);
        var detailBack = detail.gameObject.AddComponent<UIButtonBackAction>();
        EngineHost.SetField(detailBack, "windowToShow", list);
        // Only one back action should answer Escape at a time, so the detail's action starts
        // disabled.
        detailBack.enabled = false;
        var events = new List<string>();
        menu.OnHideStarted += s => events.Add("hiding");
        menu.OnHide += s => events.Add("hidden");
        list.OnShow += s => events.Add("list shown");
        EngineHost.RunFrame();
        Assert.True(Shown(menu) && Hidden(list) && Hidden(detail));

        // Navigating starts hiding the menu at once while the list already counts as visible; the
        // list's OnShow fires only after the menu has hidden.
        Scene.Load<UIButtonNavigate>("ToList", "windowToShow", list, "windowToHide", menu).SendMessage("OnClick");
        Assert.Equal(new[] { "hiding" }, events);
        Assert.True(menu.IsAnimating && list.IsVisible);
        EngineHost.RunSeconds(0.4f);
        Assert.Equal(new[] { "hiding", "hidden", "list shown" }, events);
        Assert.True(Hidden(menu) && Shown(list));

        // The extended variant also swaps which back action is enabled, so Escape from the detail
        // returns to the list rather than to the menu.
        Scene.Load<UIButtonNavigateExtended>("ToDetail", "windowToShow", detail, "windowToHide", list,
            "backActionToEnable", detailBack, "backActionToDisable", listBack).SendMessage("OnClick");
        EngineHost.RunSeconds(0.4f);
        Assert.True(Hidden(list) && Shown(detail) && detailBack.enabled && !listBack.enabled);

        Escape();
        EngineHost.RunSeconds(0.4f);
        Assert.True(Hidden(detail) && Shown(list) && Hidden(menu));

        // An AR entry sets where the AR window's back action returns.
        Camera Cam(string n) { return new GameObject(n).AddComponent<Camera>(); }
        // The AR toggle records the detail as the window the AR back action returns to. The list
        // and the AR window are then switched with zero durations, so Escape from AR must return
        // to the detail, not to the list.
        var ar = Scene.Load<UIAR>("AR", "arCamera", Cam("ARCam"), "nguiCamera", Cam("UICam"),
            "behaviour", new GameObject("QCAR").AddComponent<QCARBehaviour>(),
            "arUiCamera", new GameObject("ARUI", typeof(Camera)).AddComponent<UICamera>(),
            "trackables", new List<BaseTrackableHandler>());
        Scene.Load<UIARToggle>("ARFromDetail", "uiAr", ar, "returnWindow", detail).SendMessage("OnClick");
        EngineHost.RunFrame();
        list.Hide(0f, 0f);
        ar.GetComponent<UIAnimatedWindow>().Show(0f, 0f);
        Escape();
        EngineHost.RunSeconds(0.4f);
        Assert.True(Hidden(ar.GetComponent<UIAnimatedWindow>()) && Shown(detail) && Hidden(list));
    }

    [Fact]
    public void ExitKeyQuitsOnlyWhileItsWindowIsVisibleAndStill()
    {
        var menu = W("Menu");
        // The exit action should quit only while the menu is visible and no longer animating.
        menu.gameObject.AddComponent<UIButtonExitAction>();
        var lives = Scene.Load<UILivesScreen>("Lives");
        EngineHost.RunFrame();
        // The first Escape comes while the menu is hidden; the second comes right after Show,
        // while the menu is still animating.
        Escape();
        Assert.False(EngineHost.QuitRequested);
        menu.Show();
        Escape();
        Assert.False(EngineHost.QuitRequested);

        bool shown = false;
        lives.OnShow += s => shown = true;
        // ShowImmediate raises OnShow and reaches full scale without a frame being run.
        lives.ShowImmediate();
        Assert.True(shown && Shown(lives));

        // Once the menu's animation has finished, Escape requests the quit.
        EngineHost.RunSeconds(0.4f);
        Escape();
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void OnScreenBackButtonHidesThroughTheEnabledBackActionAndStaysOnlyOnIPhoneOrWhenKept()
    {
        // AppLogic carries keepBackButtons, which each new back button reads when it starts.
        var app = Scene.Load<AppLogic>("App");
        UIAnimatedWindow menu = W("Menu"), list = W("List", true);
        // The disabled back action is added before the enabled one, so the button must choose the
        // enabled action, not simply the first.
        var disabled = list.gameObject.AddComponent<UIButtonBackAction>();
        disabled.enabled = false;
        EngineHost.SetField(list.gameObject.AddComponent<UIButtonBackAction>(), "windowToShow", menu);
        // Each call adds a new button and runs one frame; a destroyed object then compares equal
        // to null under Unity's == operator.
        GameObject Button()
        {
            var go = new GameObject("Back");
            go.transform.parent = list.transform;
            go.AddComponent<UIIosBackButton>();
            EngineHost.RunFrame();
            return go;
        }
        // By default the button removes itself.
        Assert.True(Button() == null);
        app.keepBackButtons = true;
        Assert.True(Button() != null);
        app.keepBackButtons = false;
        // On iPhone the button stays, and its click hides the list through the enabled back action
        // and shows the menu.
        Application.platform = RuntimePlatform.IPhonePlayer;
        Button().SendMessage("OnClick");
        EngineHost.RunSeconds(0.4f);
        Assert.True(Hidden(list) && Shown(menu));
    }
}
