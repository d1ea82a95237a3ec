/*
 * Checks the AR windows and the project's Vuforia components. Window<T> builds one AR scene per
 * test, and AssertAR reads seven switches at once, so a view passes only if it flips all of them
 * together: the AR camera, AR UI camera, camera device, image tracker, QCAR behaviour and
 * trackable handler on and the NGUI camera off, or the reverse. Each test starts from
 * EngineHost.Reset with the camera and tracker already running, and time moves only through
 * EngineHost.RunFrame and RunSeconds.
 */
using UnityEngine;
using Xunit;

// The AR view and the Vuforia components.
public class ARTests
{
    /// <summary>
    /// Set by Window&lt;T&gt;, so a test must call it before AssertAR or any of these is read.
    /// </summary>
    Camera arCamera, nguiCamera;
    UICamera arUi;
    QCARBehaviour qcar;
    TrackableHandler handler;
    MeshRenderer content;

    public ARTests()
    {
        EngineHost.Reset();
        QCARWrapper.Instance.CameraDeviceStartCamera();     // left running, as a previous view may have
        // The tracker runs too, so a view that turns AR off has to stop both, and SetStatus on a
        // trackable takes effect only while this stays true.
        QCARWrapper.Instance.ImageTrackerStart();
    }

    // The AR window as the scene holds it: cameras, the Vuforia behaviour and one target with its content.
    UIAnimatedWindow Window<T>(bool startVisible) where T : MonoBehaviour
    {
        qcar = new GameObject("ARCamera").AddComponent<QCARBehaviour>();
        arCamera = qcar.GetComponent<Camera>();
        nguiCamera = new GameObject("NGUICamera").AddComponent<Camera>();
        arUi = new GameObject("ARUICamera", typeof(Camera)).AddComponent<UICamera>();
        var target = new GameObject("Target");
        // Built while inactive so that, as in Unity, the target's components start only at
        // SetActive(true), when the Content child is already under the target.
        target.SetActive(false);
        target.AddComponent<ImageTargetBehaviour>();
        handler = target.AddComponent<TrackableHandler>();
        var child = new GameObject("Content");
        child.transform.parent = target.transform;
        content = child.AddComponent<MeshRenderer>();
        target.SetActive(true);

        var go = new GameObject("ARWindow");
        // The same here: every field of the view is set before the object is activated.
        go.SetActive(false);
        var window = go.AddComponent<UIAnimatedWindow>();
        EngineHost.SetField(window, "startVisible", startVisible);
        T view = go.AddComponent<T>();
        foreach (var (name, value) in new (string, object)[] { ("arCamera", arCamera), ("nguiCamera", nguiCamera), ("behaviour", qcar),
            ("arUiCamera", arUi), ("trackables", new[] { handler }) })
            EngineHost.SetField(view, name, value);
        go.SetActive(true);
        return window;
    }

    void AssertAR(bool on)
    {
        // The seven flags are compared as one tuple, and only the NGUI camera is expected to be
        // the opposite of the rest.
        Assert.Equal((on, on, !on, on, on, on, on), (arCamera.enabled, arUi.camera.enabled, nguiCamera.enabled,
            QCARWrapper.Instance.CameraRunning, QCARWrapper.Instance.TrackerRunning, qcar.enabled, handler.IsEnabled));
    }

    [Fact]
    public void ARWindowTurnsTrackingOnWhileShownAndPauseStopsTheCamera()
    {
        var window = Window<UIAR>(false);
        // The pause checks below rely on this component on the AR camera's object.
        qcar.gameObject.AddComponent<ApplicationFocusManager>();
        AssertAR(false);
        EngineHost.RunFrame();
        window.Show();
        // Half a second covers the window's show animation before the view's state is checked.
        EngineHost.RunSeconds(0.5f);
        AssertAR(true);

        // Pausing should stop the camera device and the tracker, and resuming should start both
        // again.
        EngineHost.ApplicationPause(true);
        Assert.False(QCARWrapper.Instance.CameraRunning || QCARWrapper.Instance.TrackerRunning);
        EngineHost.ApplicationPause(false);
        Assert.True(QCARWrapper.Instance.CameraRunning && QCARWrapper.Instance.TrackerRunning);

        window.Hide();
        EngineHost.RunSeconds(0.5f);
        AssertAR(false);
    }

