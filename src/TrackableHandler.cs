using UnityEngine;

/// <summary>
/// Shows its target's content (child renderers and colliders) while the target is tracked and
/// hides it once lost. On each find it also sends message to target, e.g. OnSlotMachineCentered
/// to the GameController from the slot machine's target.
/// </summary>
public class TrackableHandler : BaseTrackableHandler
{
    #region EDITOR

    [SerializeField]
    private GameObject target;

    [SerializeField]
    private string message;

    #endregion

    #region Public methods

    /// <summary>
    /// Forgets the tracked state and hides the content, so the next find counts as new.
    /// </summary>
    public void DoReset()
    {
        tracked = false;
        SetContentEnabled(false);
    }

    #endregion

    #region BaseTrackableHandler Overrides

    protected override void OnTracked()
    {
        SetContentEnabled(true);

        if(target != null)
            target.SendMessage(message, SendMessageOptions.DontRequireReceiver);
    }

    protected override void OnLost()
    {
        SetContentEnabled(false);
    }

    #endregion

    private void SetContentEnabled(bool value)
    {
        // Inactive children are included, as in DefaultTrackableEventHandler.
        foreach(Renderer component in GetComponentsInChildren<Renderer>(true))
            component.enabled = value;

        foreach(Collider component in GetComponentsInChildren<Collider>(true))
            component.enabled = value;
    }
}
