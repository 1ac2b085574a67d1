// Stand-in for TextMeshPro (TMPro), which can't be had here: a UI text component that holds its text.
namespace TMPro
{
  public class TextMeshProUGUI : UnityEngine.MonoBehaviour
  {
    public string text;
  }
}
