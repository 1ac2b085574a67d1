// Stand-in for Unity's Input System package (UnityEngine.InputSystem), which can't be had here: the
// PlayerInput component and the context that an action hands to its callback. The example plays
// the devices: it makes a context for each phase of a press, with the value read.
namespace UnityEngine.InputSystem
{
  public class PlayerInput : MonoBehaviour { }

  public enum InputActionPhase { Started, Performed, Canceled }

  public class InputAction
  {
    public struct CallbackContext
    {
      readonly InputActionPhase phase;
      readonly float value;

      public CallbackContext(InputActionPhase phase, float value)
      {
        this.phase = phase;
        this.value = value;
      }

      public bool performed => phase == InputActionPhase.Performed;

      public T ReadValue<T>() where T : struct => (T)(object)value;
    }
  }
}
