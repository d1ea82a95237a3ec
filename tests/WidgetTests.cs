/*
 * Tests the NGUIBillboard label that tracks a world target on the UI, the NGUIEventProxy and
 * NGUIInputChangeProxy forwarders, and UIButtonCustom's state when it is re-enabled. Billboard
 * builds a main camera that skips the UI layer, a UI root whose orthographic camera sees only that
 * layer, and an inactive label that gets its fields before it wakes; every visibility change goes
 * into the shared changes list. Time is advanced with RunFrame, or with RunSeconds where a
 * blocking collider is added or removed and elsewhere after the first frame. The other tests drive
 * components through SendMessage, mouse input and UICamera's static scheme, hover and selection.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// World labels and event forwarding.
public class WidgetTests
{
    /// <summary>
    /// Cameras and ignore masks are built from 1 &lt;&lt; 8, so this single layer separates UI
    /// objects from the world.
    /// </summary>
    const int UILayer = 8;

    public WidgetTests() { EngineHost.Reset(); }

    /// <summary>
    /// An orthographic size of 360 gives a view 720 units high; a near clip of -10 keeps objects at
    /// z 0 inside the view.
    /// </summary>
    static GameObject UiCamera(GameObject parent = null)
    {
        var go = new GameObject("UI Camera") { layer = UILayer };
        go.transform.parent = parent?.transform;
        Camera cam = go.AddComponent<Camera>();
        (cam.orthographic, cam.orthographicSize, cam.nearClipPlane, cam.cullingMask) = (true, 360f, -10f, 1 << UILayer);
        return go;
    }

    /// <summary>
    /// Shared by the handler that Billboard attaches; xUnit creates a new test object per test, so
    /// each test starts with an empty list.
    /// </summary>
    readonly List<bool> changes = new List<bool>();

    // The main camera at the origin looking along z, and a label under the UI root following the target.
    NGUIBillboard Billboard(Transform target, params object[] fields)
    {
        // The main camera sits at the origin looking along +z and sees everything except the UI
        // layer, so a target at z 10 is 10 units ahead.
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>().cullingMask = ~(1 << UILayer);
        var root = new GameObject("UI Root") { layer = UILayer };
        root.AddComponent<UIRoot>();
        UiCamera(root);
        var go = new GameObject("Label") { layer = UILayer };
        go.transform.parent = root.transform;
        // The label stays inactive until its target, ignore lists, fields and handler are in
        // place, so the change forced on enable is recorded too.
        go.SetActive(false);
        go.AddComponent<UILabel>();
        go.AddComponent<BoxCollider>();
        var label = go.AddComponent<NGUIBillboard>();
        (label.target, label.ignoreLayers, label.ignoreColliders) = (target, 1 << UILayer, new List<Collider>());
        for (int i = 0; i < fields.Length; i += 2) EngineHost.SetField(label, (string)fields[i], fields[i + 1]);
        label.OnVisibilityChanged += (sender, visible) => changes.Add(visible);
        go.SetActive(true);
        return label;
    }

    /// <summary>
    /// Shown requires that the billboard reports itself visible and has its label and collider
    /// enabled; hiding turns all three off.
    /// </summary>
    static bool Shown(NGUIBillboard label) => label.Visible && label.GetComponent<UILabel>().enabled && label.GetComponent<BoxCollider>().enabled;

    static BoxCollider Box(string name, Vector3 at, Vector3 size)
    {
        var box = new GameObject(name).AddComponent<BoxCollider>();
        (box.transform.position, box.size) = (at, size);
        return box;
    }

    static Transform At(Vector3 p)
    {
        Transform t = new GameObject("Machine").transform;
        t.position = p;
        return t;
    }

    [Fact]
    public void LabelFollowsItsTargetHidesWhenBlockedOrOutOfRangeAndScales()
    {
        Transform target = At(new Vector3(0f, 0f, 10f));
        // The offset of 20 is added in UI space, and the distance of 10 lies between the full-size
        // bound of 5 and the vanishing bound of 25.
        var label = Billboard(target, "offset", new Vector3(0f, 20f, 0f), "minimumDistance", 5f, "maximumDistance", 25f);
        EngineHost.RunFrame();
        Assert.True(Shown(label));
        Assert.Equal(new Vector3(0f, 20f, 10f), label.transform.localPosition);
        Assert.Equal(0.75f, label.transform.localScale.x, 4);   // 10 between 5 (full size) and 25 (none)

        // Placing the target at viewport (0.75, 0.25), 10 units deep, should move the label right
        // of and below the UI centre.
        target.position = Camera.main.ViewportToWorldPoint(new Vector3(0.75f, 0.25f, 10f));
        EngineHost.RunFrame();
        Assert.Equal((320f, -160f), (label.transform.localPosition.x, label.transform.localPosition.y));

        // A solid wall at z 5 lies between the camera and the target, and time is advanced rather
        // than running a single frame, as for every blocking change here.
        var wall = Box("Wall", new Vector3(0f, 0f, 5f), new Vector3(100f, 100f, 1f));
        EngineHost.RunSeconds(0.2f);
        Assert.False(label.Visible || label.GetComponent<UILabel>().enabled || label.GetComponent<BoxCollider>().enabled);
        wall.gameObject.SetActive(false);
        EngineHost.RunSeconds(0.2f);
        Assert.True(Shown(label));
        // At 30 the target is past the maximum of 25, so the label hides and its scale falls to 0.
        target.position = new Vector3(0f, 0f, 30f);
        EngineHost.RunSeconds(0.2f);
        Assert.Equal((false, 0f), (label.Visible, label.transform.localScale.x));
        // Re-enabling restores scale 1 before any frame runs.
        label.gameObject.SetActive(false);
        label.gameObject.SetActive(true);
        Assert.Equal(Vector3.one, label.transform.localScale);
        target.position = new Vector3(0f, 0f, 10f);
        EngineHost.RunFrame();
        Assert.True(Shown(label));
        // The first is forced on enable; hiding and showing force one each.
        Assert.Equal(new[] { false, true, false, true, false, false, false, true }, changes);
    }

    [Theory]
    [InlineData(0f, 0f, 100f, 0f, 0f, true, 1f)]     // no distance bounds: no culling, no scaling
    [InlineData(0f, 0f, 3f, 5f, 25f, false, 1f)]     // too close
    [InlineData(50f, 0f, 10f, 5f, 25f, false, 1f)]   // off screen
    [InlineData(0f, 0f, -10f, 5f, 25f, false, 1f)]   // behind the camera
    public void LabelShowsOnlyOnScreenAndWithinRange(float x, float y, float z, float min, float max, bool shown, float scale)
    {
        // A minimum and maximum of 0 turn off distance culling and scaling, so a target 100 away
        // shows at full size; hidden labels keep scale 1 because they are hidden by disabling, not
        // by scaling.
        var label = Billboard(At(new Vector3(x, y, z)), "minimumDistance", min, "maximumDistance", max);
        EngineHost.RunFrame();
        Assert.Equal((shown, scale), (Shown(label), label.transform.localScale.x));
    }

    [Fact]
    public void OnlySolidUnlistedCollidersBeforeTheTargetBlock()
    {
        // The target carries its own collider, which blocks until it is listed. The trigger in
        // front, the wall behind and the box on the UI layer are each expected not to block.
        Transform target = Box("Machine", new Vector3(0f, 0f, 10f), Vector3.one).transform;
        Box("Glass", new Vector3(0f, 0f, 5f), new Vector3(10f, 10f, 1f)).isTrigger = true;
        Box("Back wall", new Vector3(0f, 0f, 20f), new Vector3(10f, 10f, 1f));
        Box("UI panel", new Vector3(0f, 0f, 6f), new Vector3(10f, 10f, 1f)).gameObject.layer = UILayer;
        var label = Billboard(target);
        EngineHost.RunFrame();
        Assert.False(Shown(label));   // the target's own collider is in the way
        // Listing the target's collider removes the last blocker.
        label.ignoreColliders.Add(target.GetComponent<Collider>());
        EngineHost.RunSeconds(0.2f);
        Assert.True(Shown(label));
    }

    [Fact]
    public void WithoutAUICameraTheLabelTakesItsScreenPointFromTheCentre()
    {
        // A culling mask of 1 draws only the first layer, and no UI camera exists, so the label
        // has no UI camera to map through.
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>().cullingMask = 1;
        Transform target = At(Vector3.zero);
        var go = new GameObject("Label") { layer = UILayer };
        go.SetActive(false);
        var label = go.AddComponent<NGUIBillboard>();
        (label.target, label.ignoreColliders) = (target, new List<Collider>());
        go.SetActive(true);
        target.position = Camera.main.ViewportToWorldPoint(new Vector3(0.75f, 0.25f, 10f));
        EngineHost.RunFrame();
        // x and y are the target's offset from the screen centre, 320 right and 180 down, and z is
        // its depth of 10.
        Assert.Equal(new Vector3(320f, -180f, 10f), label.transform.localPosition);
    }

    /// <summary>
    /// Receives OnInputChanged from NGUIInputChangeProxy and keeps the input's value.
    /// </summary>
    class Form : MonoBehaviour
    {
        public string entered;
        void OnInputChanged(UIInput input) { entered = input.value; }
    }

    [Fact]
    public void ProxyForwardsAClickButtonKeepsItsHoverAndInputChangesArePassedOn()
    {
        // UICamera's static state is cleared so that hover or selection left by other tests cannot
        // change the button's state.
        UICamera.currentScheme = UICamera.ControlScheme.Mouse;
        UICamera.hoveredObject = UICamera.selectedObject = null;
        UiCamera().AddComponent<UICamera>();
        var link = Scene.Load<UIOpenUrlOnClick>("Link", "url", "http://127.0.0.1/offer");
        var go = new GameObject("Offer") { layer = UILayer };
        go.SetActive(false);
        go.AddComponent<UISprite>();
        // The 100 by 100 box at the origin, seen through the UI camera, lies under the mouse at
        // the screen centre.
        go.AddComponent<BoxCollider>().size = new Vector3(100f, 100f, 0f);
        var button = go.AddComponent<UIButtonCustom>();
        var proxy = go.AddComponent<NGUIEventProxy>();
        (proxy.target, proxy.onClick) = (link.gameObject, true);
        var events = new List<string>();
        proxy.OnPressEvent += pressed => events.Add("press " + pressed);
        proxy.OnClickEvent += () => events.Add("click");
        go.SetActive(true);

        // The button goes down in one frame and up in the next, which gives press True, then press
        // False, then click.
        Input.mousePosition = new Vector3(640f, 360f, 0f);
        Input.SetMouseButton(0, true);
        EngineHost.RunFrame();
        Assert.Equal(UIButtonColor.State.Pressed, button.state);
        Input.SetMouseButton(0, false);
        EngineHost.RunFrame();
        Assert.Equal(new[] { "press True", "press False", "click" }, events);
        Assert.Equal(new[] { "OpenURL: http://127.0.0.1/offer" }, EngineHost.Log);
        go.SetActive(false);
        // Re-enabled while the mouse is still over it, the button returns to Hover, not Normal.
        go.SetActive(true);   // shown again with the mouse still over it
        Assert.Equal(UIButtonColor.State.Hover, button.state);

        var input = Scene.Load<UIInput>("Name");
        var form = Scene.Load<Form>("Form");
        // The proxy sends the input's changes to its target's OnInputChanged.
        EngineHost.SetField(input.gameObject.AddComponent<NGUIInputChangeProxy>(), "target", form.gameObject);
        input.value = "Ana";
        Assert.Equal("Ana", form.entered);
        var alone = Scene.Load<UIInput>("Alone");
        alone.gameObject.AddComponent<NGUIInputChangeProxy>();
        alone.value = "Eva";   // no target: nothing is forwarded
        Assert.Equal(("Eva", "Ana"), (alone.value, form.entered));
    }

    /// <summary>
    /// Subscribes to every proxy event and records each one's name and argument in order.
    /// </summary>
    static List<string> Listen(NGUIEventProxy p)
    {
        var got = new List<string>();
        p.OnHoverEvent += v => got.Add("Hover " + v);
        p.OnPressEvent += v => got.Add("Press " + v);
        p.OnClickEvent += () => got.Add("Click");
        p.OnDoubleClickEvent += () => got.Add("DoubleClick");
        p.OnSelectEvent += v => got.Add("Select " + v);
        p.OnDragEvent += v => got.Add("Drag " + v);
        p.OnDropEvent += v => got.Add("Drop " + v.name);
        p.OnInputEvent += v => got.Add("Input " + v);
        p.OnTooltipEvent += v => got.Add("Tooltip " + v);
        p.OnScrollEvent += v => got.Add("Scroll " + v);
        p.OnKeyEvent += v => got.Add("Key " + v);
        return got;
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void EachSwitchGatesItsForwardingWhileEveryEventIsRaised(bool on)
    {
        var target = Scene.Load<NGUIEventProxy>("Target");
        var proxy = Scene.Load<NGUIEventProxy>("Proxy", "target", target.gameObject);
        List<string> raised = Listen(proxy), forwarded = Listen(target);
        // The array holds pairs of message name and argument; null means that the message is sent
        // without an argument.
        object[] messages = { "OnHover", true, "OnPress", false, "OnClick", null, "OnDoubleClick", null, "OnSelect", true,
            "OnDrag", new Vector2(2f, 3f), "OnDrop", new GameObject("Ball"), "OnInput", "Ana", "OnTooltip", true, "OnScroll", 2f, "OnKey", KeyCode.Escape };
        for (int i = 0; i < messages.Length; i += 2)
        {
            var name = (string)messages[i];
            // The switch field is the message name with its leading 'O' made lower case: OnHover
            // gives onHover.
            EngineHost.SetField(proxy, "o" + name.Substring(1), on);
            if (messages[i + 1] == null) proxy.SendMessage(name);
            else proxy.SendMessage(name, messages[i + 1]);
        }
        // Drag shows Vector2's ToString with one decimal, and Drop shows the dropped object's
        // name.
        string[] all = { "Hover True", "Press False", "Click", "DoubleClick", "Select True", "Drag (2.0, 3.0)", "Drop Ball", "Input Ana",
            "Tooltip True", "Scroll 2", "Key Escape" };
        // The proxy raises its own events whatever the switches say; only forwarding to the target
        // follows them.
        Assert.Equal(all, raised);
        Assert.Equal(on ? all : new string[0], forwarded);
    }

    /// <summary>
    /// Under the controller scheme, being selected gives Hover and being only hovered does not;
    /// with the mouse, selection alone gives Normal, and with touch even both give Normal.
    /// </summary>
    [Theory]
    [InlineData(UICamera.ControlScheme.Controller, false, true, UIButtonColor.State.Hover)]
    [InlineData(UICamera.ControlScheme.Controller, true, false, UIButtonColor.State.Normal)]
    [InlineData(UICamera.ControlScheme.Mouse, false, true, UIButtonColor.State.Normal)]
    [InlineData(UICamera.ControlScheme.Touch, true, true, UIButtonColor.State.Normal)]
    public void ReenabledButtonTakesTheStateOfTheInputScheme(UICamera.ControlScheme scheme, bool hovered, bool selected, UIButtonColor.State state)
    {
        var button = Scene.Load<UIButtonCustom>("Button");
        button.gameObject.SetActive(false);
        UICamera.currentScheme = scheme;
        UICamera.hoveredObject = hovered ? button.gameObject : null;
        UICamera.selectedObject = selected ? button.gameObject : null;
        // The state is read right after activation, without running a frame.
        button.gameObject.SetActive(true);
        Assert.Equal(state, button.state);
    }
}
