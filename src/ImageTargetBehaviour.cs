using UnityEngine;

/// <summary>
/// This class provides access to changing target parameters at runtime.
/// </summary>
public class ImageTargetBehaviour : ImageTargetAbstractBehaviour
{

}
