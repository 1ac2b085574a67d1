/*
 * Fetch objective that spawns an item at a spawn point on Start and adds a drop-off trigger of
 * fetchQuest_Radius to the drop-off object. When that trigger sees the item, CompleteObjective
 * runs the base completion and then removes the item.
 */
using UnityEngine;
using Unity.VisualScripting;

public class FetchQuest : Objective
{
    [SerializeField] private float fetchQuest_Radius = 4f;
    [SerializeField] private GameObject objectiveItemPrefab;
    [SerializeField] private Transform objectiveItem_SpawnPoint;
    [SerializeField] private Transform objectiveItem;
    [SerializeField] private Transform objectiveDropOffLocation;
    [SerializeField] private FetchQuest_DropOff fetchQuest_DropOff;

    public override void CompleteObjective()
    {
        // The base call sets the completed flag first, so the drop-off stops checking the item
        // before Remove_ObjectiveItem clears it.
        base.CompleteObjective();
        Remove_ObjectiveItem();
    }

    public Transform Return_ObjectiveItem()
    {
        return objectiveItem;
    }

    private void Start()
    {
        InitiateObjective();
    }

    public override void InitiateObjective()
    {
        base.InitiateObjective();
        Spawn_ObjectiveItemPrefab();
        // The drop-off is created here rather than placed in the scene, and it gets its trigger
        // size and quest link from Initialise_DropOff.
        fetchQuest_DropOff = objectiveDropOffLocation.AddComponent<FetchQuest_DropOff>();
        fetchQuest_DropOff.Initialise_DropOff(fetchQuest_Radius, this);
    }

    public void Spawn_ObjectiveItemPrefab()
    {
        GameObject item = Instantiate(objectiveItemPrefab);
        item.transform.position = objectiveItem_SpawnPoint.position;
        objectiveItem = item.transform;
    }

    /// <summary>
    /// Forces the holding rover, if any, to release the item before it is destroyed. The item must
    /// have a CollectableObject component.
    /// </summary>
    private void Remove_ObjectiveItem()
    {
        if (objectiveItem != null)
        {
            GameObject item = objectiveItem.gameObject;
            item.GetComponent<CollectableObject>().ForceAssignedRoverToDrop();
            objectiveItem = null;
            Destroy(item);
        }
    }
}
