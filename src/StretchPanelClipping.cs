using UnityEngine;

/// <summary>
/// Stretch a NGUI panel's clipping region to be screen size
/// </summary>
[ExecuteInEditMode]
[RequireComponent(typeof(UIPanel))]
public class StretchPanelClipping : Stretch
{
    #region Public

    /// <summary>
    /// What axis to stretch
    /// </summary>
    public Style style = Style.Both;

    /// <summary>
    /// % of the screen size to resize to
    /// </summary>
    public Vector2 relativeSize = Vector2.one;

    /// <summary>
    /// + an offset that is applied *after* relative size is calculated
    /// </summary>
    public Vector2 offsetSize = Vector2.zero;

    /// <summary>
    /// % center offset
    /// </summary>
    public Vector2 relativeCenter = Vector2.zero;

    public bool runOnlyOnce;

    #endregion

    #region Unity Methods

    /// <summary>
    /// Set up pointers
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        this.panel = GetComponent<UIPanel>();
    }

    /// <summary>
    /// Resize panel clipping region to be screen size
    /// </summary>
    public override void DoStretch()
    {
        if (this.style == StretchPanelClipping.Style.None)
        {
            return;
        }

        // Starts from the current region, so axes left out by style keep their size.
        Vector4 clippingRect = this.panel.finalClipRegion;
        float screenAspectRatio = (float)Screen.width / (float)Screen.height;

        // offset center
        if (this.uiRoot.scalingStyle == UIRoot.Scaling.PixelPerfect)
        {
            // The centre is always set, whatever the style. In PixelPerfect it is in raw pixels
            // without the size adjustment.
            clippingRect.x = this.relativeCenter.x * Screen.width;
            clippingRect.y = this.relativeCenter.y * Screen.height;
        }
        else
        {
            clippingRect.x = this.relativeCenter.x * screenAspectRatio * this.uiRoot.activeHeight;
            clippingRect.y = this.relativeCenter.y * this.uiRoot.activeHeight;
        }

        // fit to width, height will pad
        if (this.style == StretchPanelClipping.Style.Both || this.style == StretchPanelClipping.Style.Horizontal)
        {
            if (this.uiRoot.scalingStyle == UIRoot.Scaling.PixelPerfect)
            {
                clippingRect.z = Mathf.RoundToInt(this.uiRoot.pixelSizeAdjustment * Screen.width * this.relativeSize.x + this.offsetSize.x);
            }
            else
            {
                clippingRect.z = Mathf.RoundToInt(screenAspectRatio * this.uiRoot.activeHeight * this.relativeSize.x + this.offsetSize.x);
            }
        }

        // fit to height, width will crop
        if (this.style == StretchPanelClipping.Style.Both || this.style == StretchPanelClipping.Style.Vertical)
        {
            if (this.uiRoot.scalingStyle == UIRoot.Scaling.PixelPerfect)
            {
                clippingRect.w = Mathf.RoundToInt(this.uiRoot.pixelSizeAdjustment * Screen.height * this.relativeSize.y + this.offsetSize.y);
            }
            else
            {
                clippingRect.w = Mathf.RoundToInt(this.uiRoot.activeHeight * this.relativeSize.y + this.offsetSize.y);
            }
        }

        this.panel.baseClipRegion = clippingRect;

        // Destroying the component runs the stretch once in play mode but keeps it live in the
        // editor.
        if (this.runOnlyOnce && Application.isPlaying)
        {
            Destroy(this);
        }
    }

    #endregion

    #region Private

    private UIPanel panel;

    #endregion

    #region Enumerators

    public enum Style
    {
        None,
        Horizontal,
        Vertical,
        Both,
    }

    #endregion
}
