// Stand-in for DOTween (DG.Tweening), which can't be had here: only the setting and the one tween
// that the scripts use. A tween runs on the engine stand-in's frame steps, beside the coroutines.
using System.Collections;
using UnityEngine;

namespace DG.Tweening
{
  public static class DOTween
  {
    public static bool defaultTimeScaleIndependent;
  }

  public static class ShortcutExtensions
  {
    /// <summary>Moves localPosition.y from where it is to endValue, evenly over duration seconds.</summary>
    public static void DOLocalMoveY(this Transform target, float endValue, float duration) => Engine.Run(MoveY(target, endValue, duration));

    static IEnumerator MoveY(Transform target, float endValue, float duration)
    {
      float startValue = target.localPosition.y;
      for (float elapsed = 0; elapsed < duration;)
      {
        yield return null;
        elapsed += Time.deltaTime;
        target.localPosition.y = Mathf.Lerp(startValue, endValue, elapsed / duration);
      }
    }
  }
}
