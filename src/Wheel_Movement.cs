/*
 * Each frame, keeps a wheel's visible model at its WheelCollider's simulated position and
 * rotation. Car_Movement drives the collider fetched in Start.
 */
using UnityEngine;

public class Wheel_Movement : MonoBehaviour
{
  public Transform wheelModel;

  [HideInInspector] public WheelCollider WheelCollider;

  public bool steerable;
  public bool motorized;

  Vector3 position;
  Quaternion rotation;

  private void Start()
  {
    WheelCollider = GetComponent<WheelCollider>();
  }

  private void Update()
  {
    WheelCollider.GetWorldPose(out position, out rotation);
    wheelModel.transform.position = position;
    wheelModel.transform.rotation = rotation;
  }
}
