/*
 * Resizes a UITexture, or else a UISprite on the same object, on every update to a target size and
 * fits the image by scaleMode. The target is width and height when they are above zero, otherwise
 * the screen size converted to UIRoot units through ScaleFactor. ScaleToFit shrinks one side to
 * keep the image's aspect, ScaleAndCrop keeps the full size and narrows the texture's uvRect
 * instead, and StretchToFill uses the size as is.
 */
using UnityEngine;

/// <summary>
/// Stretch a UITexture or UISprite to screen size
/// </summary>
[ExecuteInEditMode]
public class StretchTexture : Stretch
{
    #region Public

    public ScaleMode scaleMode = ScaleMode.ScaleToFit;

    /// <summary>
    /// The width the texture should be
    /// If 0 or less, will generate based on screen size
    /// </summary>
    public float width = 0;

    /// <summary>
    /// The height the texture should be
    /// If 0 or less, will generate based on screen size
    /// </summary>
    public float height = 0;


    /// <summary>
    /// Crop Fill Pivot
    /// </summary>
    public CropPivots cropPivot = CropPivots.Center;

    /// <summary>
    /// Write-only access to the serialized crop offset, which is added to the crop rectangle's
    /// origin without clamping.
    /// </summary>
    public Vector2 CropOffset
    {
        set { cropOffset = value; }
    }

    [SerializeField]
    private Vector2 cropOffset = new Vector2(0, 0);

    #endregion

    #region Private 

    private UITexture uiTexture;
    private UISprite uiSprite;

    #endregion


    #region Methods


    /// <summary>
    /// UIRoot units per screen pixel: activeHeight 720 on a 1080-pixel screen gives 0.667, so a
    /// 1920-pixel-wide screen maps to 1280.
    /// </summary>
    private float ScaleFactor
    {
        get { return (float)this.uiRoot.activeHeight / (float)Screen.height; }
    }

    /// <summary>
    /// Get the references to the uiTexture
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        this.uiTexture = GetComponent<UITexture>();
        if (!this.uiTexture)
        {
            this.uiSprite = GetComponent<UISprite>();
        }
    }


    /// <summary>
    /// Stretch
    /// </summary>
    public override void DoStretch()
    {
        // There is nothing to size without either widget, and a UITexture without a texture has no
        // aspect to fit.
        if (!this.uiTexture && !this.uiSprite)
        {
            return;
        }
        if (this.uiTexture && !this.uiTexture.mainTexture)
        {
            return;
        }
        float currentWidth = this.width;
        float currentHeight = this.height;
        if (currentWidth <= 0)
        {
            currentWidth = Screen.width * ScaleFactor;
        }
        if (currentHeight <= 0)
        {
            currentHeight = Screen.height * ScaleFactor;
        }
        Vector3 size = new Vector3(currentWidth, currentHeight);
        // texture aspect ratio
        float textureAspect = 1;
        if (this.uiTexture)
        {
            if (this.uiTexture.mainTexture)
                textureAspect = (float)this.uiTexture.mainTexture.width / (float)this.uiTexture.mainTexture.height;
        }
        else
        {
            // A sprite's aspect comes from the ratio of its transform's local scale, not from its
            // atlas image.
            textureAspect = this.uiSprite.cachedTransform.localScale.x / this.uiSprite.cachedTransform.localScale.y;
        }

        // screen aspect ratio
        float screenAspect = currentWidth / currentHeight;

        switch (scaleMode)
        {
            case ScaleMode.ScaleAndCrop:
                // Only a UITexture is cropped; a sprite in this mode is simply sized to the full
                // target.
                if (this.uiTexture)
                {
                    // crop
                    // comparison of textureAspect and screenAspect is reversed because we are doing crop
                    float dx, dy, w, h;

                    // When the target is wider than the texture, the full width is shown and the
                    // visible height shrinks: a 16:9 target on a 4:3 texture gives h = 1.333 /
                    // 1.778 = 0.75.
                    if (screenAspect > textureAspect)
                    {
                        w = 1;
                        h = textureAspect / screenAspect;

                        // decide where to crop
                        if (cropPivot == CropPivots.Center || cropPivot == CropPivots.Left ||
                            cropPivot == CropPivots.Right)
                        {
                            dx = 0;
                            // A centre crop splits the cut evenly, starting (1 - 0.75) / 2 = 0.125
                            // up from the bottom; top pivots set dy to 0.25 and show the upper
                            // part.
                            dy = (1 - textureAspect / screenAspect) / 2;

                        }
                        else if (cropPivot == CropPivots.Top || cropPivot == CropPivots.TopLeft ||
                                 cropPivot == CropPivots.TopRight)
                        {
                            dx = 0;
                            dy = 1 - textureAspect / screenAspect;
                        }
                        else // bottom
                        {
                            dx = 0;
                            dy = 0;
                        }
                    }
                    else
                    {
                        // When the target is narrower than the texture, the full height is shown
                        // with a width fraction of screenAspect / textureAspect, and dx is chosen
                        // the same way along the horizontal axis.
                        w = screenAspect / textureAspect;
                        h = 1;

                        // decide where to crop
                        if (cropPivot == CropPivots.Center || cropPivot == CropPivots.Top ||
                            cropPivot == CropPivots.Bottom)
                        {
                            dx = (1 - screenAspect / textureAspect) / 2;
                            dy = 0;
                        }
                        else if (cropPivot == CropPivots.Left || cropPivot == CropPivots.TopLeft ||
                                 cropPivot == CropPivots.BottomLeft)
                        {
                            dx = 0;
                            dy = 0;
                        }
                        else // right
                        {
                            dx = 1 - screenAspect / textureAspect;
                            dy = 0;
                        }
                    }

                    this.uiTexture.uvRect = new Rect(dx + cropOffset.x, dy + cropOffset.y, w, h);
                }
                    
                break;
            case ScaleMode.ScaleToFit:
                if (screenAspect > textureAspect)
                {
                    // Fitting shrinks the wider side: a 16:9 target and a 4:3 texture give a width
                    // of 1280 × 0.75 = 960, with the height kept.
                    size.x *= textureAspect / screenAspect;
                }
                else
                {
                    size.y *= screenAspect / textureAspect;
                }
                break;
            case ScaleMode.StretchToFill:
                break;
        }

        // Resetting uvRect undoes any earlier crop when the mode changes away from ScaleAndCrop.
        if (scaleMode != ScaleMode.ScaleAndCrop && uiTexture) 
        {
            this.uiTexture.uvRect = new Rect(0f, 0f, 1f, 1f);
        }
            
        // Sizes are rounded to whole pixels because widget dimensions are integers.
        if (this.uiTexture)
        {
            this.uiTexture.width = Mathf.RoundToInt(size.x);
            this.uiTexture.height = Mathf.RoundToInt(size.y);
        }

        if (this.uiSprite)
        {
            this.uiSprite.width = Mathf.RoundToInt(size.x);
            this.uiSprite.height = Mathf.RoundToInt(size.y);
        }
    }

    #endregion

    #region Enums

    public enum CropPivots
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight
    }

    #endregion
}
