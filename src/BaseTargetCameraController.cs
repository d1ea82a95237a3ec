using UnityEngine;

/// <summary>
/// Abstract class for camera controllers which keep a distance to a target on updates
/// Also ignores collisions with the target and pushes the camera closer if it collides with anything else
/// </summary>
public abstract class BaseTargetCameraController : BaseCameraController
{
	#region PUBLIC_MEMBERS
	public Transform target;
	public Vector3 targetOffset;
	#endregion // PUBLIC_MEMBERS
	
	
	#region PROTECTED_METHODS
	protected override void Start()
	{
		base.Start();
		
		//we exclude collision with the target because we want to push the camera in if something blocks our view to the target
		IgnoreCollision(true);
	}
	#endregion // PROTECTED_METHODS
	
	
	#region PUBLIC_METHODS
	/// <summary>
	/// Ignoring is turned off for the old target before the swap, so it collides with the camera
	/// again. It is then turned on for the new target. ResetController then places the camera
	/// relative to the new target.
	/// </summary>
	public void ChangeTarget(Transform newTarget)
	{
		IgnoreCollision(false);
		target = newTarget;
		IgnoreCollision(true);
		ResetController();
	}
	#endregion // PUBLIC_METHODS
	
	
	#region PRIVATE_METHODS
	void IgnoreCollision(bool enabled)
    {
		// Does nothing without a target, a target collider and a controller.
		if(target && target.collider && controller)
		{
	        if(target.collider)
	        {
	            Physics.IgnoreCollision(controller, target.collider, enabled);
	        }
	        else
	        {
	            CharacterController cc = target.GetComponent<CharacterController>();
	            if(cc)
	            {
	                Physics.IgnoreCollision(controller, cc, enabled);
	            }
	        }
		}
    }
	#endregion // PRIVATE_METHODS
}
