/*
 * Checks camera controllers driven by the axes that InputManager loads, how an axis value builds
 * up and falls back over frames, and how conditions and sequences decide when an input counts. It
 * also checks a toggle that swaps a window's flat widgets for an orbit view. Cam puts a controller
 * and its Camera on one object and gives a target to controllers that take one. Hold presses or
 * releases keys on the test Input, and per-frame axis values are divided by the frame time so they
 * compare as rates.
 */
using UnityEngine;
using Xunit;

// Camera controllers on the shipped input axes, and the 3D view.
public class InputTests
{
    public InputTests() { EngineHost.Reset(); }

    /// <summary>
    /// A null parent makes a new root object; target is used only by BaseTargetCameraController
    /// types, so passing null starts such a controller without one.
    /// </summary>
    static T Cam<T>(Transform target, GameObject parent = null) where T : BaseCameraController
    {
        var go = parent == null ? new GameObject(typeof(T).Name) : Child(typeof(T).Name, parent);
        T c = go.AddComponent<T>();
        c.camera = go.AddComponent<Camera>();
        if (c is BaseTargetCameraController t) t.target = target;
        return c;
    }

    static GameObject Child(string name, GameObject parent)
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    // The axis's smoothed value per second (Value is scaled by the frame time).
    static float Speed(string axis) => InputManager.Instance.GetAxis(axis).Value / Time.deltaTime;

    static void Hold(bool held, params KeyCode[] keys) { foreach (KeyCode k in keys) Input.SetKey(k, held); }

    [Fact]
    public void HeldKeysMoveTheCamerasWithinTheirRanges()
    {
        Transform target = new GameObject("Target").transform;
        var orbit = Cam<OrbitCameraController>(target);
        var follower = Cam<FollowerCameraController>(target);
        var pan = Cam<PanningCameraController>(null);
        pan.positionLimitedX = true;
        EngineHost.RunFrame();
        Assert.True(InputManager.Instance.Loaded);
        // The loaded axis set has no "Camera.Roll", and GetAxis answers null for a name it lacks.
        Assert.Null(InputManager.Instance.GetAxis("Camera.Roll"));

        Hold(true, KeyCode.UpArrow, KeyCode.PageUp, KeyCode.E, KeyCode.A);
        EngineHost.RunSeconds(2f);
        // After 2 s every moved value has reached an end of its range: pitch 35 and distance 1 on
        // both target controllers, and the panning camera at X -5 and height 10, while orbit yaw
        // stays untouched by these keys.
        Assert.Equal((35f, 0f, 1f), (orbit.pitch, orbit.yaw, orbit.distance));
        Assert.Equal((35f, 1f), (follower.pitch, follower.distance));
        Assert.Equal(1f, Vector3.Distance(orbit.camera.transform.position, target.position), 3);
        Assert.Equal((35f, -5f, 10f, 0f), (pan.pitch, pan.positionX, pan.height, pan.positionZ));
        Assert.Equal(new Vector3(-5f, 10f, 0f), pan.camera.transform.localPosition);

        Hold(false, KeyCode.UpArrow, KeyCode.PageUp);
        Hold(true, KeyCode.LeftArrow, KeyCode.PageDown);
        EngineHost.RunSeconds(1.5f);
        Assert.True(orbit.yaw < -50f);          // yaw is not limited by default
        Assert.True(orbit.distance > 5f && follower.distance > 5f);

        // Controllers that start with no target yet.
        Cam<OrbitCameraController>(null);
        Cam<FollowerCameraController>(null);
        // Two controllers with no target run this frame, and the log stays empty through it and
        // all earlier frames.
        EngineHost.RunFrame();
        Assert.Empty(EngineHost.Log);
    }