    [Fact]
    public void WinWindowSkipsItsStartUpShowAndHidesHalfASecondIn()
    {
        // Visible from the start: the test expects the window to stay shown with AR off for a
        // while, then hide itself between 0.4 and 0.6 s.
        var window = Window<UIWin>(true);
        EngineHost.RunFrame();
        Assert.True(window.IsVisible);
        // The constructor left the camera and tracker running, so this shows that the window's
        // start-up stopped them while the window stays visible.
        Assert.False(arCamera.enabled || QCARWrapper.Instance.CameraRunning || QCARWrapper.Instance.TrackerRunning);
        Assert.True(nguiCamera.enabled && qcar.enabled);
        EngineHost.RunSeconds(0.4f);
        Assert.True(window.IsVisible && qcar.enabled);
        EngineHost.RunSeconds(0.2f);
        Assert.False(window.IsVisible);
        // A scale near zero shows that the hide animation ran to its end.
        Assert.True(window.transform.localScale.x < 0.01f);
        AssertAR(false);

        window.Show();
        EngineHost.RunSeconds(0.5f);
        AssertAR(true);
        // SetStatus answers true only because Show has started the tracker again.
        Assert.True(handler.GetComponent<ImageTargetBehaviour>().SetStatus(TrackableBehaviour.Status.TRACKED));
        Assert.True(content.enabled);
        window.Hide();
        EngineHost.RunSeconds(0.5f);
        AssertAR(false);
        // Hiding the window also hides content that the found target had shown.
        Assert.False(content.enabled);
    }

    [Fact]
    public void FactoryAddsTheProjectsConcreteBehaviours()
    {
        // The factory must come from the starter, so any earlier instance is cleared first.
        BehaviourComponentFactory.Instance = null;
        new GameObject("Starter").AddComponent<ComponentFactoryStarterBehaviour>();
        IBehaviourComponentFactory f = BehaviourComponentFactory.Instance;
        var go = new GameObject("Target");
        // All eight calls go to one object, and each must return the project's concrete subclass
        // rather than just the abstract type the interface names.
        Assert.IsType<ImageTargetBehaviour>(f.AddImageTargetBehaviour(go));
        Assert.IsType<MultiTargetBehaviour>(f.AddMultiTargetBehaviour(go));
        Assert.IsType<CylinderTargetBehaviour>(f.AddCylinderTargetBehaviour(go));
        Assert.IsType<MarkerBehaviour>(f.AddMarkerBehaviour(go));
        Assert.IsType<WordBehaviour>(f.AddWordBehaviour(go));
        Assert.IsType<VirtualButtonBehaviour>(f.AddVirtualButtonBehaviour(go));
        Assert.IsType<TurnOffBehaviour>(f.AddTurnOffBehaviour(go));
        Assert.IsType<MaskOutBehaviour>(f.AddMaskOutBehaviour(go));
    }

    /// <summary>
    /// Builds an object with a MeshFilter, a MeshRenderer with the given number of material slots,
    /// all null, and a child named Text: the parts that TurnOff, TurnOffWord and MaskOut are
    /// checked against.
    /// </summary>
    static GameObject Mesh(string name, int materials)
    {
        var go = new GameObject(name, typeof(MeshFilter));
        go.AddComponent<MeshRenderer>().sharedMaterials = new Material[materials];
        new GameObject("Text").transform.parent = go.transform;
        return go;
    }

    [Fact]
    public void OnAPhoneTurnOffStripsMeshesAndMaskOutMasksEverySlot()
    {
        var mask = new Material((Shader)null);
        new GameObject("Starter").AddComponent<ComponentFactoryStarterBehaviour>();
        GameObject plane = null, word = null, many = null, one = null;
        // Each pass builds fresh objects. LinuxPlayer should leave them as built, and Android, one
        // of the two platforms QCARRuntimeUtilities.IsQCAREnabled accepts, should strip or mask
        // them.
        foreach (RuntimePlatform platform in new[] { RuntimePlatform.LinuxPlayer, RuntimePlatform.Android })
        {
            Application.platform = platform;
            BehaviourComponentFactory.Instance.AddTurnOffBehaviour(plane = Mesh("Plane", 1));
            (word = Mesh("Word", 1)).AddComponent<TurnOffWordBehaviour>();
            BehaviourComponentFactory.Instance.AddMaskOutBehaviour(many = Mesh("Many", 3)).maskMaterial = mask;
            BehaviourComponentFactory.Instance.AddMaskOutBehaviour(one = Mesh("One", 1)).maskMaterial = mask;
            // One frame lets the new behaviours start before the checks.
            EngineHost.RunFrame();
            bool phone = platform == RuntimePlatform.Android;
            Assert.Equal(!phone, plane.GetComponent<MeshRenderer>() != null);
            Assert.Equal(!phone, plane.GetComponent<MeshFilter>() != null);
            Assert.Equal(!phone, word.GetComponent<MeshRenderer>() != null);
            Assert.Equal(!phone, word.transform.Find("Text") != null);
            // TurnOffWord drops the renderer and the Text child but keeps the MeshFilter.
            Assert.NotNull(word.GetComponent<MeshFilter>());
            // On the phone all three slots of Many take the mask, so [null, null, null] becomes
            // [mask, mask, mask]; off the phone they stay null.
            Assert.Equal(phone ? new[] { mask, mask, mask } : new Material[3], many.GetComponent<Renderer>().sharedMaterials);
            Assert.Equal(phone ? mask : null, one.GetComponent<Renderer>().sharedMaterial);
        }
    }
}
