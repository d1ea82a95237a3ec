using UnityEngine;

/// <summary>
/// Base for components that resize something to the screen. Subclasses run DoStretch every frame.
/// </summary>
public abstract class Stretch : MonoBehaviour
{
    #region Public

    public abstract void DoStretch();

    #endregion

    #region Unity Methods

    /// <summary>
    /// Set up pointers to UIRoot
    /// </summary>
    protected virtual void Awake()
    {
        // Needs a UIRoot among the parents; subclasses use it for the active height and scaling
        // style.
        this.uiRoot = NGUITools.FindInParents<UIRoot>(gameObject);
    }

    /// <summary>
    /// Update as normal
    /// </summary>
    protected virtual void Update()
    {
        this.DoStretch();
    }

    #endregion

    #region Protected

    protected UIRoot uiRoot;

    #endregion

}
