// Stand-in for Unity Visual Scripting (Unity.VisualScripting), which can't be had here: only its
// AddComponent shortcut on a component, which adds to the component's object.
namespace Unity.VisualScripting
{
  public static class ComponentHolderProtocol
  {
    public static T AddComponent<T>(this UnityEngine.Component component) where T : UnityEngine.Component, new() => component.gameObject.AddComponent<T>();
  }
}