    [Fact]
    public void SensitivityGravityAndSnapShapeTheAxisValue()
    {
        Assert.NotNull(InputManager.Instance);
        EngineHost.RunFrame();
        // MoveX: keys give 5, sensitivity 20 and gravity 40 per second, snap on; 1/30 s frames.
        Hold(true, KeyCode.A);
        EngineHost.RunFrame();
        // One frame with A held moves the value up from 0 by the sensitivity times the frame time:
        // 20 per second over one frame gives 20/30.
        Assert.Equal(20f / 30f, Speed("Camera.MoveX"), 3);
        // Eight frames would give 8 × 20/30 ≈ 5.33, so the value stops at the key's full value of
        // 5.
        EngineHost.RunFrames(7);
        Assert.Equal(5f, Speed("Camera.MoveX"), 3);
        Hold(false, KeyCode.A);
        Hold(true, KeyCode.D);
        // Swapping A for D in the same frame gives the opposite start, -20/30, not 5 minus 20/30.
        EngineHost.RunFrame();
        Assert.Equal(-20f / 30f, Speed("Camera.MoveX"), 3);   // snap: restarts from 0
        EngineHost.RunFrames(7);
        Hold(false, KeyCode.D);
        // One frame after release, gravity takes 40/30 ≈ 1.33 off the size: -5 + 1.33 ≈ -3.67.
        EngineHost.RunFrame();
        Assert.Equal(-5f + 40f / 30f, Speed("Camera.MoveX"), 3); // gravity back to rest

        // Pitch: keys give 60, sensitivity 240, no snap: reversing runs through the old value.
        Hold(true, KeyCode.UpArrow);
        // Eight frames at 240/30 = 8 per frame would reach 64, so pitch stops at 60.
        EngineHost.RunFrames(8);
        Hold(false, KeyCode.UpArrow);
        Hold(true, KeyCode.DownArrow);
        EngineHost.RunFrame();
        // Without snap, pressing Down only subtracts one frame's 8 from 60, giving 52.
        Assert.Equal(60f - 8f, Speed("Camera.Pitch"), 3);
    }

    [Fact]
    public void TheDominantSourceCountsWhileTheConditionHolds()
    {
        InputManager im = InputManager.Instance;
        EngineHost.RunFrame();
        VirtualAxis yaw = im.GetAxis("Camera.Yaw");
        // RawValue is read, so each value is that frame's source value with no build-up, as the
        // immediate 90 shows.
        float Raw(float mouseX) { Input.SetAxis("Mouse X", mouseX); EngineHost.RunFrame(); return yaw.RawValue; }

        // Yaw: mouse X times 180 (dead zone 1), arrows 60; only while the right button or an arrow is held.
        Assert.Equal(0f, Raw(0.5f));
        Input.SetMouseButton(1, true);
        Assert.Equal(90f, Raw(0.5f));
        // 0.005 × 180 = 0.9, which is inside the dead zone of 1, so it reads 0.
        Assert.Equal(0f, Raw(0.005f));
        Input.SetMouseButton(1, false);
        Hold(true, KeyCode.RightArrow);
        // With an arrow held the mouse counts again, but -0.2 × 180 = -36 is smaller than the
        // arrow's 60, so the arrow wins; at -0.5 the mouse's -90 is larger and wins.
        Assert.Equal(60f, Raw(-0.2f));
        Assert.Equal(-90f, Raw(-0.5f), 3);

        // A sequence holds once its inputs became true in order: Shift then S, not S then Shift.
        var seq = new OperatorSEQ();
        seq.Children.Add(new InputEventSource { Input = "Keyboard:LeftShift" });
        seq.Children.Add(new InputEventSource { Input = "Keyboard:S" });
        seq.Load();
        // Each Eval releases both keys, presses the given ones and evaluates once, so order comes
        // from successive calls: S added in a later call than Shift gives true, while Shift added
        // after S gives false.
        bool Eval(params KeyCode[] keys) { Hold(false, KeyCode.LeftShift, KeyCode.S); Hold(true, keys); return seq.Evaluate(); }
        Assert.Equal(new[] { false, true, false, false, false, true },
            new[] { Eval(KeyCode.LeftShift), Eval(KeyCode.LeftShift, KeyCode.S), Eval(KeyCode.S),
                    Eval(KeyCode.S, KeyCode.LeftShift), Eval(KeyCode.LeftShift), Eval(KeyCode.LeftShift, KeyCode.S) });
    }

