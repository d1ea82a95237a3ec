/*
 * Attaches the concrete component for each Vuforia behaviour kind to a given GameObject and
 * returns it typed as its abstract base. ComponentFactoryStarterBehaviour installs an instance as
 * BehaviourComponentFactory.Instance in Awake, so the abstract library code can create these
 * concrete scene components.
 */
using UnityEngine;

/// <summary>
/// Vuforia implementation of behaviour factory.
/// </summary>
public class VuforiaBehaviourComponentFactory : IBehaviourComponentFactory
{
    /// #cond DOXYGEN_EXCLUDE

    #region PUBLIC_METHODS

    public MaskOutAbstractBehaviour AddMaskOutBehaviour (GameObject gameObject)
    {
        // Each method adds a new component even if one of that type is already present.
        return gameObject.AddComponent<MaskOutBehaviour>();
    }

    
    public VirtualButtonAbstractBehaviour AddVirtualButtonBehaviour (GameObject gameObject)
    {
        return gameObject.AddComponent<VirtualButtonBehaviour>();
    }
    
    public TurnOffAbstractBehaviour AddTurnOffBehaviour (GameObject gameObject)
    {
        return gameObject.AddComponent<TurnOffBehaviour>();
    }
    
    public ImageTargetAbstractBehaviour AddImageTargetBehaviour (GameObject gameObject)
    {
        return gameObject.AddComponent<ImageTargetBehaviour>();
    }
    
    public MarkerAbstractBehaviour AddMarkerBehaviour (GameObject gameObject)
    {
        return gameObject.AddComponent<MarkerBehaviour>();
    }
    
    public MultiTargetAbstractBehaviour AddMultiTargetBehaviour (GameObject gameObject)
    {
        return gameObject.AddComponent<MultiTargetBehaviour>();
    }
    
    public CylinderTargetAbstractBehaviour AddCylinderTargetBehaviour (GameObject gameObject)
    {
        return gameObject.AddComponent<CylinderTargetBehaviour>();
    }

    public WordAbstractBehaviour AddWordBehaviour(GameObject gameObject)
    {
        // WordBehaviour is an empty subclass, so the returned object behaves exactly as its
        // abstract base.
        return gameObject.AddComponent<WordBehaviour>();
    }

    #endregion //PUBLIC_METHODS
    /// #endcond
}
