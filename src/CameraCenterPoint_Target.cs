/*
 * Each frame moves this object to the average rover position reported by
 * Player_Controller_Manager, giving one point that follows every assigned rover.
 */
using UnityEngine;

public class CameraCenterPoint_Target : MonoBehaviour
{
    [SerializeField] private Player_Controller_Manager player_Controller_Manager;
    private Vector3 gizmoPos;

    private void FindCenterPoint()
    {
        gizmoPos = player_Controller_Manager.Return_CenterPoint_OfPlayerRoverPositions();
        this.transform.position = gizmoPos;
    }

    private void Update()
    {
        FindCenterPoint();
    }
}
