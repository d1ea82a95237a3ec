using UnityEngine;

/// <summary>
/// A custom WebCam behaviour component.
/// </summary>
[RequireComponent(typeof(Camera))]
public class WebCamBehaviour : WebCamAbstractBehaviour
{

}
