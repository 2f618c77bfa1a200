/*
 * Lets items be dropped onto a plate that is itself a draggable item, each into a LocationHolder
 * child that accepts its food type. Awake finds the locations and the plate item and hooks the
 * plate's events. Start and OnEnable rebuild the list of still-missing types. PlaceTheItem needs a
 * free location and a missing type; it then parents the item, adds its price, swaps its sprite and
 * fires OnItemPlaced, whose handler raises OnAllItemsPlaced once nothing is missing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class PlateCell : DragAndDropCell
{
    /// <summary>
    /// Raised from the OnItemPlaced handler once no type is missing, but not while the plate item
    /// is on a customer.
    /// </summary>
    [SerializeField]
    public UnityEvent OnAllItemsPlaced;
    private LocationHolder[] locationsForItems;
    public bool placementAccepted, ShowItemsOnCustomer = true;
    /// <summary>
    /// Cleared in both OnEnable and OnDisable, so handlers added from outside are dropped whenever
    /// the plate is disabled or re-enabled.
    /// </summary>
    public Action OnItemPlaced;
    public List<DragAndDropItem> placedItems;

    /// <summary>
    /// Sum of prices of items placed since the last OnEnable, which resets it to zero.
    /// </summary>
    private int additionalPriceOnPlate;
    /// <summary>
    /// Types still missing from the plate; its Count is the remaining item count.
    /// </summary>
    private List<FoodTypeData> currentlyAcceptedTypeIds;
    protected DragAndDropItem item;
    /// <summary>
    /// Example: plate item price 5 and placed items priced 3 and 2 give 5 + 5 = 10; with no plate
    /// item only the 5 is returned.
    /// </summary>
    public int GetTotalPriceOfThePlate()
    {
        if (item != null)
        {
            return (item.PriceOfTheItem + additionalPriceOnPlate);
        }
        Debug.Log("There is no item connected to plate!");
        return (additionalPriceOnPlate);
    }

    public void AddItemPriceToPlate(int value)
    {
        additionalPriceOnPlate += value;
    }

    /// <summary>
    /// Needs a DragAndDropItem under rootTransform, since the subscriptions dereference it
    /// directly.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        placedItems = new List<DragAndDropItem>();
        currentlyAcceptedTypeIds = new List<FoodTypeData>();
        locationsForItems = rootTransform.GetComponentsInChildren<LocationHolder>();
         item = rootTransform.GetComponentInChildren<DragAndDropItem>();
        item.OnBeforeDrag += OnBeforeDrag;
        item.OnAfterDrag += OnAfterDrag;
        item.OnEquals += Equals;
        item.OnBeforeRemove += RemoveTheItem;
    }

    private void OnDestroy()
    {
        item.OnBeforeDrag -= OnBeforeDrag;
        item.OnAfterDrag -= OnAfterDrag;
        item.OnEquals -= Equals;
        item.OnBeforeRemove -= RemoveTheItem;
    }

    protected virtual void Start()
    {
        RecreateAcceptedTypeIDs();
    }

    /// <summary>
    /// Restores the empty state: nothing placed, every location's types missing again; a type
    /// accepted by two locations is listed twice.
    /// </summary>
    private void RecreateAcceptedTypeIDs()
    {
        placedItems.Clear();
        currentlyAcceptedTypeIds.Clear();

        foreach (LocationHolder location in locationsForItems)
        {
            foreach (FoodTypeData foodTypeData in location.acceptedTypeDatas)
            {
                currentlyAcceptedTypeIds.Add(foodTypeData);
            }
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        if (locationsForItems != null)
            RecreateAcceptedTypeIDs();
        MakeRaycast(true);
        additionalPriceOnPlate = 0;
        placementAccepted = true;
        OnItemPlaced = null;

        // Runs after each successful placement; the IsOnCustomer check keeps completion from
        // firing for a plate already served.
        OnItemPlaced += () =>
        {
            if (GetRemainingItemCount() <= 0)
            {
                if (OnAllItemsPlaced != null)
                {
                    if (!item.IsOnCustomer())
                        OnAllItemsPlaced.Invoke();
                }
            }
        };
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        OnItemPlaced = null;
    }

    /// <summary>
    /// The plate's own cell takes no raycasts while the plate is dragged; OnAfterDrag turns them
    /// back on.
    /// </summary>
    private void OnBeforeDrag()
    {
        MakeRaycast(false);
    }

    private void OnAfterDrag()
    {
        MakeRaycast(true);
    }

    public override bool PlaceItem(DragAndDropItem draggedItem)
    {
        if (placementAccepted)
        {
            return (PlaceTheItem(draggedItem, true));
        }
        return false;
    }

    /// <summary>
    /// isDragged is false for placements made from code, which leave the static
    /// DragAndDropItem.isDropped untouched.
    /// </summary>
    public bool PlaceTheItem(DragAndDropItem draggedItem, bool isDragged)
    {
        bool returnValue = false;
        if (draggedItem != null)
        {
            LocationHolder locationHolder = GetLocationHolderForFoodType(draggedItem.CurrentTypeID);
            // A location must exist that accepts this exact type and has no item under it yet, and
            // the type must still be missing.
            if (locationHolder != null && currentlyAcceptedTypeIds.Contains(draggedItem.CurrentTypeID))
            {
                draggedItem.OnPlaceItemSound();

                placedItems.Add(draggedItem);
                // Placing any Food clears every Food type, so one food item fills all food needs.
                // Example: missing [Food A, Food B, Drink] becomes [Drink] after Food A, remaining
                // count 1.
                if (draggedItem.CurrentTypeID.foodTypePart1 == FoodType_Part1.Food)
                {
                    currentlyAcceptedTypeIds.RemoveAll((s) => s.foodTypePart1 == FoodType_Part1.Food);
                }
                else
                {
                    currentlyAcceptedTypeIds.Remove(draggedItem.CurrentTypeID);
                }


                OnPointerExitJobs();

                if (draggedItem.PriceOfTheItem > 0)
                {
                    AddItemPriceToPlate(draggedItem.PriceOfTheItem);
                }
                // Parenting under the location makes GetLocationHolderForFoodType treat that
                // location as occupied from now on.
                ArrangeTransformSettings(draggedItem.RootTransform, locationHolder.transform);
                SpriteChangableItem spriteChangableItem = draggedItem.GetComponent<SpriteChangableItem>();
                if (spriteChangableItem != null)
                {
                    // The index comes from the first location accepting this type and is applied
                    // only when it fits additionalServeSprites; -1 (no match) leaves the sprite
                    // unchanged.
                    int plateSpriteID = GetOnPlateSprite(spriteChangableItem.CurrentTypeID);

                    if (plateSpriteID >= 0 && plateSpriteID < spriteChangableItem.additionalServeSprites.Length)
                    {
                        spriteChangableItem.readyToServeSprite = spriteChangableItem.additionalServeSprites[plateSpriteID];
                        spriteChangableItem.ChangeImage(spriteChangableItem.readyToServeSprite);
                    }
                }
                if (isDragged)
                    DragAndDropItem.isDropped = true;
                // The placed item stops taking raycasts and gets RaycastLock set.
                draggedItem.MakeRaycast(false);
                draggedItem.RaycastLock = true;

                returnValue = true;
                if (OnItemPlaced != null)
                    OnItemPlaced.Invoke();
            }
            if (!returnValue)
            {
                Debug.Log("There is no space for the dragged Item in Here");
            }
        }
        return (returnValue);
    }

    private int GetOnPlateSprite(FoodTypeData foodType)
    {
        foreach (LocationHolder lh in locationsForItems)
        {
            foreach (FoodTypeData acceptedType in lh.acceptedTypeDatas)
            {
                if (acceptedType == foodType)
                {
                    return lh.spriteIndex;
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// Returns the first location accepting the type with no DragAndDropItem under it, or null when
    /// every matching location is filled.
    /// </summary>
    public LocationHolder GetLocationHolderForFoodType(FoodTypeData foodType)
    {
        foreach (LocationHolder locationHolder in locationsForItems)
        {
            foreach (FoodTypeData acceptedTypeData in locationHolder.acceptedTypeDatas)
            {
                if (acceptedTypeData.Equals(foodType))
                {
                    if (locationHolder.GetComponentsInChildren<DragAndDropItem>().Length < 1)
                        return (locationHolder);
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Handler for the plate's OnBeforeRemove: each occupied location's first DragAndDropItem is
    /// told to remove itself.
    /// </summary>
    private void RemoveTheItem()
    {
        foreach (LocationHolder locationHolder in locationsForItems)
        {
            if (locationHolder.GetComponentsInChildren<DragAndDropItem>().Length > 0)
            {
                locationHolder.GetComponentInChildren<DragAndDropItem>().RemoveTheItem();
            }
        }
    }

    /// <summary>
    /// Scaling feedback happens only when the dragged item's type is still missing from this plate.
    /// </summary>
    protected override void OnPointerEnterScaleJobs()
    {
        if (placementAccepted)
        {
            foreach (FoodTypeData foodType in currentlyAcceptedTypeIds)
            {
                if (foodType.Equals(DragAndDropItem.draggedItem.CurrentTypeID))
                    base.OnPointerEnterScaleJobs();
            }
        }
    }

    /// <summary>
    /// Hooked to the plate item's OnEquals: plates match when the other has a PlateCell with the
    /// same placed-item count and each of its items is in this list; false when it has no
    /// PlateCell.
    /// </summary>
    private bool Equals(DragAndDropItem other)
    {
        PlateCell otherPlate  = other.RootTransform.GetComponentInChildren<PlateCell>();
        if (otherPlate != null)
        {
            if (otherPlate.placedItems != null && otherPlate.placedItems.Count == placedItems.Count)
            {
                for (int i = 0; i < otherPlate.placedItems.Count; i++)
                {
                    if (!placedItems.Contains(otherPlate.placedItems[i]))
                        return (false);
                }
                return (true);
            }
        }
        return false;
    }

    public int GetRemainingItemCount()
    {
        return (currentlyAcceptedTypeIds.Count);
    }

    /// <summary>
    /// Hides placed items by setting alpha to 0; each one needs an Image component.
    /// </summary>
    public void HidePlacedItems()
    {
        foreach (DragAndDropItem placedItem in placedItems)
        {
            placedItem.GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 0);
        }
    }
}
