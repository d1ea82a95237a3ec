using UnityEngine;

/// <summary>
/// A custom handler that removes the Mesh from a class when
/// a target is not being tracked.
/// </summary>
public class TurnOffWordBehaviour : MonoBehaviour {

    void Awake()
    {
        if (QCARRuntimeUtilities.IsQCAREnabled())
        {
            MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
            Destroy(meshRenderer);
            
            // FindChild checks only direct children named "Text". When none exists, only the
            // renderer is removed.
            Transform textChild = transform.FindChild("Text");
            
            if (textChild != null)
            {
                Destroy(textChild.gameObject);
            }
        }
    }
}
