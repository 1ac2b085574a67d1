/*
 * Shows a slide-in banner announcing a completed objective, reachable through the static Instance
 * set in Awake. ShowAchievementPopUp writes the text, cancels any banner coroutine still waiting,
 * and starts a new one that tweens the panel's local Y to the on-screen marker, waits, then tweens
 * it back to the off-screen marker. Only the Y coordinate moves, so the markers' X and Z are
 * ignored.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.TextCore;

public class Achievement_PopUp : MonoBehaviour
{
  public static Achievement_PopUp Instance;

  [Header("References")]
  [SerializeField] private TextMeshProUGUI objectiveText;
  [SerializeField] private RectTransform objectivePopUp;
  [SerializeField] private RectTransform objectivePopUp_OffScreenPos;
  [SerializeField] private RectTransform objectivePopUp_OnScreenPos;
  [SerializeField] private float objectivePopUp_MoveTime = 1;
  [SerializeField] private float objectivePopUp_waitTime = 2.5f;
  private IEnumerator currentCoRoutine;

  private void Awake()
  {
    // Objective.CompleteObjective reaches this object through Instance, so this Awake must have
    // run before any objective completes.
    Instance = this;
  }

  private void Start()
  {
    // Makes every DOTween tween created afterwards ignore Time.timeScale, so the slide still plays
    // while the game is paused.
    DOTween.defaultTimeScaleIndependent = true;
  }

  public void ShowAchievementPopUp(Objective objective)
  {
    objectiveText.text = "Objective: " + objective.Return_ObjectiveName() + " Complete!";
    // Stopping the earlier coroutine keeps its pending hide from firing partway through the new
    // banner's display time.
    if (currentCoRoutine != null)
    {
      StopCoroutine(currentCoRoutine);
      currentCoRoutine = null;
    }

    currentCoRoutine = ShowPopUpCoroutine();
    StartCoroutine(currentCoRoutine);
  }

  private void Show_ObjectivePopUp()
  {
    objectivePopUp.transform.DOLocalMoveY(objectivePopUp_OnScreenPos.localPosition.y, objectivePopUp_MoveTime);
  }

  private void Hide_ObjectivePopUp()
  {
    objectivePopUp.transform.DOLocalMoveY(objectivePopUp_OffScreenPos.localPosition.y, objectivePopUp_MoveTime);
  }

  private IEnumerator ShowPopUpCoroutine()
  {
    this.Show_ObjectivePopUp();
    yield return new WaitForSeconds(objectivePopUp_waitTime);
    this.Hide_ObjectivePopUp();
  }
}
