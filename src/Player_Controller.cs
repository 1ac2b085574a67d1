/*
 * One player. On enable it registers with Player_Controller_Manager, which gives it a colour and a
 * free rover. While it has a rover, Update forwards stick input to it and refreshes the list of
 * other rovers within 6 units. The rover-switch and action methods act on that list and on the
 * assigned rover.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UIElements;

public class Player_Controller : MonoBehaviour
{
  [SerializeField] private Input playerInput;
  [SerializeField] private Rover_Manager assignedRover;
  [SerializeField] private List<Rover_Manager> nearbyRovers = new List<Rover_Manager>();
  [SerializeField] private Color playerColour;

  public void AssignColourToPlayer (Color colourToAssign)
  {
    this.playerColour = colourToAssign;
  }

  public void AssignRoverToThisPlayer (Rover_Manager _roverToAssign)
  {
    assignedRover = _roverToAssign;
  }

  public Color Return_PlayerColour ()
  {
    return this.playerColour;
  }

  public void OnEnable()
  {
    // Needs Player_Controller_Manager.Instance to be set by its Awake before this player is
    // enabled.
    Player_Controller_Manager.Instance.AddPlayer(this);
  }

  private void Update()
  {
    if (assignedRover == null) {return;}
    assignedRover.SendPlayerInput(playerInput.moveDirectionInput.x, playerInput.moveDirectionInput.y);
    CheckIfRoverNearby();
  }

  public void CheckIfRoverNearby()
  {
    if (assignedRover == null) { return; }
    nearbyRovers.Clear();
    Collider[] ovelappingColliders;
    ovelappingColliders = Physics.OverlapSphere(assignedRover.transform.position, 6f);
    foreach (Collider col in ovelappingColliders)
    {
      // Skips the rover this player already drives, so the list holds only rovers it could switch
      // to.
      if (col.CompareTag("Rover") && assignedRover != col.GetComponent<Rover_Manager>())
      {
        nearbyRovers.Add(col.GetComponent<Rover_Manager>());
      }
    }
  }

  public void ControlNearbyRover ()
  {
    // The list is only filled while a rover is assigned, so AssignRover can rely on this player
    // having a rover to release.
    if (nearbyRovers.Count > 0)
    {
      Rover_Collection_Manager.Instance.AssignRover(this, nearbyRovers[0]);
    }
  }

  public void UseRover_Action_1()
  {
    if (assignedRover == null) {return;}
    assignedRover.UseRover_Action_1();
  }

  public void UseRover_Action_2()
  {
    if (assignedRover == null) {return;}
    assignedRover.UseRover_Action_2();
  }

  public Rover_Manager Return_Rover ()
  {
    return assignedRover;
  }
}
