using UnityEngine;

/// <summary>
/// This class provides access to changing multi target parameters at runtime.
/// </summary>
public class MultiTargetBehaviour : MultiTargetAbstractBehaviour
{

}
