using UnityEngine;

/// <summary>
/// Stretch a BoxCollider to the size of the screen
/// </summary>
[RequireComponent(typeof(BoxCollider))]
[ExecuteInEditMode]
public class StretchCollider : Stretch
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

    #endregion


    #region Unity Methods

    /// <summary>
    /// Set up pointers
    /// </summary>
    protected override void Awake()
    {
        // Base first, so uiRoot is set before any stretch runs.
        base.Awake();

        this.boxCollider = GetComponent<BoxCollider>();
    }

    /// <summary>
    /// Resize boxcollider to be screen size
    /// </summary>
    public override void DoStretch()
    {
        if (this.style == StretchCollider.Style.None)
        {
            return;
        }

        Vector3 colliderSize = this.boxCollider.size;
        // Used to turn the root's active height into a width in UI units.
        float screenAspectRatio = (float)Screen.width / (float)Screen.height;

        // fit to width, height will pad
        if (this.style == StretchCollider.Style.Both || this.style == StretchCollider.Style.Horizontal)
        {
            if (this.uiRoot.scalingStyle == UIRoot.Scaling.PixelPerfect)
            {
                // PixelPerfect converts pixels to UI units. For example, 1920 px with an
                // adjustment of 0.5 and a size of 1 gives 960.
                colliderSize.x = Mathf.RoundToInt(this.uiRoot.pixelSizeAdjustment * Screen.width * this.relativeSize.x + this.offsetSize.x);
            }
            else
            {
                // Width follows the aspect ratio. For example, 16:9 at an active height of 720
                // gives 1280.
                colliderSize.x = Mathf.RoundToInt(screenAspectRatio * this.uiRoot.activeHeight * this.relativeSize.x + this.offsetSize.x);
            }
        }

        // fit to height, width will crop
        if (this.style == StretchCollider.Style.Both || this.style == StretchCollider.Style.Vertical)
        {
            if (this.uiRoot.scalingStyle == UIRoot.Scaling.PixelPerfect)
            {
                colliderSize.y = Mathf.RoundToInt(this.uiRoot.pixelSizeAdjustment * Screen.height * this.relativeSize.y + this.offsetSize.y);
            }
            else
            {
                // Height is the active height itself, scaled and offset.
                colliderSize.y = Mathf.RoundToInt(this.uiRoot.activeHeight * this.relativeSize.y + this.offsetSize.y);
            }
        }

        this.boxCollider.size = colliderSize;
    }

    #endregion

    #region Private

    private BoxCollider boxCollider;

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
