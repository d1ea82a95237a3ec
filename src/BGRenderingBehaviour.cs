using UnityEngine;

/// <summary>
/// Concrete subclass with no members; all behaviour comes from BGRenderingAbstractBehaviour.
/// </summary>
public class BGRenderingBehaviour : BGRenderingAbstractBehaviour
{

}
