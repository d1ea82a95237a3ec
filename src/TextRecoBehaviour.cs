using UnityEngine;


/// <summary>
/// This class provides access to changing text reco parameters at runtime.
/// </summary>
public class TextRecoBehaviour : TextRecoAbstractBehaviour
{

}
