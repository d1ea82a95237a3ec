/*
 * Orbits a camera around a target at a pitch, yaw and distance driven by three input axes.
 * Orientation comes only from pitch and yaw, not from the target's heading, so the view holds its
 * angle while the target turns. Start, ResetController and Update each store the values, applying
 * any enabled range limits, and then call ApplyValues, which rebuilds the pose from scratch.
 * SamplePosition applies the stored values, records the resulting pose and then restores the
 * camera.
 */
using UnityEngine;

/// <summary>
/// Handles input and camera movement.
/// </summary>
public class OrbitCameraController : BaseTargetCameraController
{
    #region PUBLIC_MEMBERS
    public float distance = 5.0f;
    public Range pitchRange = new Range(-35f, 35f);
    public Range yawRange = new Range(0f, 0f);
    public Range distanceRange = new Range(1.0f, 10.0f); //Anything lower than 1 and the camera clips in rotation.

    public bool pitchLimited = true;
    public bool yawLimited = false;
    public bool distanceLimited = true;

    public float pitch = 0.0f;
    public float yaw = 0.0f;
    #endregion // PUBLIC_MEMBERS


    #region PRIVATE_MEMBERS
    private VirtualAxis pitchAxis;
    private VirtualAxis yawAxis;
    private VirtualAxis distanceAxis;
    #endregion // PRIVATE_MEMBERS


    #region PROTECTED_METHODS
    protected override void Start()
    {
        base.Start();

        // The camera is placed on the target before the first ResetController call, so an enabled
        // controller starts its Move from the target rather than from wherever the camera was
        // left.
        if(target)
        {
            camera.transform.position = target.position;
            camera.transform.rotation = target.rotation;
        }
        
        ResetController();
    }
    
    protected override void LoadAxes()
    {
        // No null checks here; Update reads Value from all three axes once InputManager is Loaded.
        pitchAxis = InputManager.Instance.GetAxis(inputAlias + ".Pitch");
        yawAxis = InputManager.Instance.GetAxis(inputAlias + ".Yaw");
        distanceAxis = InputManager.Instance.GetAxis(inputAlias + ".Distance");
    }
    #endregion // PROTECTED_METHODS
    
    
    #region PUBLIC_METHODS
    public override void ResetController()
    {
        ResetController(pitch, yaw, distance);
    }
    
    public void ResetController(float pitch, float yaw, float distance)
    {
        ResetValues(pitch, yaw, distance);
        ApplyValues();
    }
    #endregion // PUBLIC_METHODS


    #region PRIVATE_METHODS
    private void ResetValues(float pitch, float yaw, float distance)
    {
        if (pitchLimited)
        {
            this.pitch = pitchRange.Limit(pitch);
        }
        else
        {
            this.pitch = pitch;
        }

        if (yawLimited)
        {
            this.yaw = yawRange.Limit(yaw);
        }
        else
        {
            this.yaw = yaw;
        }
        
        if (distanceLimited)
        {
            this.distance = distanceRange.Limit(distance);
        }
        else
        {
            this.distance = distance;
        }
    }
    
    protected override void Update()
    {
        base.Update();
    
        if(!InputManager.Instance.Loaded || !target)
        {
            return;
        }
        
        // All three values move first and are limited afterwards; distance falls as the distance
        // axis rises, so 5 with an axis value of 1 becomes 4.
        pitch += pitchAxis.Value;
        yaw += yawAxis.Value;
        distance -= distanceAxis.Value;

        if (pitchLimited)
        {
            pitch = pitchRange.Limit(pitch);
        }
        if (yawLimited)
        {
            yaw = yawRange.Limit(yaw);
        }
        if(distanceLimited)
        {
            distance = distanceRange.Limit(distance);
        }

        ApplyValues();
    }
    
    protected override void ApplyValues()
    {
        if(!target)
        {
            return;
        }

        camera.transform.position = target.position + targetOffset;
        camera.transform.rotation = target.rotation;
        // This localRotation replaces the rotation set just above, so yaw is absolute rather than
        // relative to the target.
        camera.transform.localRotation = Quaternion.Euler(-pitch, yaw, 0.0f);
        if(controller && controller.enabled)
        {
            // With an enabled controller, the step back goes through controller.Move and the
            // camera is re-aimed at the pivot; otherwise it translates back along its own forward
            // axis.
            controller.Move(-camera.transform.forward * distance);
            camera.transform.LookAt(target.position + targetOffset);
        }
        else
        {
            camera.transform.Translate(0, 0, -distance);
        }
    }
    
    public override void SamplePosition(out Vector3 position, out Quaternion rotation)
    {
        Vector3 oldPosition = camera.transform.position;
        Quaternion oldRotation = camera.transform.rotation;
        // ResetController leaves the limited values in the fields; only the camera transform is
        // put back.
        ResetController();
        position = camera.transform.position;
        rotation = camera.transform.rotation;
        camera.transform.position = oldPosition;
        camera.transform.rotation = oldRotation;
    }
    #endregion // PRIVATE_METHODS
}
