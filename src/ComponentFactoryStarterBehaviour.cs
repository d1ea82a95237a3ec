using UnityEngine;

/// <summary>
/// This MonoBehaviour makes Vuforia create the VuforiaBehaviorComponentFactory
/// on Awake.
/// 
/// This allows QCAR components to be created during object initialization of prefabs.
/// Have this script in your scene to be able to assign a QCAR scripting class to a prefab
/// and thereby has it created at runtime when the prefab gets instantiated. 
/// Without this script instantiating a prefab referencing any QCAR script would raise an exception.   
/// </summary>
public class ComponentFactoryStarterBehaviour : MonoBehaviour
{
    /// #cond DOXYGEN_EXCLUDE
    void Awake()
    {
        // Assigned in Awake so the factory is set before Start runs on objects in the same scene.
        // Each Awake replaces whatever Instance held.
        BehaviourComponentFactory.Instance = new VuforiaBehaviourComponentFactory();
    }
    
    /// #endcond
}
