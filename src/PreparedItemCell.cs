/*
 * A lock cell that holds an item while a timed preparation runs, then marks all its PreparedItems
 * prepared and unlocks the first. Placing an item starts a coroutine that counts waitingTimeLeft
 * down in 0.1 s steps. Game pause stops it and resume restarts it with the remaining time kept.
 * Enabling the cell calls Flushed, which stops any countdown and clears its state.
 */
using UnityEngine;

using System.Collections;

using Sirenix.OdinInspector;

public class PreparedItemCell : LockCell
{
    protected int preparationTime;
    protected PreparedItem[] preparedItems;
    protected PreparedItem mainPreparedItem;
    protected IEnumerator preparationEnumInstance;
    protected CellAnimState cellAnimState;

    /// <summary>
    /// Seconds left; zero or below means no countdown is under way, so the next start loads the
    /// full preparationTime.
    /// </summary>
    protected float waitingTimeLeft = -1;


    protected enum CellAnimState
    {
        StartDeactive,
        StartActive,
        EndActive,
        EndDeactive,
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        GamePlayController.OnGamePause += StopPreparation;
        GamePlayController.OnGameResume += StartPreparation;
        Flushed();
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        GamePlayController.OnGamePause -= StopPreparation;
        GamePlayController.OnGameResume -= StartPreparation;
    }

    /// <summary>
    /// Raycasts stay on only for DragAndDrop cells.
    /// </summary>
    private void DeactivateCell()
    {
        if (cellType == CellType.DragAndDrop)
        {
            MakeRaycast(true);
        }
        else
        {
            MakeRaycast(false);
        }
        cellAnimState = CellAnimState.StartDeactive;
    }

    public void SetPreperationTimeIndex(int itemPreparationTime)
    {
        preparationTime = itemPreparationTime;
    }

    public override void ArrangeTransformSettings(Transform draggedItemTransform, Transform parentTransform)
    {
        base.ArrangeTransformSettings(draggedItemTransform, parentTransform);
        MakeRaycast(false);

        preparedItems = draggedItemTransform.GetComponentsInChildren<PreparedItem>();
        if (preparedItems != null && preparedItems.Length > 0)
        {
            mainPreparedItem = preparedItems[0];
        }
        InvokeStartPreperation();
    }

    /// <summary>
    /// A positive waitingTimeLeft is kept, so a start after pause resumes the countdown instead of
    /// restarting it.
    /// </summary>
    public virtual void InvokeStartPreperation()
    {
        if (waitingTimeLeft <= 0)
        {
            waitingTimeLeft = preparationTime;
        }
        StartPreparation();
 
    }

    protected virtual void StartPreparation()
    {
        // Stopping first keeps two countdowns from running at once.
        StopPreparation();

        if (mainPreparedItem != null && mainPreparedItem.CheckPreparationAvailability() && waitingTimeLeft > 0)
        {
            preparationEnumInstance = StartPreparationEnum();
            StartCoroutine(preparationEnumInstance);
        }
    }

    protected virtual void StopPreparation()
    {
        if (preparationEnumInstance != null)
            StopCoroutine(preparationEnumInstance);
    }

    /// <summary>
    /// Example: preparationTime 3 runs about thirty 0.1 s ticks, reporting elapsed 0.1, 0.2 and so
    /// on up to about 3 before unlocking the main item.
    /// </summary>
    protected virtual IEnumerator StartPreparationEnum()
    {
        foreach(PreparedItem preparedItem in preparedItems)
        {
            preparedItem.BeforePreparationJobs();
        }

        while (waitingTimeLeft > 0)
        {
            yield return new WaitForSeconds(.1f);
            waitingTimeLeft -= .1f;
            SoundManagerWwise.Instance.ChangeTimePassedValue(preparationTime - waitingTimeLeft);
        }

        foreach (PreparedItem preparedItem in preparedItems)
        {
            preparedItem.SetItemAsPrepared();
        }
        UnlockItem(mainPreparedItem);
        preparationEnumInstance = null;
    }

    protected virtual void ResetVariables()
    {
        preparationEnumInstance = null;
        preparedItems = null;
        mainPreparedItem = null;

        waitingTimeLeft = -1;
    }

    public virtual void CellAnimationForPreparedItem(bool isStart)
    {

    }

    /// <summary>
    /// The coroutine must be stopped before ResetVariables drops its reference, or it could no
    /// longer be stopped.
    /// </summary>
    public override void Flushed()
    {
        base.Flushed();
        DeactivateCell();
        StopPreparation();
        ResetVariables();
    }

}
