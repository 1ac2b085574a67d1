/*
 * Rover whose first action opens or closes a ramp and whose second raises or lowers a platform.
 * Opening moves the ramp to its open marker and then tilts it toward the ground found by a
 * downward raycast. Closing restores the closed marker and the rover's rotation. The platform
 * actions only move a target node, and Update glides the platform toward that node, so it eases
 * between positions rather than jumping.
 */
using Unity.Mathematics;
using UnityEngine;

public class Elevator_Rover : Rover_Manager
{
    [SerializeField] private bool isRampOpen;
    [SerializeField] private Transform ramp;
    [SerializeField] private Transform rampClosedPosition;
    [SerializeField] private Transform rampOpenPosition;
    [SerializeField] private Transform rampRayPosition;
    [SerializeField] private bool isPlatformUp;
    [SerializeField] private Transform platform;
    [SerializeField] private Transform platformDownPosition;
    [SerializeField] private Transform platformUpPosition;
    [SerializeField] private Transform platformTargetPos_Node;
    public Transform testBallForRay;

    public override void UseRover_Action_1()
    {
        Debug.Log("Open/Close rover ramp");
        ToggleRamp();
    }

    public override void UseRover_Action_2()
    {
        Debug.Log("Toggle Rover Lift");
        TogglePlatform();
    }

    private void Start()
    {
        // Starts the target at the lower marker so the platform settles there on load.
        LowerPlatform();
    }

    private void ToggleRamp()
    {
        if (isRampOpen == true)
        {
            CloseRamp();
        }
        else
        {
            OpenRamp();
        }
    }

    private void OpenRamp()
    {
        isRampOpen = true;
        ramp.position = rampOpenPosition.position;
        CalculateRampRotationAngle();
    }

    private void CalculateRampRotationAngle()
    {
        RaycastHit hit;
        float maxRayDistance = 1000f;
        Vector3 ramp_HitPos = Vector3.zero;

        // If the ray hits nothing within 1000 units, the hit position stays at the world origin
        // and the tilt is computed toward that point.
        if (Physics.Raycast(rampRayPosition.position, rampRayPosition.TransformDirection(Vector3.down), out hit, maxRayDistance))
        {
            ramp_HitPos = hit.point;
            Debug.Log("ramp ray hit at " + ramp_HitPos.ToString());
        }

        // Marks the hit point with a visible object in the scene.
        testBallForRay.position = ramp_HitPos;

        // Angle between the ramp's backward direction and the line down to the ground. For
        // example, ground 1 unit below and 1 unit behind the open marker gives 45 degrees.
        float angle = Vector3.Angle(ramp_HitPos - rampOpenPosition.position, -rampOpenPosition.forward);
        // Rotate is relative, so this adds to the ramp's current rotation. CloseRamp resets the
        // rotation to the rover's.
        ramp.Rotate(-angle,0 ,0);

    }

    private void CloseRamp()
    {
        isRampOpen = false;
        ramp.position = rampClosedPosition.position;
        ramp.rotation = transform.rotation;
    }

    private void TogglePlatform()
    {
        if (isPlatformUp == true)
        {
            LowerPlatform();
        }
        else
        {
            RaisePlatform();
        }
    }

    private void RaisePlatform()
    {
        isPlatformUp = true;
        platformTargetPos_Node.position = platformUpPosition.position;
    }

    private void LowerPlatform()
    {
        isPlatformUp = false;
        platformTargetPos_Node.position = platformDownPosition.position;
    }

    private void Update()
    {
        // Moves at 5 units per second, so a 2-unit gap between the markers takes 0.4 seconds.
        platform.position = Vector3.MoveTowards(platform.position, platformTargetPos_Node.position, 5 * Time.deltaTime);
    }
}
