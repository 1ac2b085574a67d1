/*
 * Drives a rover's wheel colliders from the last stick values MoveRover stored. Each frame it
 * scales motor torque and steering down as forward speed approaches maxSpeed, and it brakes
 * instead of driving when the input opposes the direction of travel.
 */
using UnityEngine;

public class Car_Movement : MonoBehaviour
{
  [Header("Settings")]
  public float motorTorque = 2000f;
  public float brakeTorque = 2000f;
  public float maxSpeed = 20f;
  public float steeringRange = 30f;
  public float steeringRangeAtMaxSpeed = 10f;
  public float centreOfGravityOffset = -1f;
  private float verticalInput;
  private float horizontalInput;
  [SerializeField] private Wheel_Movement[] wheels;

  private Rigidbody rigidBody;

  void Start()
  {
    rigidBody = GetComponent<Rigidbody>();
    // With the default -1, the centre of mass moves one unit down in the body's local space.
    rigidBody.centerOfMass += Vector3.up * centreOfGravityOffset;
  }

  public void MoveRover (float _xInput, float _yInput)
  {
    verticalInput = _yInput;
    horizontalInput = _xInput;
  }

  void Update()
  {
    float forwardSpeed = Vector3.Dot(transform.forward, rigidBody.velocity);
    // InverseLerp clamps, so reversing counts as zero speed. With maxSpeed 20 and a forward speed
    // of 10 the factor is 0.5, which gives 1000 torque and 20 degrees of steering.
    float speedFactor = Mathf.InverseLerp(0, maxSpeed, forwardSpeed);
    float currentMotorTorque = Mathf.Lerp(motorTorque, 0, speedFactor);
    float currentSteerRange = Mathf.Lerp(steeringRange, steeringRangeAtMaxSpeed, speedFactor);
    // Mathf.Sign returns 1 for zero, so a stopped rover with forward or zero input counts as
    // accelerating. Pushing back while rolling forward brakes with brakeTorque times the size of
    // the input.
    bool isAccelerating = Mathf.Sign(verticalInput) == Mathf.Sign(forwardSpeed);
    foreach (var wheel in wheels)
    {
      if (wheel.steerable)
      {
        wheel.WheelCollider.steerAngle = horizontalInput * currentSteerRange;
      }
      if (isAccelerating)
      {
        if (wheel.motorized)
        {
          wheel.WheelCollider.motorTorque = verticalInput * currentMotorTorque;
        }
        wheel.WheelCollider.brakeTorque = 0;
      }
      else
      {
        wheel.WheelCollider.brakeTorque = Mathf.Abs(verticalInput) * brakeTorque;
        wheel.WheelCollider.motorTorque = 0;
      }
    }
  }
}
