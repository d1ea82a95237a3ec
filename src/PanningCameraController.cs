/*
 * Moves a camera without a target, over a plane at a chosen height, with pitch and yaw from input
 * axes. Position is kept as positionX, height and positionZ and applied as the camera's local
 * position. Movement input is turned by the current yaw, so panning follows the view's heading
 * rather than the world axes. Start, ResetController and Update store the values, applying any
 * enabled limits, and then call ApplyValues; with an enabled controller, ApplyValues writes back
 * wherever the move actually left the camera.
 */
using UnityEngine;
using System;

public class PanningCameraController : BaseCameraController
{
    #region PUBLIC_MEMBERS
    public float height = 5.0f;
    /// <summary>
    /// The default of -45 lies outside pitchRange (-35, 35), and pitchLimited is on by default, so
    /// Start passes it through pitchRange.Limit before it is first applied.
    /// </summary>
    public float pitch = -45.0f;
    
    public Range positionRangeX = new Range(-5f, 5f);
    public Range positionRangeZ = new Range(-5f, 5f);
    public Range heightRange = new Range(1.0f, 10.0f);
    public bool heightLimited = true;
    
    public Range pitchRange = new Range(-35f, 35f);
    public Range yawRange = new Range(0f, 0f);
    public bool pitchLimited = true;

    public float positionX = 0;
    public float positionZ = 0;
    public float yaw = 0.0f;
    public bool positionLimitedX = false;
    public bool positionLimitedZ = false;
    public bool yawLimited = false;
    #endregion // PUBLIC_MEMBERS


    #region PRIVATE_MEMBERS
    private VirtualAxis pitchAxis;
    private VirtualAxis yawAxis;
    private VirtualAxis moveXAxis;
    private VirtualAxis moveZAxis;
    private VirtualAxis heightAxis;
    #endregion // PRIVATE_MEMBERS


    #region PROTECTED_METHODS
    protected override void Start()
    {
        base.Start();
        // Applies the configured fields once so the camera starts at them.
        ResetController();
    }
    
    protected override void LoadAxes()
    {
        // Each axis is found by inputAlias plus a fixed suffix; a missing one only logs an error
        // and leaves its field null.
        pitchAxis = InputManager.Instance.GetAxis(inputAlias + ".Pitch");
        if(pitchAxis == null)
        {
            Debug.LogError("Axis with name: \'" + inputAlias + ".Pitch\' not found");
        }
        
        yawAxis = InputManager.Instance.GetAxis(inputAlias + ".Yaw");
        if(yawAxis == null)
        {
            Debug.LogError("Axis with name: \'" + inputAlias + ".Yaw\' not found");
        }
        
        moveXAxis = InputManager.Instance.GetAxis(inputAlias + ".MoveX");
        if(moveXAxis == null)
        {
            Debug.LogError("Axis with name: \'" + inputAlias + ".MoveX\' not found");
        }
        
        moveZAxis = InputManager.Instance.GetAxis(inputAlias + ".MoveZ");
        if(moveZAxis == null)
        {
            Debug.LogError("Axis with name: \'" + inputAlias + ".MoveZ\' not found");
        }
        
        heightAxis = InputManager.Instance.GetAxis(inputAlias + ".Height");
        if(heightAxis == null)
        {
            Debug.LogError("Axis with name: \'" + inputAlias + ".Height\' not found");
        }
    }
    #endregion // PROTECTED_METHODS
    
    
    #region PUBLIC_METHODS
    public override void ResetController()
    {
        ResetController(positionX, positionZ, height, pitch, yaw);
    }
    
    public void ResetController(float positionX, float positionZ, float height, float pitch, float yaw)
    {
        ResetValues(positionX, positionZ, height, pitch, yaw);
        ApplyValues();
    }
    #endregion // PUBLIC_METHODS


    #region PRIVATE_METHODS
    private void ResetValues(float positionX, float positionZ, float height, float pitch, float yaw)
    {
        if (positionLimitedX)
        {
            this.positionX = positionRangeX.Limit(positionX);
        }
        else
        {
            this.positionX = positionX;
        }
        
        if (positionLimitedZ)
        {
            this.positionZ = positionRangeZ.Limit(positionZ);
        }
        else
        {
            this.positionZ = positionZ;
        }
        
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
        
        if (heightLimited)
        {
            this.height = heightRange.Limit(height);
        }
        else
        {
            this.height = height;
        }
    }
    
    protected override void Update()
    {
        base.Update();
        // Unlike the target controllers, this one needs only InputManager to be Loaded, since
        // there is no target.
        if(!InputManager.Instance.Loaded)
        {
            return;
        }
        
        // Rotation is updated before movement so this frame's yaw is used to turn the pan vector.
        pitch += pitchAxis.Value;
        yaw += yawAxis.Value;
        if (pitchLimited)
        {
            pitch = pitchRange.Limit(pitch);
        }
        if (yawLimited)
        {
            yaw = yawRange.Limit(yaw);
        }
        
        Vector3 movement = new Vector3(-moveXAxis.Value, 0, -moveZAxis.Value);
        // Turns the pan vector about Y by yaw: with yaw 90 and a MoveX value of 1, (-1, 0, 0)
        // becomes (0, 0, 1), so positionZ rises by 1 and positionX is unchanged.
        movement = Quaternion.Euler(0, yaw, 0) * movement;
        positionX += movement.x;
        positionZ += movement.z;
        
        // Height rises with a positive axis value, the opposite sign to the pan axes.
        height += heightAxis.Value;

        if(positionLimitedX)
        {
            positionX = positionRangeX.Limit(positionX);
        }
        if(heightLimited)
        {
            height = heightRange.Limit(height);
        }
        if(positionLimitedZ)
        {
            positionZ = positionRangeZ.Limit(positionZ);
        }
        
        ApplyValues();
    }
    
    protected override void ApplyValues()
    {
        Vector3 position = new Vector3(positionX, height, positionZ);
        if(controller && controller.enabled)
        {
            // The controller is given the step from the current local position to the wanted one,
            // and the fields are then overwritten from where the camera actually ended, so they
            // follow the controller rather than the request.
            controller.Move(position - camera.transform.localPosition);
            positionX = camera.transform.localPosition.x;
            height = camera.transform.localPosition.y;
            positionZ = camera.transform.localPosition.z;
        }
        else
        {
            camera.transform.localPosition = position;
        }
        
        // Rotation is set after position and never changes it, because the camera is placed
        // directly rather than stepped back along its view.
        camera.transform.localRotation = Quaternion.Euler(-pitch, yaw, 0.0f);
    }
    
    public override void SamplePosition(out Vector3 position, out Quaternion rotation)
    {
        Vector3 oldPosition = camera.transform.position;
        Quaternion oldRotation = camera.transform.rotation;
        // With an enabled controller, ResetController also rewrites positionX, height and
        // positionZ from the moved camera, and those values stay after the transform is restored.
        ResetController();
        position = camera.transform.position;
        rotation = camera.transform.rotation;
        camera.transform.position = oldPosition;
        camera.transform.rotation = oldRotation;
    }
    #endregion // PRIVATE_METHODS
}
