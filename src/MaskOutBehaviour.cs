using UnityEngine;

/// <summary>
/// This behaviour hides 3D objects when we cannot see an Image Target.
/// It uses a MaskOut shader that is assigned to the objects in Start()
/// These shaders are designed to never draw. At the same time they write to 
/// the Z-buffer and therefore mask the real world based on the Image Target.
/// </summary>
public class MaskOutBehaviour : MaskOutAbstractBehaviour
{
    #region UNITY_MONOBEHAVIOUR_METHODS
    /// <summary>
    /// Applied once in Start. When QCAR is not enabled, the renderer keeps its own materials.
    /// </summary>
    void Start ()
    {
        // Just check once if object should be maskout
        if (QCARRuntimeUtilities.IsQCAREnabled())
        {
            var numMaterials = GetComponent<Renderer>().materials.Length;
            if (numMaterials == 1)
            {
                GetComponent<Renderer>().sharedMaterial = maskMaterial;
            }
            else
            {
                // Every material slot gets maskMaterial so each submesh is masked. A one-slot
                // renderer takes the shorter path above.
                var materials = new Material[numMaterials];
                for (var i = 0; i < numMaterials; i++)
                    materials[i] = maskMaterial;
    
                GetComponent<Renderer>().sharedMaterials = materials;
            }
        }
    }
    #endregion //UNITY_MONOBEHAVIOUR_METHODS
}
