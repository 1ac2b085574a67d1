/*
 * Registry of joined players, reached through the static Instance. AddPlayer stores each new
 * player, gives it the colour at its join index and asks the sibling Rover_Collection_Manager for
 * a rover. The center-point method averages the positions of the rovers players currently drive,
 * for use by the camera.
 */
using System.Collections.Generic;
using Unity.VisualScripting;
using UnityEngine;

public class Player_Controller_Manager : MonoBehaviour
{
    public static Player_Controller_Manager Instance;

    public List<Player_Controller> player_Controllers = new List<Player_Controller>();
    public Rover_Collection_Manager rover_Collection_Manager;
    [SerializeField] private static int playerCount;

    [SerializeField] Color[] playerColours;

    private void Awake()
    {
        Instance = this;
        // The rover manager must be on the same GameObject.
        rover_Collection_Manager = GetComponent<Rover_Collection_Manager>();
    }

    public void AddPlayer(Player_Controller playerToAdd)
    {
        player_Controllers.Add(playerToAdd);
        Debug.Log("PlayerAddedToList");
        // Join order picks the colour, so the third player gets playerColours[2] and the array
        // needs an entry for each player who can join.
        playerToAdd.AssignColourToPlayer(playerColours[player_Controllers.Count - 1]);
        rover_Collection_Manager.AssignRandomRover_OnJoin(playerToAdd);
        // Also copied into a static field so ReturnPlayerCount works without an instance.
        playerCount = player_Controllers.Count;
    }

    public static int ReturnPlayerCount()
    {
        return playerCount;
    }

    /// <summary>
    /// Returns zero when there are no players, and the camera treats zero as meaning no players.
    /// A player who joined when every rover was taken has none and is left out of the average.
    /// </summary>
    public Vector3 Return_CenterPoint_OfPlayerRoverPositions()
    {
        if (player_Controllers.Count <= 0) { return Vector3.zero; }

        float xTotal = 0;
        float yTotal = 0;
        float zTotal = 0;
        int roverCount = 0;

        foreach (Player_Controller player_Controller in player_Controllers)
        {
            Rover_Manager rover = player_Controller.Return_Rover();
            if (rover == null) { continue; }
            roverCount++;
            xTotal += rover.transform.position.x;
            yTotal += rover.transform.position.y;
            zTotal += rover.transform.position.z;
        }

        // Divides by the number of rovers counted, not players. For example, rovers at (0,0,0) and
        // (4,0,2) give (2,0,1).
        float xValue = xTotal / roverCount;
        float yValue = yTotal / roverCount;
        float zValue = zTotal / roverCount;

        return new Vector3(xValue, yValue, zValue);
    }
}
