using UnityEngine;

public class CollectableObject : MonoBehaviour
{
    [SerializeField] private bool isHeld;
    [SerializeField] private Rigidbody rigidbody;
    [SerializeField] private Arm_Rover roverHolding;
    private void Awake()
    {
        rigidbody = GetComponent<Rigidbody>();
    }
    public void PickUp(Arm_Rover arm_Rover)
    {
        isHeld = true;
        // Kinematic stops physics moving the item while it is carried.
        rigidbody.isKinematic = true;
        roverHolding = arm_Rover;
    }

    public void ForceAssignedRoverToDrop()
    {
        // roverHolding is null before PickUp and after Drop, and then no rover has anything to drop.
        if (roverHolding == null) { return; }
        roverHolding.DropObject();
    }

    public void Drop()
    {
        isHeld = false;
        rigidbody.isKinematic = false;
        roverHolding = null;
    }
    
}
