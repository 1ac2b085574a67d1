/*
 * Owns the scene's rovers and pairs players with them.
 */
using UnityEngine;

public class Rover_Collection_Manager : MonoBehaviour
{
    [SerializeField] private Rover_Manager[] rovers;
    public static Rover_Collection_Manager Instance;

    private void Awake()
    {
        Instance = this;
    }

    public void AssignRandomRover_OnJoin(Player_Controller player_Controller)
    {
        // Scans in array order and gives out the first unassigned rover. If every rover is taken,
        // the player is left without one.
        for (int i = 0; i < rovers.Length; i++)
        {
            if (rovers[i].ReturnIfPlayerAssigned() == false)
            {
                rovers[i].AssignPlayer();
                player_Controller.AssignRoverToThisPlayer(rovers[i]);
                rovers[i].AssignPlayerColour(player_Controller.Return_PlayerColour());
                return;
            }
        }
    }

    public void AssignRover (Player_Controller player_Controller, Rover_Manager roverToTake)
    {
        // A rover another player drives is refused, so two players never share one.
        if (roverToTake.ReturnIfPlayerAssigned())
        {
            Debug.Log("Rover is already assigned to a player!!!");
            return;
        }
        // Releasing the old rover first clears its icon and zeroes its input so it stops moving.
        player_Controller.Return_Rover().UnassignPlayer();
        roverToTake.AssignPlayer();
        player_Controller.AssignRoverToThisPlayer(roverToTake);
        roverToTake.AssignPlayerColour(player_Controller.Return_PlayerColour());
    }
}
