using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs one tutorial step at a time: only the step's slot takes input until the awaited event
/// happens on one of the objects the step marked.
/// </summary>
public class GameTutorialManager : MonoBehaviour
{
    public static event Action<FoodTypeData, SlotType, bool> OnTutorialize;

    /// <summary>
    /// Filled by the cells that take part in the running step.
    /// </summary>
    public List<GameObject> tutorializedObjects = new List<GameObject>();

    private bool isStepRunning;
    private FoodTypeData stepFoodType;
    private SlotType stepSlotType;
    private TutorialEvent awaitedEvent;

    public void StartTutorialStep(FoodTypeData foodType, SlotType slotType, TutorialEvent endEvent)
    {
        tutorializedObjects.Clear();
        isStepRunning = true;
        stepFoodType = foodType;
        stepSlotType = slotType;
        awaitedEvent = endEvent;

        if (OnTutorialize != null)
            OnTutorialize(foodType, slotType, true);
    }

    /// <summary>
    /// Ends the running step when the awaited event happens on, or targets, a marked object.
    /// </summary>
    public void UpdateState(TutorialEvent tutorialEvent, GameObject eventObject, GameObject targetObject = null)
    {
        if (isStepRunning && tutorialEvent == awaitedEvent
            && (tutorializedObjects.Contains(eventObject) || (targetObject != null && tutorializedObjects.Contains(targetObject))))
        {
            isStepRunning = false;
            if (OnTutorialize != null)
                OnTutorialize(stepFoodType, stepSlotType, false);
            tutorializedObjects.Clear();
        }
    }
}
