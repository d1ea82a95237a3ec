using UnityEngine;

/// <summary>
/// This MonoBehaviour provides the basic AR functionality.  It enables Vuforia
/// behaviours to register themselves and it calls the Vuforia update each frame.
/// </summary>
[RequireComponent(typeof(Camera))]
public class QCARBehaviour : QCARAbstractBehaviour
{
    QCARBehaviour()
    {
        // Set in the constructor, so the player object exists before Awake runs on this component.
        mAndroidUnityPlayer = new AndroidUnityPlayer();
    }
}
