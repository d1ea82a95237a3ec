using UnityEngine;

/// <summary>
/// This class provides access to changing cylinder target parameters at runtime.
/// </summary>
public class CylinderTargetBehaviour : CylinderTargetAbstractBehaviour
{

}
