/*
 * Rover whose first action grabs or releases a collectable and whose second snaps its arms between
 * two preset rotations. Every frame Update rebuilds the list of tagged collectables within
 * grabRadius of grabPosition. Grabbing takes the first entry, parents it to grabPosition, snaps it
 * to that pose and tells it which rover holds it. isHoldingObjects and currentCollectable change
 * together, and dropping unparents the object and hands control back to it.
 */
using System.Collections.Generic;
using UnityEngine;

public class Arm_Rover : Rover_Manager
{
    [SerializeField] private bool isArmsUp;
    [SerializeField] private Transform arms;
    [SerializeField] private Transform arms_Down_Rotation;
    [SerializeField] private Transform arms_Up_Rotation;

    [SerializeField] private bool isHoldingObjects = false;
    [SerializeField] private CollectableObject currentCollectable = null;
    [SerializeField] private List<CollectableObject> nearbyCollectables = new List<CollectableObject>();
    [SerializeField] private float grabRadius = 2;
    [SerializeField] Transform grabPosition;

    public override void UseRover_Action_1()
    {
        Debug.Log("Grab/Release Object");
        ToggleHoldingObject();
    }

    public override void UseRover_Action_2()
    {
        Debug.Log("Raise/Lower arms");        
        ToggleArmPosition();
    }

    private void ToggleArmPosition()
    {
        if (isArmsUp == true)
        {
            LowerArms();
        }
        else
        {
            RaiseArms();
        }
    }

    private void RaiseArms()
    {
        isArmsUp = true;
        // The arms jump straight to the marker's world rotation, with no animation between the two
        // poses.
        arms.rotation = arms_Up_Rotation.rotation;
    }

    private void LowerArms()
    {
        isArmsUp = false;
        arms.rotation = arms_Down_Rotation.rotation;
    }

    private void ToggleHoldingObject ()
    {
        if (isHoldingObjects == true)
        {
            DropObject();
        }
        else
        {
            TryGrabObject();
        }
    }

    private void TryGrabObject ()
    {
        // With nothing in range the press does nothing and isHoldingObjects stays false.
        if (nearbyCollectables.Count > 0)
        {
            GrabCollectable();
        }
        return;
    }

    private void GrabCollectable ()
    {
        isHoldingObjects = true;
        // Takes whichever collider OverlapSphere reported first, because the list is not sorted by
        // distance.
        currentCollectable = nearbyCollectables[0];
        // Parenting makes the object follow the arms and the rover after the one-time snap below.
        currentCollectable.transform.parent = grabPosition;
        currentCollectable.transform.position = grabPosition.position;
        currentCollectable.transform.rotation = grabPosition.rotation;
        currentCollectable.PickUp(this);
    }

    public void DropObject ()
    {
        isHoldingObjects = false;
        currentCollectable.transform.parent = null;
        currentCollectable.Drop();
        currentCollectable = null;
    }

    private void Update()
    {
        CheckIfCollectableNearby();
    }

    public void CheckIfCollectableNearby()
    {
        // Clearing first means an object that has left the sphere can no longer be grabbed on the
        // next press.
        nearbyCollectables.Clear();
        Collider[] ovelappingColliders;
        ovelappingColliders = Physics.OverlapSphere(grabPosition.position, grabRadius);
        foreach (Collider col in ovelappingColliders)
        {
            if (col.CompareTag("Collectable"))
            {
                // The tag only picks candidates, and the component is fetched from the same
                // collider's object.
                nearbyCollectables.Add(col.GetComponent<CollectableObject>());
            }
        }
    }
}
