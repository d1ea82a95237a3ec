using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
///  Toggles visibility of UIWidgets and Colliders of this GameObject based on swipe direction
/// </summary>
public class NGUIBillboard : MonoBehaviour
{
    #region Delegates

    /// <summary>
    /// Callback for visibility change
    /// </summary>
    /// <param name="visible"></param>
    public delegate void VisibilityHandler(NGUIBillboard sender, bool visible);

    #endregion


    #region Events

    /// <summary>
    /// An event broadcast when this GameObject changes visiblity
    /// </summary>
    public event VisibilityHandler OnVisibilityChanged;
    
    #endregion


    #region Public

    private Camera mainCamera;
    private Camera uiCamera;
    public Vector3 offset = Vector3.zero;

    /// <summary>
    /// The GameObject to follow around on-screen
    /// </summary>
    public Transform target;

    /// <summary>
    /// Distance from the main camera to the target, reused as the z of the UI-space position.
    /// </summary>
    private float depth = 0f;


    #region Culling

    /// <summary>
    /// whether or not to enable renderers *after* leaving the screen
    /// checked every frame
    /// </summary>
    public bool checkVisibility = true;



    /// <summary>
    /// Scale from 0% - 100% based on minimumDistance & maximumDistance relative to this camera
    /// </summary>
    public bool animateScale = true;
    private bool visible;

    private UIWidget[] widgets;
    private Collider[] colliders;

    /// <summary>
    /// at what distance from the camera widget becomes visible
    /// we need those complicated options because in case of factory game for example scene is 1km away
    /// and normal ngui tricks wont work! ngui is not designed to work that far for sure, scale issues with
    /// fonts etc..
    /// </summary>
    public float maximumDistance = 0f;

    /// <summary>
    /// by setting minimumDistance we can hide label when it's too close to the camera
    /// to make scene bihevior identical to regular ingame scenario - objects not perfectly same path, but nearly same
    /// </summary>
    public float minimumDistance = 0f;

    /// <summary>
    /// Check all entites except target and self for clear line of sight
    /// It's important to have billboard hierarchy on dedicated layer setup to ignore
    /// </summary>
    public LayerMask ignoreLayers;
    public List<Collider> ignoreColliders;

    /// <summary>
    /// Log raycasts performed by this object
    /// </summary>
    public bool logRaycasts = false;

    #endregion

    #endregion


    #region Accessors

    /// <summary>
    /// Whether or not this object is currently visible
    /// </summary>
    public bool Visible
    {
        get
        {
            return visible;
        }
    }

    #endregion


    #region Unity Methods

    /// <summary>
    /// Update is called once per frame
    /// </summary>
    private void LateUpdate()
    {
        if (target == null)
        {
            return;
        }

        // mainCamera is assigned in Start, so this runs only after Start.
        Vector3 position = mainCamera.WorldToScreenPoint(target.position);

        if (uiCamera != null)
        {
            // If they have a UI camera, calculate the position differently
            position.x = Mathf.Clamp01(position.x / Screen.width);
            position.y = Mathf.Clamp01(position.y / Screen.height);

            depth = Vector3.Distance(mainCamera.transform.position, target.position);
            position.z = depth;

            // The world point is rounded in local space to whole units, which keeps widgets on
            // pixel boundaries.
            transform.position = uiCamera.ViewportToWorldPoint(position);
            transform.position = new Vector3(transform.position.x, transform.position.y, depth);
            transform.localPosition = new Vector3(Mathf.Round(transform.localPosition.x), Mathf.Round(transform.localPosition.y), Mathf.Round(transform.localPosition.z));

            // With an orthographic UI camera, the local z is reset to the distance so that deeper
            // labels stay ordered.
            if (uiCamera.isOrthoGraphic)
            {
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, depth);
            }
        }
        else
        {
            // If no UI camera is used, just put the label on the screen, measured from its center
            position.x -= (Screen.width * 0.5f);
            position.y -= (Screen.height * 0.5f);
            transform.localPosition = position;
        }

