using UnityEngine;


/// <summary>
/// This component will turn Vuforia on and off to save power when your application
/// does not need to track targets.
/// </summary>
[RequireComponent(typeof(QCARBehaviour))]
public class KeepAliveBehaviour : KeepAliveAbstractBehaviour
{

}
