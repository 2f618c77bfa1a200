/// <summary>
/// Abstract cell that places items as ItemHolderCell does and then locks their raycast. UnlockItem,
/// for subclasses, clears the lock, restores the raycast and reports ItemUnlocked to the tutorial.
/// </summary>
public abstract class LockCell : ItemHolderCell
{
    public override bool PlaceItem(DragAndDropItem draggedItem)
    {
        if (base.PlaceItem(draggedItem))
        {
            LockItem(draggedItem);
            return true;
        }
        return false;
    }
    protected virtual void LockItem(DragAndDropItem draggedItem)
    {
        draggedItem.MakeRaycast(false);
        draggedItem.RaycastLock = true;
    }

    protected virtual void UnlockItem(DragAndDropItem draggedItem)
    {
        draggedItem.RaycastLock = false;
        draggedItem.MakeRaycast(true);
        GamePlayController.Instance.TutorialManager.UpdateState
            (TutorialEvent.ItemUnlocked, draggedItem.RootTransform.gameObject, RootTransform.gameObject);
    }
}
