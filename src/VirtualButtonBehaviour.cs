using UnityEngine;

/// <summary>
/// This class provides access to the Vuforia Virtual Button feature.
/// Virtual Buttons must be specified a-priori prior to enabling tracking.
/// You can specify virtual buttons at design time using this Unity behavior,
/// or you can use the VirtualButtonBuilder class at runtime.
/// Device support for Virtual Buttons may vary.
/// </summary>
public class VirtualButtonBehaviour : VirtualButtonAbstractBehaviour
{

}
