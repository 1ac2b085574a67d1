/*
 * Base objective holding a name, a description and a completion flag. CompleteObjective marks it
 * done and shows the completion banner through Achievement_PopUp.Instance, and subclasses extend
 * both virtual methods.
 */
using UnityEngine;

public class Objective : MonoBehaviour
{
    [SerializeField] private string objectiveName;
    [SerializeField] private string objectiveDescription;
    [SerializeField] protected ObjectiveType objectiveType;
    [SerializeField] protected bool isObjectiveCompleted;

    public bool Return_IfObjectiveComplete()
    {
        return isObjectiveCompleted;
    }

    public virtual void CompleteObjective()
    {
        Debug.Log("Objective: " + objectiveName + " Complete!");
        this.isObjectiveCompleted = true;
        // Needs the popup's Instance to exist, and by this point the flag is already set.
        Achievement_PopUp.Instance.ShowAchievementPopUp(this);
    }

    public virtual void InitiateObjective()
    {
        if (isObjectiveCompleted == true) { return; }
    }

    public string Return_ObjectiveName()
    {
        return objectiveName;
    }

    public string Return_ObjectiveDescription()
    {
        return objectiveDescription;
    }
}
