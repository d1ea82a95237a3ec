using UnityEngine;

/// <summary>
/// This class provides access to changing marker parameters at runtime.
/// </summary>
public class MarkerBehaviour : MarkerAbstractBehaviour
{

}
