/*
 * A lock cell that accepts only items carrying a PlateCell and, after placing one, listens to that
 * plate's OnItemPlaced to unlock it once no types are missing.
 */
using UnityEngine;

public class PlateLockCell : LockCell
{
    PlateCell plateCell;
    public override bool PlaceItem(DragAndDropItem draggedItem)
    {
        if (CanAcceptItem(draggedItem) && base.PlaceItem(draggedItem))
        {
            plateCell = draggedItem.RootTransform.GetComponentInChildren<PlateCell>();
            plateCell.OnItemPlaced += CheckToUnlock;
            return(true);
        }
        return (false);
    }

    protected override bool CanAcceptItem(DragAndDropItem draggedItem)
    {
        return (base.CanAcceptItem(draggedItem) && draggedItem.RootTransform.GetComponentInChildren<PlateCell>() != null);
    }

    /// <summary>
    /// Unsubscribes and clears plateCell after unlocking, so the unlock runs once per placed plate.
    /// </summary>
    protected virtual void CheckToUnlock()
    {
        if (plateCell.GetRemainingItemCount() <= 0)
        {
            UnlockItem(plateCell.RootTransform.GetComponentInChildren<DragAndDropItem>());
            plateCell.OnItemPlaced -= CheckToUnlock;
            plateCell = null;
        }
    }
}
