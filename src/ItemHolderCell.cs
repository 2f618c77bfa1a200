/*
 * Cell that takes only items whose type is in acceptedFoodTypeDatas, then records that it holds
 * one and scales the item to the cell's width. Laying an item in turns off the cell's own raycast,
 * and Flushed, which runs on reset, turns it back on.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The Cell which can hold one different type of DragAndDropItem
/// </summary>
public class ItemHolderCell : DragAndDropCell
{
    #region Public/Serializable Variables 

    public List<FoodTypeData> acceptedFoodTypeDatas;

    #endregion

    #region Protected Variables

    /// <summary>
    /// Set on a successful placement and cleared by Flushed.
    /// </summary>
    protected bool holdsItem = false; //if the cell is in empty folded version
    #endregion
    #region Public Functions 

    public override bool PlaceItem(DragAndDropItem draggedItem)
    {
        // The type check runs first, so a refused type plays no place sound and is not parented.
        if (CanAcceptItem(draggedItem) && base.PlaceItem(draggedItem))
        {
            holdsItem = true;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Compares with Equals one by one; an empty list accepts nothing.
    /// </summary>
    protected virtual bool CanAcceptItem(DragAndDropItem draggedItem)
    {
        for (int i = 0; i < acceptedFoodTypeDatas.Count; i++)
        {
            if (acceptedFoodTypeDatas[i].Equals(draggedItem.CurrentTypeID))
            {
                return true;
            }
        }

        return false;
    }

    public override void Flushed()//After its emptied
    {
        MakeRaycast(true);
        holdsItem = false;
    }

    public override void ArrangeTransformSettings(Transform draggedItemTransform, Transform parentTransform)
    {
        base.ArrangeTransformSettings(draggedItemTransform, parentTransform);

        MakeRaycast(false);

        RectTransform _cacheParentRectTransform = parentTransform.GetComponent<RectTransform>();
        RectTransform _cacheDraggedRectTransfotm = draggedItemTransform.GetComponentInChildren<DragAndDropItem>().GetComponent<RectTransform>();
        // Cell width over item width, kept positive: a cell 100 wide and an item 200 wide give
        // 0.5.
        float ratios = Mathf.Abs(_cacheParentRectTransform.rect.width / _cacheDraggedRectTransfotm.rect.width);
        draggedItemTransform.GetComponentInChildren<DragAndDropItem>().SetInitialScale(ratios);
    }

    #endregion
}
