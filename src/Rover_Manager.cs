/*
 * Base rover that tracks whether a player holds it and shows a coloured icon while it is held. It
 * passes stick input to its Car_Movement and offers two virtual actions that subclasses override.
 */
using UnityEngine;

public class Rover_Manager : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private Car_Movement car_Movement;
    [SerializeField] private GameObject assignedIcon;
    [SerializeField] private bool isPlayerAssigned;

    private void Awake()
    {
        // Rovers start unclaimed, so the icon stays hidden until AssignPlayer.
        assignedIcon.SetActive(false);
    }

    public bool ReturnIfPlayerAssigned()
    {
        return isPlayerAssigned;
    }

    public void AssignPlayer ()
    {
        if (isPlayerAssigned == false)
        {
            isPlayerAssigned = true;
            assignedIcon.SetActive(true);
        }
    }

    public void AssignPlayerColour(Color playerColour)
    {
        // Reading material gives this renderer its own material copy, so each rover's colour is
        // independent.
        assignedIcon.GetComponent<MeshRenderer>().material.color = playerColour;
    }

    public void UnassignPlayer()
    {
        isPlayerAssigned = false;
        assignedIcon.SetActive(false);
        // Car_Movement keeps the last input it was given, so zeroing it stops a released rover
        // from driving on.
        KillAllPlayerInput();
    }

    private void KillAllPlayerInput ()
    {
        SendPlayerInput(0, 0);
    }

    public void SendPlayerInput (float _xInput, float _yInput)
    {
        car_Movement.MoveRover(_xInput, _yInput);
    }

    public virtual void UseRover_Action_1()
    {
        Debug.Log("Using rover action 1 base class lol");
    }

    public virtual void UseRover_Action_2()
    {
        Debug.Log("Using rover action 2 base class lol");
    }
}
