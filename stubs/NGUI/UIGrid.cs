// Stand-in for NGUI: UIGrid (children laid out in cells) and UIAnchor (an object pinned to a side of the screen).
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }
    public delegate void OnReposition();

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool sorted = false;
    public bool hideInactive = true;
    public bool keepWithinPanel = false;
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
    public OnReposition onReposition;

    protected bool mInitDone = false;
    protected bool mReposition = false;
    protected UIPanel mPanel;

    protected virtual void Init()
    {
        mInitDone = true;
        mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
    }

    protected virtual void Start()
    {
        if (!mInitDone) Init();
        Reposition();
    }

    protected virtual void Update()
    {
        if (mReposition) Reposition();
    }

    public static int SortByName(Transform a, Transform b) { return string.Compare(a.name, b.name); }

    /// <summary>Cells run along the line (a row when Horizontal) and wrap after maxPerLine; the block is then
    /// shifted so that its pivot point sits at the grid's origin.</summary>
    public virtual void Reposition()
    {
        if (Application.isPlaying && !mInitDone && NGUITools.GetActive(this))
        {
            mReposition = true;
            return;
        }
        if (!mInitDone) Init();
        mReposition = false;

        Transform t = transform;
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            if (!hideInactive || NGUITools.GetActive(child.gameObject)) list.Add(child);
        }
        if (sorted) list.Sort(SortByName);

        int x = 0, y = 0;
        float maxX = 0f, minY = 0f;
        Vector3[] pos = new Vector3[list.Count];
        for (int i = 0; i < list.Count; i++)
        {
            pos[i] = arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * x, -cellHeight * y, list[i].localPosition.z)
                : new Vector3(cellWidth * y, -cellHeight * x, list[i].localPosition.z);
            maxX = Mathf.Max(maxX, pos[i].x);
            minY = Mathf.Min(minY, pos[i].y);
            if (++x >= maxPerLine && maxPerLine > 0) { x = 0; y++; }
        }
        Vector2 po = UIWidget.PivotOffset(pivot);
        Vector3 shift = new Vector3(-po.x * maxX, -(1f - po.y) * minY, 0f);
        for (int i = 0; i < list.Count; i++) list[i].localPosition = pos[i] + shift;

        if (keepWithinPanel && mPanel != null) mPanel.ConstrainTargetToBounds(t, true);
        if (onReposition != null) onReposition();
    }
}

public class UIAnchor : MonoBehaviour
{
    public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

    /// <summary>
    /// There is no container field here: this stub anchors only to the camera's view, while NGUI's
    /// UIAnchor can also anchor to a widget or panel.
    /// </summary>
    public Camera uiCamera;
    public Side side = Side.Center;
    public bool runOnlyOnce = true;
    public Vector2 relativeOffset = Vector2.zero;
    public Vector2 pixelOffset = Vector2.zero;
    private bool mStarted;

    void Awake() { UICamera.onScreenResize += ScreenSizeChanged; }

    void OnDestroy() { UICamera.onScreenResize -= ScreenSizeChanged; }

    void ScreenSizeChanged()
    {
        if (this != null && mStarted && runOnlyOnce) Place();
    }

    void Start()
    {
        if (uiCamera == null) uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
        Place();
        mStarted = true;
    }

    void Update()
    {
        if (!runOnlyOnce) Place();
    }

    /// <summary>Puts the object on its side of the camera's view, keeping its local depth and snapping to whole units.</summary>
    void Place()
    {
        if (uiCamera == null) return;
        float sx = side == Side.BottomLeft || side == Side.Left || side == Side.TopLeft ? 0f
            : side == Side.TopRight || side == Side.Right || side == Side.BottomRight ? 1f : 0.5f;
        float sy = side == Side.BottomLeft || side == Side.Bottom || side == Side.BottomRight ? 0f
            : side == Side.TopLeft || side == Side.Top || side == Side.TopRight ? 1f : 0.5f;
        Vector3 v = new Vector3(sx + relativeOffset.x + pixelOffset.x / uiCamera.pixelWidth,
            sy + relativeOffset.y + pixelOffset.y / uiCamera.pixelHeight, 0f);
        Vector3 world = uiCamera.ViewportToWorldPoint(v);
        Transform t = transform;
        Vector3 local = t.parent != null ? t.parent.InverseTransformPoint(world) : world;
        t.localPosition = new Vector3(Mathf.Round(local.x), Mathf.Round(local.y), t.localPosition.z);
    }
}
