using UnityEngine;

/// <summary>
/// A custom handler that removes the Mesh from a class when
/// a target is not being tracked.
/// </summary>
public class TurnOffBehaviour : TurnOffAbstractBehaviour
{

    void Awake()
    {
        if (QCARRuntimeUtilities.IsQCAREnabled())
        {
            // The mesh is stripped only when QCAR is enabled; otherwise it stays visible.
            MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
            Destroy(meshRenderer);
            MeshFilter meshFilter = GetComponent<MeshFilter>();
            Destroy(meshFilter);
        }
    }
}
