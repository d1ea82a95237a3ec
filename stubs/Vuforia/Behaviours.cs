// Stand-in for the Vuforia (QCAR) AR SDK's behaviours: the AR behaviour, trackables and what the camera sees of them, and the abstract bases of the project's Vuforia components.
using System.Collections.Generic;
using UnityEngine;

public abstract class QCARAbstractBehaviour : MonoBehaviour
{
    protected AndroidUnityPlayer mAndroidUnityPlayer;

    protected virtual void Awake()
    {
        if (mAndroidUnityPlayer != null && Application.platform == RuntimePlatform.Android)
            mAndroidUnityPlayer.InitializePlatform();
        TrackerManager.Instance.InitTracker<ImageTracker>();
    }
}

public interface ITrackableEventHandler
{
    void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
}

public abstract class TrackableBehaviour : MonoBehaviour
{
    public enum Status { NOT_FOUND, DETECTED, TRACKED, EXTENDED_TRACKED }

    [SerializeField]
    protected string mTrackableName = "";

    readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();

    public Status CurrentStatus { get; private set; }
    public string TrackableName { get { return mTrackableName; } }

    public void RegisterTrackableEventHandler(ITrackableEventHandler handler)
    {
        if (!handlers.Contains(handler))
            handlers.Add(handler);
    }

    // What the camera sees: only while the image tracker runs does the status change and every handler hear of it.
    public bool SetStatus(Status status)
    {
        if (!QCARWrapper.Instance.TrackerRunning)
            return false;
        Status previous = CurrentStatus;
        CurrentStatus = status;
        foreach (ITrackableEventHandler handler in handlers.ToArray())
            handler.OnTrackableStateChanged(previous, status);
        return true;
    }
}

public abstract class DataSetTrackableBehaviour : TrackableBehaviour { }
public abstract class ImageTargetAbstractBehaviour : DataSetTrackableBehaviour { }
public abstract class MultiTargetAbstractBehaviour : DataSetTrackableBehaviour { }
public abstract class CylinderTargetAbstractBehaviour : DataSetTrackableBehaviour { }
public abstract class MarkerAbstractBehaviour : TrackableBehaviour { }
public abstract class WordAbstractBehaviour : TrackableBehaviour { }

public abstract class TextRecoAbstractBehaviour : MonoBehaviour { }
public abstract class WebCamAbstractBehaviour : MonoBehaviour { }
public abstract class UserDefinedTargetBuildingAbstractBehaviour : MonoBehaviour { }
public abstract class VirtualButtonAbstractBehaviour : MonoBehaviour { }
public abstract class TurnOffAbstractBehaviour : MonoBehaviour { }
public abstract class BGRenderingAbstractBehaviour : MonoBehaviour { }
public abstract class SetBGCameraLayerAbstractBehaviour : MonoBehaviour { }
public abstract class KeepAliveAbstractBehaviour : MonoBehaviour { }

public abstract class MaskOutAbstractBehaviour : MonoBehaviour
{
    public Material maskMaterial;
}

public interface IBehaviourComponentFactory
{
    MaskOutAbstractBehaviour AddMaskOutBehaviour(GameObject gameObject);
    VirtualButtonAbstractBehaviour AddVirtualButtonBehaviour(GameObject gameObject);
    TurnOffAbstractBehaviour AddTurnOffBehaviour(GameObject gameObject);
    ImageTargetAbstractBehaviour AddImageTargetBehaviour(GameObject gameObject);
    MarkerAbstractBehaviour AddMarkerBehaviour(GameObject gameObject);
    MultiTargetAbstractBehaviour AddMultiTargetBehaviour(GameObject gameObject);
    CylinderTargetAbstractBehaviour AddCylinderTargetBehaviour(GameObject gameObject);
    WordAbstractBehaviour AddWordBehaviour(GameObject gameObject);
}

public static class BehaviourComponentFactory
{
    public static IBehaviourComponentFactory Instance { get; set; }
    static BehaviourComponentFactory() { EngineHost.Resetting += () => Instance = null; }
}
