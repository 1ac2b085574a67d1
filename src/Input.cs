/*
 * Receives Input System callbacks for one player and forwards them. The axis handlers store values
 * into moveDirectionInput, which Player_Controller reads each frame. The button handlers act only
 * on the performed phase and call the player's rover-switch and rover-action methods.
 */
using UnityEngine;

public class Input : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private UnityEngine.InputSystem.PlayerInput playerInput;
    [SerializeField] private Player_Controller player_Controller;
    public Vector2 moveDirectionInput;

    public void OnJoinInput(UnityEngine.InputSystem.InputAction.CallbackContext context)
    {
        if (context.performed == false)
        {
            return;
        }
        Debug.Log("Pressed Join Game Button");
    }

    public void OnMovement_Horizontal(UnityEngine.InputSystem.InputAction.CallbackContext context)
    {
        // There is no phase check here, so each callback overwrites the axis, including the value
        // reported when the control is released.
        float input = context.ReadValue<float>();
        moveDirectionInput.x = input;
    }

    public void OnMovement_Vertical(UnityEngine.InputSystem.InputAction.CallbackContext context)
    {
        float input = context.ReadValue<float>();
        moveDirectionInput.y = input;
    }

    /// <summary>
    /// Ignoring the started and canceled phases keeps one button press from firing the action up to
    /// three times.
    /// </summary>
    public void OnChangeRover(UnityEngine.InputSystem.InputAction.CallbackContext context)
    {
        if (context.performed == false)
        {
            return;
        }
        player_Controller.ControlNearbyRover();
    }

    public void OnUseRover_Action_1(UnityEngine.InputSystem.InputAction.CallbackContext context)
    {
        if (context.performed == false)
        {
            return;
        }
        Debug.Log("Pressed Rover Action 1 Button");
        player_Controller.UseRover_Action_1();
    }

    public void OnUseRover_Action_2(UnityEngine.InputSystem.InputAction.CallbackContext context)
    {
        if (context.performed == false)
        {
            return;
        }
        Debug.Log("Pressed Rover Action 2 Button");
        player_Controller.UseRover_Action_2();
    }
}
