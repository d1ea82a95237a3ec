using UnityEngine;


/// <summary>
/// This class provides access to changing word target data
/// </summary>
public class WordBehaviour : WordAbstractBehaviour
{

}
