// Stand-in for NGUI: UIRoot, UIPanel, UIScrollView and UICenterOnChild (UI units per pixel, clip regions, scrolling).
using System;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public enum Scaling { PixelPerfect, FixedSize, FixedSizeOnMobiles }

    public Scaling scalingStyle = Scaling.PixelPerfect;
    public int manualHeight = 720;
    public int minimumHeight = 320;
    public int maximumHeight = 1536;

    public int activeHeight
    {
        get
        {
            bool mobile = Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
            if (scalingStyle == Scaling.FixedSize || (scalingStyle == Scaling.FixedSizeOnMobiles && mobile)) return manualHeight;
            return Mathf.Clamp(Screen.height, minimumHeight, maximumHeight);
        }
    }

    /// <summary>UI units per screen pixel.</summary>
    public float pixelSizeAdjustment { get { return (float)activeHeight / Screen.height; } }
}

public class UIPanel : MonoBehaviour
{
    public Vector2 clipOffset;
    /// <summary>Centre x, y and size z, w in the panel's space; a zero size means no clipping.</summary>
    public Vector4 baseClipRegion;

    public Vector4 finalClipRegion
    {
        get { return new Vector4(baseClipRegion.x + clipOffset.x, baseClipRegion.y + clipOffset.y, baseClipRegion.z, baseClipRegion.w); }
    }

    /// <summary>Moves the target so its widgets lie within the clip region (the screen when not clipped),
    /// or cover it when they are larger. Returns whether it moved.</summary>
    public bool ConstrainTargetToBounds(Transform target, bool immediate)
    {
        Bounds b = NGUITools.CalculateBounds(transform, target);
        Vector4 r = finalClipRegion;
        if (r.z == 0f || r.w == 0f)
        {
            UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
            float k = root != null ? root.pixelSizeAdjustment : 1f;
            r.z = Screen.width * k;
            r.w = Screen.height * k;
        }
        Vector3 d = new Vector3(Fit(b.min.x, b.max.x, r.x - r.z / 2, r.x + r.z / 2), Fit(b.min.y, b.max.y, r.y - r.w / 2, r.y + r.w / 2), 0f);
        if (d.x == 0f && d.y == 0f) return false;
        target.position += transform.TransformPoint(d) - transform.TransformPoint(Vector3.zero);
        return true;
    }

    static float Fit(float min, float max, float lo, float hi)
    {
        if (max - min <= hi - lo) return min < lo ? lo - min : max > hi ? hi - max : 0f;
        return min > lo ? lo - min : max < hi ? hi - max : 0f;
    }
}

public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical, Unrestricted }

    public Movement movement = Movement.Horizontal;
    public Action onDragFinished;
    private UIPanel mPanel;

    public UIPanel panel { get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel; } }

    /// <summary>Moves the content and shifts the clip offset back, so the clip region stays in place on screen.</summary>
    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        panel.clipOffset -= new Vector2(relative.x, relative.y);
    }

    /// <summary>Brings the content's top left corner to the clip region's top left corner.</summary>
    public void ResetPosition()
    {
        Bounds b = NGUITools.CalculateBounds(transform, transform);
        Vector4 r = panel.finalClipRegion;
        Vector3 d = Vector3.zero;
        if (movement != Movement.Vertical) d.x = r.x - r.z / 2 - b.min.x;
        if (movement != Movement.Horizontal) d.y = r.y + r.w / 2 - b.max.y;
        MoveRelative(d);
    }

    /// <summary>A drag on the scroll view's collider (screen pixels) scrolls along its movement.</summary>
    void OnDrag(Vector2 delta)
    {
        UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
        float k = root != null ? root.pixelSizeAdjustment : 1f;
        MoveRelative(new Vector3(movement == Movement.Vertical ? 0f : delta.x * k, movement == Movement.Horizontal ? 0f : delta.y * k, 0f));
    }

    void OnPress(bool pressed)
    {
        if (!pressed && onDragFinished != null) onDragFinished();
    }
}

/// <summary>Springs the scroll view above it so the child nearest the panel's centre sits at the centre, then calls onFinished.</summary>
public class UICenterOnChild : MonoBehaviour
{
    public float springStrength = 8f;
    public Action onFinished;
    private GameObject mCenteredObject;
    private UIScrollView mScrollView;
    private Vector3 mRemaining;
    private bool mMoving;

    public GameObject centeredObject { get { return mCenteredObject; } }

    void Start()
    {
        mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
        if (mScrollView != null) mScrollView.onDragFinished += Recenter;
        Recenter();
    }

    /// <summary>Shown again, it follows the view's position anew.</summary>
    void OnEnable() { Recenter(); }

    public void Recenter()
    {
        if (mScrollView == null) return;
        Vector4 r = mScrollView.panel.finalClipRegion;
        Vector3 centre = mScrollView.panel.transform.TransformPoint(new Vector3(r.x, r.y, 0f));
        Transform best = null;
        float bestDist = float.MaxValue;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (!t.gameObject.activeInHierarchy) continue;
            float d = Vector3.Distance(t.position, centre);
            if (d < bestDist) { bestDist = d; best = t; }
        }
        if (best != null) CenterOn(best);
    }

    public void CenterOn(Transform target)
    {
        if (mScrollView == null) return;
        mCenteredObject = target.gameObject;
        Transform pt = mScrollView.panel.transform;
        Vector4 r = mScrollView.panel.finalClipRegion;
        Vector3 d = new Vector3(r.x, r.y, 0f) - pt.InverseTransformPoint(target.position);
        d.z = 0f;
        if (mScrollView.movement == UIScrollView.Movement.Horizontal) d.y = 0f;
        if (mScrollView.movement == UIScrollView.Movement.Vertical) d.x = 0f;
        mRemaining = d;
        mMoving = true;
    }

    void Update()
    {
        if (!mMoving) return;
        Vector3 step = mRemaining.magnitude < 0.5f ? mRemaining : mRemaining * Mathf.Min(1f, springStrength * Time.deltaTime);
        mScrollView.MoveRelative(step);
        mRemaining -= step;
        if (mRemaining.magnitude < 0.0001f)
        {
            mMoving = false;
            if (onFinished != null) onFinished();
        }
    }
}
