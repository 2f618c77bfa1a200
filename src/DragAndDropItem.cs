using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// A food that can be dragged from its cell and dropped on another. Its root (the parent) moves
/// with it and goes back to its pool when the item is removed.
/// </summary>
[RequireComponent(typeof(Image))]
public class DragAndDropItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    #region Static Variables

    public static DragAndDropItem draggedItem;
    /// <summary>
    /// The cell the dragged item was taken from.
    /// </summary>
    public static DragAndDropCell attachedCell;
    /// <summary>
    /// Set by the cell that took the drop before the drag ends.
    /// </summary>
    public static bool isDropped;

    #endregion

    #region Public Variables

    public SoundEffectHolder soundEffectHolder;

    public event Action OnBeforeDrag;
    public event Action OnAfterDrag;
    public event Action OnBeforeRemove;
    public event Func<DragAndDropItem, bool> OnEquals;

    #endregion

    #region Protected Variables

    [SerializeField]
    protected FoodTypeData currentTypeID;
    protected Transform rootTransform;

    #endregion

    #region Private Variables

    /// <summary>
    /// The pool the root goes back to; set when the pool made it.
    /// </summary>
    internal Transform pool;
    private float initialScale = 1f;
    private bool isOnCustomer;

    #endregion

    #region Properties

    public Transform RootTransform
    {
        get { return rootTransform; }
    }

    public FoodTypeData CurrentTypeID
    {
        get { return currentTypeID; }
        set { currentTypeID = value; }
    }

    /// <summary>
    /// While set, MakeRaycast leaves the Image's raycast target as it is.
    /// </summary>
    public bool RaycastLock { get; set; }

    /// <summary>
    /// The ItemInfo price of this food at its upgrade level, both looked up by the food alone, so a
    /// raw (Tap) tomato costs what a cut one does; 0 for a food with no ItemInfo.
    /// </summary>
    public int PriceOfTheItem
    {
        get
        {
            DataManager dataManager = GamePlayController.Instance.DataManager;
            foreach (ItemInfo itemInfo in dataManager.ItemInfoList.ItemInfos)
            {
                if (itemInfo.ItemFoodType.foodTypePart2 == currentTypeID.foodTypePart2)
                {
                    int level = dataManager.UpgradeInfo.UpgradeValues[dataManager.GetFoodTypeString(currentTypeID)];
                    return itemInfo.FirstDetail[level - 1];
                }
            }
            return 0;
        }
    }

    #endregion

    #region MonoBehaviour Methods

    protected virtual void Awake()
    {
        rootTransform = transform.parent;
    }

    protected virtual void OnEnable()
    {
        ResetVariables();
    }

    protected virtual void OnDisable()
    {
        // A removed item can no longer be the one in hand.
        if (draggedItem == this)
        {
            draggedItem = null;
            attachedCell = null;
        }
    }

    #endregion

    #region Drag

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!RaycastLock)
            BeginDragJob(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (draggedItem == this)
            rootTransform.position += (Vector3)eventData.delta;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // A cell that ended the drag itself, such as the bin, has already cleared draggedItem.
        if (draggedItem == this)
            EndDragJob();
    }

    protected virtual void BeginDragJob(PointerEventData eventData)
    {
        draggedItem = this;
        attachedCell = rootTransform.parent.GetComponentInChildren<DragAndDropCell>();
        isDropped = false;

        if (OnBeforeDrag != null)
            OnBeforeDrag();
        if (attachedCell != null)
            attachedCell.OnItemPicked();
    }

    /// <summary>
    /// A dropped item leaves its cell flushed, and an unlimited source gets a new one; an item not
    /// dropped goes back to its cell.
    /// </summary>
    public virtual void EndDragJob()
    {
        if (isDropped)
        {
            if (attachedCell != null)
            {
                attachedCell.Flushed();
                if (attachedCell.cellType == DragAndDropCell.CellType.UnlimitedSource)
                    CloneTheDraggedItem();
            }
        }
        else
        {
            rootTransform.localPosition = Vector3.zero;
        }

        MakeRaycast(true);
        if (OnAfterDrag != null)
            OnAfterDrag();
        draggedItem = null;
        attachedCell = null;
    }

    /// <summary>
    /// Restocks the ingredient cell the item was taken from.
    /// </summary>
    protected virtual void CloneTheDraggedItem()
    {
        IngredientCell ingredientCell = attachedCell.GetComponent<IngredientCell>();
        if (ingredientCell != null)
        {
            GameObject obj = GamePlayController.Instance.SpawnNewItem(ingredientCell.foodTypeID);
            attachedCell.ArrangeTransformSettings(obj.transform, attachedCell.RootTransform);
        }
    }

    #endregion

    #region Public Functions

    public virtual void MakeRaycast(bool condition)
    {
        if (!RaycastLock)
            GetComponent<Image>().raycastTarget = condition;
    }

    public void SetInitialScale(float scale)
    {
        initialScale = scale;
        transform.localScale = Vector3.one * initialScale;
    }

    /// <summary>
    /// Scales the item to a multiple of its initial scale; 1 puts it back.
    /// </summary>
    public void MultiplyScale(float multiplier)
    {
        transform.localScale = Vector3.one * (initialScale * multiplier);
    }

    public void OnPlaceItemSound()
    {
        if (soundEffectHolder != null)
            soundEffectHolder.PlayCustomSound("place");
    }

    /// <summary>
    /// Gives the root back to its pool, after the listeners had their say.
    /// </summary>
    public void RemoveTheItem()
    {
        if (OnBeforeRemove != null)
            OnBeforeRemove();

        rootTransform.gameObject.SetActive(false);
        if (pool != null)
            rootTransform.SetParent(pool, false);
    }

    public bool IsOnCustomer()
    {
        return isOnCustomer;
    }

    /// <summary>
    /// Marks the item as shown on a customer's order.
    /// </summary>
    public virtual void CreatedInCustomerOrderJobs()
    {
        isOnCustomer = true;
    }

    /// <summary>
    /// Same type, and the OnEquals listener agrees where one is set.
    /// </summary>
    public virtual bool Equals(DragAndDropItem other)
    {
        if (other == null || other.CurrentTypeID != currentTypeID)
            return false;
        return OnEquals == null || OnEquals(other);
    }

    #endregion

    protected virtual void ResetVariables()
    {
        isOnCustomer = false;
        RaycastLock = false;
        // A reused item comes back at the scale of a new copy, not at that of its last cell.
        SetInitialScale(1);
        MakeRaycast(true);
    }
}
