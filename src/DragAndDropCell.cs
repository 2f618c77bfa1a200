/*
 * Base for UI cells that receive dropped items, parenting each placed item under the cell or under
 * the item already there. Only DropOnly and DragAndDrop cells take drops, and a successful drop
 * sets DragAndDropItem.isDropped. While an item is dragged over a cell, the cell's current item is
 * enlarged, and it is restored on exit. Cells subscribe to tutorial and reset events while
 * enabled, and subclasses change acceptance, layout and reset through the virtual methods.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Every slot has specific attribute and are able to hold specific(it can be anything) value
/// if dragged object is not null make it child of this slot transform
/// otherwise its OnDrop function remains false
/// </summary>
[RequireComponent(typeof(Image))]
public class DragAndDropCell : Cell, ITutorialize
{
    #region Public Variables

    public CellType cellType;//Required to set in inspector

    #endregion

    #region Protected Variables

    /// <summary>
    /// Kept so that pointer exit restores the same item that pointer enter enlarged.
    /// </summary>
    protected DragAndDropItem scaledItem;
    #endregion

    #region Monobehavior Functions

    protected virtual void OnEnable()
    {
        GameTutorialManager.OnTutorialize += StartOrEndTutorial;
        GamePlayController.OnResetGameMechanics += Flushed;
    }

    protected virtual void OnDisable()
    {
        GameTutorialManager.OnTutorialize -= StartOrEndTutorial;
        GamePlayController.OnResetGameMechanics -= Flushed;
    }

    #endregion

    #region Public Functions

    /// <summary>
    /// Reads the item currently being dragged; DragOnly and UnlimitedSource cells never take drops.
    /// </summary>
    public void OnDrop()
    {
        if (cellType == CellType.DropOnly || cellType == CellType.DragAndDrop)
            if (PlaceItem(DragAndDropItem.draggedItem))
                DragAndDropItem.isDropped = true;
    }

    /// <summary>
    /// An empty cell takes the item directly under its root. An occupied cell stacks the new item
    /// under the existing one and locks the new item's raycast, so the stacked item cannot be
    /// picked up. A null item returns false and plays no sound.
    /// </summary>
    public virtual bool PlaceItem(DragAndDropItem draggedItem)
    {
        if (draggedItem != null)
        {
            draggedItem.OnPlaceItemSound();

            if (rootTransform.GetComponentsInChildren<DragAndDropItem>().Length <= 0)
            {
                ArrangeTransformSettings(draggedItem.RootTransform, rootTransform);
            }
            else
            {
                ArrangeTransformSettings(draggedItem.RootTransform, rootTransform.GetComponentInChildren<DragAndDropItem>().transform);
                draggedItem.MakeRaycast(false);
                draggedItem.RaycastLock = true;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Reports the drop to the tutorial, then parents the item without keeping its world position.
    /// The item is reset to the parent's origin, unit scale, the parent's world rotation and the
    /// parent's rect size.
    /// </summary>
    public virtual void ArrangeTransformSettings(Transform draggedItemTransform, Transform parentTransform)
    {
        GamePlayController.Instance.TutorialManager.UpdateState
            (TutorialEvent.ItemDropped, draggedItemTransform.gameObject, rootTransform.gameObject);
        draggedItemTransform.SetParent(parentTransform, false);

        RectTransform _cacheParentRectTransform = parentTransform.GetComponent<RectTransform>();
        RectTransform _cacheDraggedRectTransfotm = draggedItemTransform.GetComponent<RectTransform>();
        _cacheDraggedRectTransfotm.localPosition = Vector3.zero;
        _cacheDraggedRectTransfotm.localScale = Vector3.one;
        _cacheDraggedRectTransfotm.rotation = _cacheParentRectTransform.rotation;
        _cacheDraggedRectTransfotm.sizeDelta = new Vector2(_cacheParentRectTransform.rect.width, _cacheParentRectTransform.rect.height);
    }

    public void OnPointerEnter()
    {
        OnPointerEnterJobs();
    }

    public void OnPointerExit()
    {
        OnPointerExitJobs();
    }

    /// <summary>
    /// Enlarging happens only on drop cells and only while something is being dragged, so plain
    /// hovering does nothing.
    /// </summary>
    private void OnPointerEnterJobs()
    {
        if (cellType == CellType.DropOnly || cellType == CellType.DragAndDrop)
            if (DragAndDropItem.draggedItem != null)
                OnPointerEnterScaleJobs();
    }

    protected virtual void OnPointerEnterScaleJobs()
    {
        DragAndDropItem _childOfCell = rootTransform.GetComponentInChildren<DragAndDropItem>();
        if (_childOfCell != null)
        {
            scaledItem = _childOfCell;
            scaledItem.MultiplyScale(1.1f);
        }
    }

    /// <summary>
    /// Passes 1 to MultiplyScale and clears scaledItem; while the cell is inactive, the reference
    /// is kept.
    /// </summary>
    protected virtual void OnPointerExitJobs()
    {
        if (isActiveAndEnabled && scaledItem != null)
        {
            scaledItem.MultiplyScale(1);
            scaledItem = null;
        }
    }

    public virtual void MakeRaycast(bool condition)
    {
        Image _cachedImage = GetComponent<Image>();
        if (_cachedImage != null)
            _cachedImage.raycastTarget = condition;
    }

    public virtual void OnItemPicked()
    { }

    //For resetting something after the item is removed
    public virtual void Flushed()
    {
    }

    #endregion

    /// <summary>
    /// While a tutorial runs, cells of other slot types stop receiving raycasts and cells of the
    /// targeted slot type receive them; ending the tutorial reverses both. The cell is listed as a
    /// tutorial target unless it holds an item that is on a customer.
    /// </summary>
    public virtual void StartOrEndTutorial(FoodTypeData foodType, SlotType slotType, bool condition)
    {
        if (isActiveAndEnabled)
        {
            if (slotType != this.slotType)
                MakeRaycast(!condition);
            else
            {
                MakeRaycast(condition);
                //if you want to tutorialize empty tutorialize the desire slot'

                bool fillAnimationNeeded = rootTransform.GetComponentInChildren<DragAndDropItem>()
                    && rootTransform.GetComponentInChildren<DragAndDropItem>().IsOnCustomer();
                if (condition && !fillAnimationNeeded)
                    GamePlayController.Instance.TutorialManager.tutorializedObjects.Add(rootTransform.gameObject);
            }
        }
    }

    public enum CellType
    {
        DropOnly,
        DragOnly,
        UnlimitedSource,
        DragAndDrop
    }
}
