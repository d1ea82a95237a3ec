/*
 * Turns tracking-status callbacks into single tracked and lost events for subclasses. Start
 * registers this object with the TrackableBehaviour on the same GameObject, and the tracked flag
 * ensures OnTracked fires only on entering DETECTED, TRACKED or EXTENDED_TRACKED and OnLost only
 * on leaving them.
 */
using UnityEngine;

public abstract class BaseTrackableHandler : MonoBehaviour, ITrackableEventHandler
{
    protected bool tracked;
    protected TrackableBehaviour trackableBehaviour;

    protected abstract void OnTracked();
    protected abstract void OnLost();

    private bool isEnabled = true;
    public bool IsEnabled { get { return isEnabled; } set { isEnabled = value; } }

    public void OnTrackableStateChanged(TrackableBehaviour.Status previous, TrackableBehaviour.Status current)
    {
        // While disabled, status changes are dropped without updating tracked, so the next change
        // after re-enabling is compared against the old flag.
        if (!isEnabled)
            return;
            
        if (current == TrackableBehaviour.Status.DETECTED ||
            current == TrackableBehaviour.Status.TRACKED ||
            current == TrackableBehaviour.Status.EXTENDED_TRACKED)
        {
            if (!tracked)
            {
                tracked = true;
                OnTracked();
            }
        }
        else if (tracked)
        {
            tracked = false;
            OnLost();
        }
    }

    public void Start()
    {
        trackableBehaviour = GetComponent<TrackableBehaviour>();
        trackableBehaviour.RegisterTrackableEventHandler(this);
    }
}
