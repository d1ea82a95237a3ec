using UnityEngine;

/// <summary>
/// Handles UITextures dynamically set at runtime (for when you have a movie converted into a .png sequence)
/// </summary>
public class NGUIMovieClip : MonoBehaviour
{
    #region Public

    public Texture2D[] textures;
    public int index;
    private UITexture texture;

    #endregion

    #region Unity Methods

    /// <summary>
    /// Find necessary components
    /// </summary>
    private void Awake()
    {
        texture = GetComponent<UITexture>();
    }

    /// <summary>
    /// Update texture on-start
    /// </summary>
    private void Start()
    {
        ChangeTexture();
    }

    /// <summary>
    /// Update texture every frame
    /// </summary>
    private void Update()
    {
        // Setting index from outside is picked up on the next frame; an index outside the array
        // throws.
        if (texture.mainTexture != textures[index])
        {
            ChangeTexture();
        }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Update the texture and snap to it's dimensions
    /// </summary>
    private void ChangeTexture()
    {
        // Resizes the widget to the new frame's pixel size.
        texture.mainTexture = textures[index];
        texture.MakePixelPerfect();
    }

    #endregion
}
