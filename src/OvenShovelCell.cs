/*
 * Shovel cell that accepts only a prepared plate, then slides out along x and back again.
 * PlaceItem checks the plate's type, readiness and fill, hands over to BurnableItemCell and turns
 * off this cell's raycast. The slide is driven from the prepared-item animation hook through
 * cellAnimState. Flushed returns the shovel to the position stored in Awake.
 */
using UnityEngine;

using static SoundManagerWwise;

/// <summary>
/// PlateInOven -> OvenShovel -> StoveOven
/// From Another Machine -> Prepared -> BurnableItemCell(Get to Server Baby)
/// 
/// Accept Burnable Plate
/// Throw it the Burner after GetRemainingItemCount is 0
/// </summary>
public class OvenShovelCell : BurnableItemCell, ITutorialize
{
    /// <summary>
    /// When true, a plate must have no remaining items; when false, it needs at least one placed
    /// item.
    /// </summary>
    public bool RequireFullIngredient;//costs money for who does not need it
    private FoodType_Part1 acceptedTypeID = FoodType_Part1.BurnablePlate;
    private Vector3 initialPos;
    /// <summary>
    /// Slide distance on local x, added to the stored position.
    /// </summary>
    private int amountToMoveXAxis = 170;

    protected override void Awake()
    {
        base.Awake();
        // Recorded once, so every slide and every Flushed returns to this point.
        initialPos = RootTransform.localPosition;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }

    public override void Flushed()//After its emptied
    {
        base.Flushed();
        ResetToBaseTransform();
    }

    /// <summary>
    /// All of these must hold: the type's first part is BurnablePlate, the item has a PreparedItem
    /// that reports availability, this cell is empty and the item carries a PlateCell. A refused
    /// item returns false and changes nothing.
    /// </summary>
    public override bool PlaceItem(DragAndDropItem draggedItem)
    {
        if (acceptedTypeID == draggedItem.CurrentTypeID.foodTypePart1 &&
            draggedItem.GetComponent<PreparedItem>() != null &&
            draggedItem.GetComponent<PreparedItem>().CheckPreparationAvailability() &&
            RootTransform.GetComponentsInChildren<DragAndDropItem>().Length <= 0 &&
            draggedItem.RootTransform.GetComponentInChildren<PlateCell>())
            if ((RequireFullIngredient
                        && draggedItem.RootTransform.GetComponentInChildren<PlateCell>().GetRemainingItemCount() == 0) ||
                    (!RequireFullIngredient &&
                        draggedItem.RootTransform.GetComponentInChildren<PlateCell>().placedItems.Count > 0))
                if (base.PlaceItem(draggedItem))
                {
                    draggedItem.RootTransform.GetComponentInChildren<PlateCell>().placementAccepted = false;

                    // The cell stops receiving raycasts while it holds the plate.
                    MakeRaycast(false);
                    return true;
                }
        return false;
    }

    public override void ArrangeTransformSettings(Transform draggedItemTransform, Transform parentTransform)
    {
        base.ArrangeTransformSettings(draggedItemTransform, parentTransform);

        MakeRaycast(false);

        RectTransform _cacheParentRectTransform = parentTransform.GetComponent<RectTransform>();
        RectTransform _cacheDraggedRectTransfotm = draggedItemTransform.GetComponentInChildren<DragAndDropItem>().GetComponent<RectTransform>();
        float ratios = Mathf.Abs(_cacheParentRectTransform.rect.width / _cacheDraggedRectTransfotm.rect.width);
        draggedItemTransform.GetComponentInChildren<DragAndDropItem>().SetInitialScale(ratios);
    }

    private void ResetToBaseTransform()
    {
        RootTransform.localPosition = initialPos;
    }

    /// <summary>
    /// Out and back alternate. StartDeactive with isStart slides out and ends in EndDeactive, and
    /// EndDeactive without isStart slides back and ends in StartDeactive. During a running slide
    /// the state is one of the Active values, so calls made then, or in the wrong order, do
    /// nothing.
    /// </summary>
    public override void CellAnimationForPreparedItem(bool isStart)
    {
        base.CellAnimationForPreparedItem(isStart);

        if (cellAnimState == CellAnimState.StartDeactive && isStart)
        {
            cellAnimState = CellAnimState.StartActive;

            Instance.PlayEvent(shovel_in);
            StartCoroutine(GarnorexLerpLikePro.LerpIEnumerator(
                    .4f, initialPos,
                    initialPos + new Vector3(amountToMoveXAxis, 0, 0),
                    (x) => RootTransform.localPosition = x,
                    () => { cellAnimState = CellAnimState.EndDeactive; }));
        }// for shovel to barn 
        else if (cellAnimState == CellAnimState.EndDeactive && !isStart)
        {
            cellAnimState = CellAnimState.EndActive;

            Instance.PlayEvent(shovel_out);
            StartCoroutine(GarnorexLerpLikePro.LerpIEnumerator(
               .4f, initialPos + new Vector3(amountToMoveXAxis, 0, 0), initialPos,
               (x) => RootTransform.localPosition = x,
               () => { cellAnimState = CellAnimState.StartDeactive; }));
        }// for shovel to table 
    }
}
