using UnityEngine;

/// <summary>
///   
///   A custom MonoBehaviour that allows developers to specify the Layer for the 
///   background video by assigning it in the component.
///
/// </summary>
[RequireComponent(typeof(Camera))]
public class SetBGCameraLayerBehaviour : SetBGCameraLayerAbstractBehaviour
{

}
