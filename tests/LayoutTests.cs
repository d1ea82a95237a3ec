/*
 * Checks components that fit colliders, label widths, panel clipping and textures to the screen,
 * anchors and a bar that respond to resizes and platform, and widgets driven by movie frames and a
 * named property. Root makes an inactive UIRoot with the chosen scaling, and Add puts components
 * with their inspector fields on its children, so nothing starts until the root is activated.
 * Sizes are asserted in UI units after EngineHost frames; under FixedSize a 1920x1080 screen reads
 * as 1280x720.
 */
using UnityEngine;
using Xunit;
using Crop = StretchTexture.CropPivots;

// Screen fit and layout upkeep.
public class LayoutTests
{
    public LayoutTests() { EngineHost.Reset(); }

    // A scene root, inactive while its objects load; SetActive(true) then wakes them all.
    static GameObject Root(UIRoot.Scaling scaling = UIRoot.Scaling.PixelPerfect)
    {
        var go = new GameObject("UI Root");
        go.SetActive(false);
        go.AddComponent<UIRoot>().scalingStyle = scaling;
        return go;
    }

    // A component with its inspector fields, on a new child of parent (on parent itself when name is null).
    static T Add<T>(GameObject parent, string name, params object[] fields) where T : Component
    {
        GameObject go = parent;
        if (name != null) { go = new GameObject(name); go.transform.parent = parent.transform; }
        T c = go.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2) EngineHost.SetField(c, (string)fields[i], fields[i + 1]);
        return c;
    }

    [Theory]
    [InlineData(UIRoot.Scaling.PixelPerfect, 1920, 1080)]
    [InlineData(UIRoot.Scaling.FixedSize, 1280, 720)]
    public void StretchedPartsFitTheScreenInUIUnits(UIRoot.Scaling scaling, int w, int h)
    {
        Screen.SetResolution(1920, 1080, true);
        GameObject root = Root(scaling);
        var hit = Add<StretchCollider>(root, "Hit", "relativeSize", new Vector2(1f, 0.5f), "offsetSize", new Vector2(0f, -20f));
        var text = Add<StretchLabelLineWidth>(root, "Text", "style", StretchLabelLineWidth.Style.Horizontal, "relativeSize", 0.5f, "offsetSize", -40f);
        var clip = Add<StretchPanelClipping>(root, "Clip", "relativeCenter", new Vector2(0f, 0.25f));
        var back = Add<UITexture>(root, "Back", "mainTexture", new Texture2D(100, 100));
        Add<StretchTexture>(back.gameObject, null);
        root.SetActive(true);
        EngineHost.RunFrame();
        // relativeSize (1, 0.5) and offsetSize (0, -20) give 1920 by 520 on a 1080-high screen, or
        // 1280 by 340 under FixedSize; the depth stays 1.
        Assert.Equal(new Vector3(w, h / 2 - 20, 1f), hit.GetComponent<BoxCollider>().size);
        Assert.Equal(w / 2 - 40, text.GetComponent<UILabel>().width);
        // relativeCenter (0, 0.25) moves the clip centre up a quarter of the height, 270 at 1080,
        // while the size is the full screen.
        Assert.Equal(new Vector4(0f, h / 4, w, h), clip.GetComponent<UIPanel>().baseClipRegion);
        Assert.Equal((h, h), (back.width, back.height));   // a square image fitted: as high as the screen
    }

    [Fact]
    public void StyleLimitsTheStretchAndRunOnlyOnceStretchesOnce()
    {
        // With no resolution set, the results show a 1280x720 screen in PixelPerfect units.
        GameObject root = Root();
        var hit = Add<StretchCollider>(root, "Hit", "style", StretchCollider.Style.Horizontal);
        var clip = Add<StretchPanelClipping>(root, "Clip", "style", StretchPanelClipping.Style.Vertical, "runOnlyOnce", true);
        clip.GetComponent<UIPanel>().baseClipRegion = new Vector4(0f, 0f, 300f, 100f);
        var text = Add<StretchLabelLineWidth>(root, "Text");   // style None unless set
        var empty = Add<UITexture>(root, "Empty");              // no image: its aspect is unknown
        Add<StretchTexture>(empty.gameObject, null);
        var sprite = Add<UISprite>(root, "Sprite");
        sprite.transform.localScale = new Vector3(2f, 1f, 1f);  // a sprite's aspect is its scale's
        Add<StretchTexture>(sprite.gameObject, null);
        root.SetActive(true);
        EngineHost.RunFrame();
        Assert.Equal(new Vector3(1280f, 1f, 1f), hit.GetComponent<BoxCollider>().size);
        // Vertical keeps the set width of 300 and stretches only the height, to 720.
        Assert.Equal(new Vector4(0f, 0f, 300f, 720f), clip.GetComponent<UIPanel>().baseClipRegion);
        Assert.Equal((100, 100, 100), (text.GetComponent<UILabel>().width, empty.width, empty.height));
        // A 2:1 sprite fitted to the 1280-wide screen comes out at 1280 by 640.
        Assert.Equal((1280, 640), (sprite.width, sprite.height));

        Screen.SetResolution(1024, 768, false);
        EngineHost.RunFrame();
        // After the resize the collider follows to 1024, but runOnlyOnce left the clip height at
        // its first value of 720.
        Assert.Equal(1024f, hit.GetComponent<BoxCollider>().size.x);
        Assert.Equal(720f, clip.GetComponent<UIPanel>().baseClipRegion.w);
    }

    // A 100x100 image in a w x h area; any earlier crop is dropped by the other modes.
    [Theory]
    [InlineData(ScaleMode.ScaleToFit, Crop.Center, 400, 200, 0f, 0f, 1f, 1f, 200, 200)]
    [InlineData(ScaleMode.ScaleToFit, Crop.Center, 100, 200, 0f, 0f, 1f, 1f, 100, 100)]
    [InlineData(ScaleMode.StretchToFill, Crop.Center, 400, 200, 0f, 0f, 1f, 1f, 400, 200)]
    [InlineData(ScaleMode.ScaleAndCrop, Crop.Left, 400, 200, 0f, 0.25f, 1f, 0.5f, 400, 200)]
    [InlineData(ScaleMode.ScaleAndCrop, Crop.TopRight, 400, 200, 0f, 0.5f, 1f, 0.5f, 400, 200)]
    [InlineData(ScaleMode.ScaleAndCrop, Crop.Top, 100, 200, 0.25f, 0f, 0.5f, 1f, 100, 200)]
    [InlineData(ScaleMode.ScaleAndCrop, Crop.Right, 100, 200, 0.5f, 0f, 0.5f, 1f, 100, 200)]
    public void TextureFitsCropsByPivotOrStretches(ScaleMode mode, Crop pivot, int w, int h,
        float u, float v, float uw, float vh, int tw, int th)
    {
        GameObject root = Root();
        var tex = Add<UITexture>(root, "Back", "mainTexture", new Texture2D(100, 100), "uvRect", new Rect(0.1f, 0.1f, 0.5f, 0.5f));
        // For ScaleAndCrop with Left in 400x200, the image scales to 400x400, so half its height
        // shows; Left centres it vertically, giving v 0.25 and height 0.5, while TopRight shows
        // the top half from v 0.5. ScaleToFit in the same area gives 200x200 with the full image.
        Add<StretchTexture>(tex.gameObject, null, "scaleMode", mode, "cropPivot", pivot, "width", w, "height", h);
        root.SetActive(true);
        EngineHost.RunFrame();
        Assert.Equal(new Rect(u, v, uw, vh), tex.uvRect);
        Assert.Equal((tw, th), (tex.width, tex.height));
    }

    [Fact]
    public void AnchorsComeBackAfterAResizeAndTheBarMovesOnIPhone()
    {
        Application.platform = RuntimePlatform.IPhonePlayer;
        // An orthographic size of 360 makes the view 720 UI units high, so its width follows the
        // screen's shape.
        var cam = Add<Camera>(new GameObject("UI Camera"), null, "orthographic", true, "orthographicSize", 360f, "nearClipPlane", -10f);
        cam.gameObject.AddComponent<UICamera>();
        GameObject root = Root();
        var menu = new GameObject("Menu");
        menu.transform.parent = root.transform;
        Add<FixAppOrientation>(menu, null);
        // Title sits under the object holding FixAppOrientation and Corner sits directly under the
        // root; only Title gets its place back after a resize.
        var kept = Add<UIAnchor>(menu, "Title", "side", UIAnchor.Side.TopLeft);
        var free = Add<UIAnchor>(root, "Corner", "side", UIAnchor.Side.TopLeft);
        var bar = Add<FixIOSPosition>(root, "Bar", "offset", new Vector3(0f, -20f, 0f));
        bar.transform.localPosition = new Vector3(0f, 300f, 0f);
        root.SetActive(true);
        EngineHost.RunFrames(2);   // the anchors place themselves, then their places are recorded
        Assert.Equal(new Vector3(-640f, 360f, 0f), kept.transform.localPosition);
        // On iPhone the bar's offset (0, -20) is added to its y of 300, giving 280.
        Assert.Equal(new Vector3(0f, 280f, 0f), bar.transform.localPosition);

        Screen.SetResolution(1024, 768, true);
        EngineHost.RunFrame();
        // A 1024x768 screen at 720 units high is 960 wide, so the free top-left anchor moves to
        // -480, while Title is put back at its recorded -640.
        Assert.Equal(new Vector3(-480f, 360f, 0f), free.transform.localPosition);
        Assert.Equal(new Vector3(-640f, 360f, 0f), kept.transform.localPosition);

        // The scene loaded again: the destroyed anchors are left out of the next restore.
        Object.Destroy(root);
        GameObject again = Root();
        Add<FixAppOrientation>(again, null);
        var title = Add<UIAnchor>(again, "Title", "side", UIAnchor.Side.TopLeft);
        again.SetActive(true);
        EngineHost.RunFrames(2);
        // Title was placed and recorded at -480 under the 1024x768 screen still in force; after
        // the switch to 1280x720 it is put back there instead of at -640, and nothing is logged.
        Screen.SetResolution(1280, 720, true);
        EngineHost.RunFrame();
        Assert.Equal(new Vector3(-480f, 360f, 0f), title.transform.localPosition);
        Assert.Empty(EngineHost.Log);

        Application.platform = RuntimePlatform.Android;   // elsewhere a bar keeps its place
        var other = Add<FixIOSPosition>(Root(), "Bar", "offset", new Vector3(0f, -20f, 0f));
        other.transform.parent.gameObject.SetActive(true);
        Assert.Equal(Vector3.zero, other.transform.localPosition);
    }

    [Fact]
    public void MovieFramesPlayPixelPerfectAndAPropertyAnimatesByName()
    {
        Texture2D[] frames = { new Texture2D(64, 32), new Texture2D(32, 32), new Texture2D(16, 8) };
        GameObject root = Root();
        var tex = Add<UITexture>(root, "Movie");
        var movie = Add<NGUIMovieClip>(tex.gameObject, null, "textures", frames);
        Add<PixelPerfectCorrection>(tex.gameObject, null);
        tex.transform.localPosition = new Vector3(10.4f, -3.6f, 0f);
        tex.transform.localScale = new Vector3(2f, 2f, 1f);
        var fade = Add<UISprite>(root, "Fade");
        var anim = Add<NGUIAnimationProperty>(fade.gameObject, null, "propertyName", "alpha", "value", 0.25f);
        root.SetActive(true);
        EngineHost.RunFrame();
        // The size follows the first frame's 64x32 pixels, and the property named "alpha" is set
        // to 0.25.
        Assert.Equal((frames[0], 64, 32, 0.25f), (tex.mainTexture, tex.width, tex.height, fade.alpha));
        // The position is rounded to whole units (10.4 to 10, -3.6 to -4), and the scale is reset
        // to 1.
        Assert.Equal((new Vector3(10f, -4f, 0f), Vector3.one), (tex.transform.localPosition, tex.transform.localScale));

        // Changing index picks frame 2 on the next frame and resizes the widget to its 16x8.
        movie.index = 2;
        EngineHost.RunFrame();
        Assert.Equal((frames[2], 16, 8), (tex.mainTexture, tex.width, tex.height));
        tex.transform.localPosition = new Vector3(5.6f, 0f, 0f);   // moved by an animation
        anim.value = 0.75f;
        // Both components keep working every frame: the moved position 5.6 rounds to 6, and the
        // new value 0.75 reaches alpha.
        EngineHost.RunFrame();
        Assert.Equal((new Vector3(6f, 0f, 0f), 0.75f), (tex.transform.localPosition, fade.alpha));
    }

    [Fact]
    public void UnknownPropertyAndMissingFrameAreReported()
    {
        GameObject root = Root();
        Add<NGUIAnimationProperty>(Add<UISprite>(root, "Glow").gameObject, null, "propertyName", "glow");
        var tex = Add<UITexture>(root, "Movie");
        var movie = Add<NGUIMovieClip>(tex.gameObject, null, "textures", new[] { new Texture2D(8, 8) });
        root.SetActive(true);
        EngineHost.RunFrame();
        movie.index = 1;
        // There is only one frame, so index 1 is past its end; the exception is logged and the
        // test carries on.
        EngineHost.RunFrame();
        Assert.Contains("Property 'glow' not found", EngineHost.Log);
        Assert.Contains(EngineHost.Log, l => l.StartsWith("IndexOutOfRangeException"));
        Assert.Equal(8, tex.width);      // the last good frame stays
    }
}
