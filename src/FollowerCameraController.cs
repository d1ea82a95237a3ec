/*
 * Keeps a camera behind a target at a set pitch and distance, turning with the target's heading,
 * and changes pitch and distance each frame from two input axes. Start, ResetController and Update
 * all end in ApplyValues, which rebuilds the whole pose from target, targetOffset, pitch and
 * distance, so nothing from the camera's last placement carries over. SamplePosition runs the same
 * computation and then puts the camera back.
 */
using UnityEngine;

/// <summary>
/// Handles input and camera movement.
/// </summary>
public class FollowerCameraController : BaseTargetCameraController
{
    #region PUBLIC_MEMBERS
    public float distance = 5.0f;
    public Range pitchRange = new Range(-35f, 35f);
    public Range distanceRange = new Range(1.0f, 10.0f); //Anything lower than 1 and the camera clips in rotation.

    public bool pitchLimited = true;

    public bool yawLimited = true;
    public bool distanceLimited = true;

    public float pitch = 0.0f;
    #endregion // PUBLIC_MEMBERS
    
    
    #region PRIVATE_MEMBERS
    private VirtualAxis pitchAxis;
    private VirtualAxis distanceAxis;
    #endregion // PRIVATE_MEMBERS


    #region PROTECTED_METHODS
    protected override void Start()
    {
        base.Start();
        ResetController();
    }
    
    protected override void LoadAxes()
    {
        // Axes are found by inputAlias plus a fixed suffix; a missing axis only logs an error and
        // leaves its field null.
        pitchAxis = InputManager.Instance.GetAxis(inputAlias + ".Pitch");
        if(pitchAxis == null)
        {
            Debug.LogError("Axis with name: \'" + inputAlias + ".Pitch\' not found");
        }
        
        distanceAxis = InputManager.Instance.GetAxis(inputAlias + ".Distance");
        if(distanceAxis == null)
        {
            Debug.LogError("Axis with name: \'" + inputAlias + ".Distance\' not found");
        }
    }
    #endregion // PROTECTED_METHODS
    
    
    #region PUBLIC_METHODS
    public override void ResetController()
    {
        ResetController(pitch, distance);
    }
    
    /// <summary>
    /// Stores the given values, limited when the matching flag is set, and moves the camera to them
    /// at once; ChangeTarget in the base class reaches this through the parameterless overload.
    /// </summary>
    public void ResetController(float pitch, float distance)
    {
        ResetValues(pitch, distance);
        ApplyValues();
    }
    #endregion // PUBLIC_METHODS

    #region PRIVATE_METHODS
    private void ResetValues(float pitch, float distance)
    {
        if (pitchLimited)
        {
            this.pitch = pitchRange.Limit(pitch);
        }
        else
        {
            this.pitch = pitch;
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
        // Input is read only once InputManager reports Loaded and a target is set, but base.Update
        // still runs every frame.
        if(!InputManager.Instance.Loaded || !target)
        {
            return;
        }
        
        if (pitchLimited)
        {
            pitch = pitchRange.Limit(pitch + pitchAxis.Value);
        }
        else
        {
            pitch += pitchAxis.Value;
        }
        
        if(distanceLimited)
        {
            // Distance shrinks as the axis value grows: distance 5 with an axis value of 0.5
            // becomes 4.5 before limiting.
            distance = distanceRange.Limit(distance - distanceAxis.Value);
        }
        else
        {
            distance -= distanceAxis.Value;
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
        // Pitch is negated for the Euler x angle, and yaw is copied from the target, so the camera
        // swings round with the target's heading.
        camera.transform.localRotation = Quaternion.Euler(-pitch, target.rotation.eulerAngles.y, 0.0f);
        if(controller && controller.enabled)
        {
            // With an enabled controller, the backward step goes through controller.Move and the
            // camera is then turned to face the pivot; otherwise Translate steps back along the
            // camera's own forward axis, which already points at the pivot.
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
        // The limited values stay in the fields; only the camera transform is restored afterwards.
        ResetValues(pitch, distance);
        Vector3 oldPosition = camera.transform.position;
        Quaternion oldRotation = camera.transform.rotation;
        ApplyValues();
        position = camera.transform.position;
        rotation = camera.transform.rotation;
        camera.transform.position = oldPosition;
        camera.transform.rotation = oldRotation;
    }
    #endregion // PRIVATE_METHODS
}
