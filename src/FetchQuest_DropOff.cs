/*
 * Trigger zone linked to one FetchQuest. Initialise_DropOff adds a trigger sphere of the given
 * radius, and the zone completes the quest when the quest's item enters it.
 */
using UnityEngine;

public class FetchQuest_DropOff : MonoBehaviour
{
    [SerializeField] private FetchQuest linkedFetchQuest;
    [SerializeField] private SphereCollider sphereCollider;

    public void Initialise_DropOff(float _dropOffRadius, FetchQuest _fetchQuestToLink)
    {
        sphereCollider = this.transform.gameObject.AddComponent<SphereCollider>();
        sphereCollider.isTrigger = true;
        sphereCollider.radius = _dropOffRadius;
        linkedFetchQuest = _fetchQuestToLink;
    }

    private void OnTriggerEnter(Collider other)
    {
        // After completion the quest's item reference is cleared, so this check must come before
        // the item comparison.
        if (linkedFetchQuest.Return_IfObjectiveComplete() == true)
        {
            return;
        }
        if (other.transform.gameObject == linkedFetchQuest.Return_ObjectiveItem().gameObject)
        {
            linkedFetchQuest.CompleteObjective();
        }
    }
}