        transform.Translate(offset.x, offset.y, offset.z);
    }

    /// <summary>
    /// Set up our pointers to things that are useful
    /// </summary>
    private void Awake()
    {
        uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);

        // Fetch Components
        widgets = GetComponentsInChildren<UIWidget>();
        colliders = GetComponentsInChildren<Collider>();

        // Seeds the opposite state, so the first real change or forced update is seen as a change.
        visible = !checkVisibility;

        UpdateVisibility();
    }

    /// <summary>
    /// Find the main camera
    /// </summary>
    private void Start()
    {
        mainCamera = Camera.main;
    }

    /// <summary>
    /// Invoked when object is SetActive(true)
    /// </summary>
    private void OnEnable()
    {
        // Clears any scale left from distance scaling while the object was disabled.
        transform.localScale = Vector3.one;

        if (checkVisibility)
        {
            // Force the change for the first time, ensures OnVisibilityChanged will be called
            OnVisibilityChange(false, true);

            // Checks 10 times a second instead of every frame to limit raycasts.
            InvokeRepeating("CheckVisibility", 0.001f, 0.1f);
        }
    }

    /// <summary>
    /// Invoked when object is SetActive(false)
    /// </summary>
    private void OnDisable()
    {
        OnVisibilityChange(false, true);

        CancelInvoke("CheckVisibility");
    }
    #endregion

    #region Methods

    /// <summary>
    /// Check if object is in camera culling mask && on-screen && within the min/max distance parameters
    /// Apply scale if specified
    /// </summary>
    private void CheckVisibility()
    {
        if (!IsOnScreen() || !IsVisible())
        {
            OnVisibilityChange(false);
            return;
        }
        
        // Distance culling applies only when both bounds are non-zero; otherwise any on-screen,
        // unblocked target is visible.
        if (minimumDistance != 0f && maximumDistance != 0f)
        {
            float distance = Vector3.Distance(mainCamera.transform.position, target.transform.position);

            if (animateScale)
            {
                // The scale is 1 at minimumDistance and 0 at maximumDistance. For example, with
                // bounds 10 and 110, a distance of 60 gives 0.5.
                float normalizedScale = Mathf.InverseLerp(this.maximumDistance, this.minimumDistance, distance);
                transform.localScale = new Vector3(normalizedScale, normalizedScale, normalizedScale);
            }

            bool newVisibility = !(distance >= maximumDistance || distance <= minimumDistance);
            OnVisibilityChange(newVisibility);
        }
        else
        {
            OnVisibilityChange(true);
        }
    }

    /// <summary>
    /// Check if GameObject is within visible screen dimensions.
    /// </summary>
    /// <returns>Is on-screen</returns>
    private bool IsOnScreen()
    {
        if (this.target == null)
        {
            return false;
        }

        Vector3 pos = mainCamera.WorldToScreenPoint(target.position);

        // A negative z means the target is behind the camera.
        if (pos.x > mainCamera.pixelWidth || pos.x < 0 || pos.y > mainCamera.pixelHeight || pos.y < 0 || pos.z < 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Check if this object is visible by casting a ray at its screen position. Any ignored object must not be in this raycast
    /// </summary>
    /// <returns>Is visible</returns>
    private bool IsVisible()
    {
        if (this.target == null)
        {
            return false;
        }

        Vector3 screenPos = mainCamera.WorldToScreenPoint(target.position);
        Ray ray = mainCamera.ScreenPointToRay(screenPos);
        // Limited to the camera-to-target distance, so colliders behind the target never block the
        // label.
        RaycastHit[] hits = Physics.RaycastAll(ray, Vector3.Distance(target.position, ray.origin), ~ignoreLayers);
        
        foreach (RaycastHit hitInfo in hits)
        {
            if (logRaycasts)
            {                
                Debug.Log("NGUIBillboard hit: " + hitInfo.collider.name);
            }

            // Triggers never block the line of sight.
            if (hitInfo.collider.isTrigger)
                continue;

            // Any solid hit not in ignoreColliders hides the label, including the target's own
            // collider unless it is listed.
            if (this.ignoreColliders.FirstOrDefault(c => c == hitInfo.collider) == null)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Change visibility of GameObject
    /// </summary>
    /// <param name="newVisibilty"></param>
    /// <param name="force"></param>
    private void OnVisibilityChange(bool newVisibilty, bool force = false)
    {
        // force re-applies and re-fires even when the state is unchanged.
        if (newVisibilty != this.visible || force)
        {
            visible = newVisibilty;
            UpdateVisibility();

            // Fire 
            if (OnVisibilityChanged != null)
            {
                OnVisibilityChanged(this, newVisibilty);
            }
        }
    }

    /// <summary>
    /// Update visibility of all Widgets and Colliders
    /// </summary>
    private void UpdateVisibility()
    {
        // Only the children found in Awake are toggled; children added later are not affected.
        foreach (UIWidget widget in widgets)
        {
            if (widget == null)
            {
                continue;
            }

            widget.enabled = visible;
        }

        foreach (Collider collider in colliders)
        {
            if (collider == null)
            {
                continue;
            }

            collider.enabled = visible;
        }
    }

    #endregion
}