    [Fact]
    public void The3DToggleSwapsWidgetsForTheOrbitViewAndDragTurnsIt()
    {
        var root = new GameObject("Scene");
        root.SetActive(false);
        GameObject win = Child("Window", root), flat = Child("Flat", win), view3D = Child("3D", win);
        view3D.SetActive(false);
        var window = win.AddComponent<UIAnimatedWindow>();
        EngineHost.SetField(window, "startVisible", true);
        UIWidget[] widgets = { flat.AddComponent<UISprite>(), Child("Label", flat).AddComponent<UILabel>() };
        var collider = Child("Collider", win).AddComponent<UIOrbitCollider>();
        collider.gameObject.SetActive(false);
        var orbit = Cam<OrbitCameraController>(Child("Pivot", root).transform, root);
        orbit.targetOffset = new Vector3(0, 2, 0);
        EngineHost.SetField(collider, "orbitController", orbit);
        GameObject normal = Child("Normal", root), locker = Child("Locker", root);
        var targets = new[] { new OrbitManager.TargetElement(), new OrbitManager.TargetElement() };
        EngineHost.SetField(targets[0], "id", 1); EngineHost.SetField(targets[0], "target", normal.transform);
        EngineHost.SetField(targets[1], "id", 2); EngineHost.SetField(targets[1], "target", locker.transform);
        EngineHost.SetField(targets[1], "offset", new Vector3(0, 1, 0));
        var manager = Child("OrbitManager", root).AddComponent<OrbitManager>();
        EngineHost.SetField(manager, "controller", orbit);
        EngineHost.SetField(manager, "targets", targets);
        var toggle = Child("Toggle", win).AddComponent<UI3DToggle>();
        EngineHost.SetField(toggle, "id", 1);
        EngineHost.SetField(toggle, "container", flat);
        EngineHost.SetField(toggle, "container3D", view3D);
        EngineHost.SetField(toggle, "uiOrbitController", collider);
        var mode = Child("Mode", view3D).AddComponent<UI3DModeToggle>();
        var sprite = Child("ModeSprite", view3D).AddComponent<UISprite>();
        EngineHost.SetField(mode, "sprite", sprite);
        EngineHost.SetField(mode, "idNormal", 1);
        EngineHost.SetField(mode, "idLocker", 2);
        root.SetActive(true);
        EngineHost.RunFrame();
        // After the first frame, the orbit controller, its camera and both target objects stay off
        // until the toggle is clicked.
        Assert.False(orbit.enabled || orbit.camera.enabled || normal.activeSelf || locker.activeSelf);

        void On()
        {
            toggle.gameObject.SendMessage("OnClick");
            EngineHost.RunFrame();
            Assert.All(widgets, w => Assert.Equal(0f, w.alpha));
            Assert.True(view3D.activeSelf && collider.gameObject.activeSelf && orbit.enabled && orbit.camera.enabled);
            Assert.True(normal.activeSelf && !locker.activeSelf);
            Assert.Equal(("common/taquilla", new Vector3(0, 2, 0)), (sprite.spriteName, orbit.targetOffset));
        }
        On();
        // The mode toggle switches to id 2: the locker object replaces the normal one, and its
        // offset (0, 1, 0) becomes the orbit's targetOffset.
        mode.gameObject.SendMessage("OnClick");
        Assert.True(locker.activeSelf && !normal.activeSelf && orbit.enabled);
        Assert.Equal(("common/no_taquilla", new Vector3(0, 1, 0)), (sprite.spriteName, orbit.targetOffset));

        // A drag of (100, 20) pixels aims the orbit 50 degrees round and 10 up, reached gradually.
        collider.gameObject.SendMessage("OnDrag", new Vector2(100f, 20f));
        EngineHost.RunFrame();
        // A yaw strictly between 1 and 49 after one frame shows the turn is eased; 60 more frames
        // settle it on 50 and 10, half a degree per pixel.
        Assert.InRange(orbit.yaw, 1f, 49f);
        EngineHost.RunFrames(60);
        Assert.Equal((50f, 10f), ((float)System.Math.Round(orbit.yaw, 2), (float)System.Math.Round(orbit.pitch, 2)));
        Assert.Equal(50f, orbit.camera.transform.eulerAngles.y, 2);

        // Hiding the window undoes the toggle: the widgets go back to alpha 1 and every 3D part
        // turns off.
        window.Hide();
        EngineHost.RunFrame();
        Assert.All(widgets, w => Assert.Equal(1f, w.alpha));
        Assert.False(view3D.activeSelf || collider.gameObject.activeSelf || orbit.camera.enabled || locker.activeSelf);
        window.Show();
        On();                                   // the hide reset the toggle, so one click turns the view on again
        manager.Toggle(true, 9);                // an unknown model turns the view off
        Assert.False(orbit.enabled || orbit.camera.enabled || normal.activeSelf || locker.activeSelf);
    }
}
