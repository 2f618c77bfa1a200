/*
 * Cell that spawns items of its food type into empty cells of a target slot group when it is
 * tapped. A press starts a 0.1-second check, and if nothing is being dragged by then the press
 * counts as a tap. A lock drops further presses until that check ends. Start creates the food
 * pool, registers the cell as upgradable and caches the image used in the shop menu. Tutorial and
 * reset events are subscribed while the cell is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// OneTapCell, gives an item(s) for the given target machine
/// </summary>
[RequireComponent(typeof(Image))]
public class OneTapCell : Cell, IPointerDownHandler, IUpgradable, ITutorialize
{
    #region Public Variables

    //Serilalizble
    public FoodTypeData foodTypeID;
    /// <summary>
    /// Holds the cells filled on a tap. Its slot type names the prefab, and Upgrade asks it to
    /// update machine activation.
    /// </summary>
    public SlotUpgrader targetSlotParent;
    public bool noMultiplerInUpgradeMenu;
    #endregion

    #region Protected Variables

    protected Image imageOfTheCell;
    #endregion

    #region Private Variables

    /// <summary>
    /// True from a press until its drag check finishes.
    /// </summary>
    private bool tapLock = false;
    #endregion

    #region Monobehavior Functions

    protected virtual void Start()
    {
        GamePlayController.Instance.SpawnNewPool(foodTypeID);
        GamePlayController.Instance.Upgradables.Add(this);

        UpgradableImage _cachedImg = GetComponentInChildren<UpgradableImage>();
        if (_cachedImg != null)
            imageOfTheCell = _cachedImg.Image;
    }

    protected virtual void OnEnable()
    {
        GameTutorialManager.OnTutorialize += StartOrEndTutorial;
        GamePlayController.OnResetGameMechanics += ResetObjectAtTheEnd;
    }

    protected virtual void OnDisable()
    {
        GameTutorialManager.OnTutorialize -= StartOrEndTutorial;
        GamePlayController.OnResetGameMechanics -= ResetObjectAtTheEnd;
        // A disable stops the pending tap's coroutine, which would have released the lock.
        tapLock = false;
    }

    #endregion

    #region Public Functions

    /// <summary>
    /// On reset, raycasts come back and the tap lock is released.
    /// </summary>
    private void ResetObjectAtTheEnd()
    {
        MakeRaycast(true);
        tapLock = false;
    }

    public virtual void MakeRaycast(bool condition)
    {
        Image _cachedImage = GetComponent<Image>();
        if (_cachedImage != null)
            _cachedImage.raycastTarget = condition;
    }

    public virtual void OnPointerDown(PointerEventData eventData)
    {
        if (!tapLock)
        {
            tapLock = true;
            StartCoroutine(CheckDragBeforeTap());
        }
    }

    /// <summary>
    /// A press that turns into a drag within 0.1 seconds has set draggedItem by now, so no item is
    /// created.
    /// </summary>
    private IEnumerator CheckDragBeforeTap()
    {
        yield return new WaitForSeconds(.1f);

        if (DragAndDropItem.draggedItem == null)
            OnTap();

        tapLock = false;
    }

    /// <summary>
    /// Does the OnTap function until the if the parent Cell is full
    /// or fills all empty slots accordingly
    /// 
    /// Basicly this function is relevant when the tap event happens
    /// </summary>
    protected virtual void OnTap()
    {
        CreateTheItemInSuitableCell();
    }

    /// <summary>
    /// Scans cells from last to first and fills a cell only if it is active, empty and not the cell
    /// the dragged item is attached to. With cells 0 to 2 and cell 2 full, one call fills cell 1;
    /// with fillAllCells true it fills cells 1 and 0. Returns the spawned objects, or an empty list
    /// when no cell qualifies.
    /// </summary>
    protected List<GameObject> CreateTheItemInSuitableCell(bool fillAllCells = false)
    {
        List<GameObject> _gameObjectList = new List<GameObject>();

        for (int i = targetSlotParent.CellList.Length - 1; i >= 0; i--)
        {
            if (DragAndDropItem.attachedCell != targetSlotParent.CellList[i]
                && targetSlotParent.CellList[i].isActiveAndEnabled
                && targetSlotParent.CellList[i].RootTransform.GetComponentsInChildren<DragAndDropItem>().Length <= 0)
            {
                GameObject newItem = GamePlayController.Instance.SpawnNewItem(foodTypeID);
                _gameObjectList.Add(newItem);

                ItemHolderCell itemHolderCell =
                    targetSlotParent.CellList[i].RootTransform.GetComponentInChildren<ItemHolderCell>();

                // Holder cells receive the item through PlaceItem, so their type check and scaling
                // apply; other cells only lay it in.
                if (newItem.GetComponentInChildren<DragAndDropItem>() != null
                    && itemHolderCell != null)
                {
                    itemHolderCell.PlaceItem(newItem.GetComponentInChildren<DragAndDropItem>());
                }
                else
                    targetSlotParent.CellList[i].ArrangeTransformSettings
                        (newItem.transform, targetSlotParent.CellList[i].RootTransform);

                //if slot1,slot2,slot3 are full, return;
                //or select the next cell form back
                GamePlayController.Instance.TutorialManager.UpdateState(TutorialEvent.CellTapped, gameObject);

                if (!fillAllCells)
                    return _gameObjectList;
            }
        }

        return _gameObjectList;
    }

    public virtual void Upgrade()
    {
        targetSlotParent.ArrangeMachineActivations();
    }

    /// <summary>
    /// for shop upgrade menu(gets the sprite from its img component)
    /// </summary>
    /// <returns></returns>
    public virtual Sprite GetSprite()
    {
        if (imageOfTheCell != null)
            return imageOfTheCell.sprite;
        return null;
    }

    /// <summary>
    /// for shop upgrade menu (gets the prefab name for instantiating
    /// </summary>
    /// <returns></returns>
    public virtual string GetPrefabName()
    {
        return targetSlotParent.slotType.ToString();
    }

    public bool NoMultiplierForUpgradeMenu()
    {
        return noMultiplerInUpgradeMenu;
    }

    #endregion

    public virtual void StartOrEndTutorial(FoodTypeData foodType, SlotType slotType, bool condition)
    {
        if (isActiveAndEnabled)
        {
            // Only the OneTapCell slot type targets tap cells. A matching food enables this cell's
            // raycast and lists the cell, and every other tutorial disables the raycast while it
            // runs.
            if (foodType == foodTypeID && slotType == SlotType.OneTapCell)
            {
                MakeRaycast(condition);
                if(condition)
                    GamePlayController.Instance.TutorialManager.tutorializedObjects.Add(gameObject);
            }
            else
                MakeRaycast(!condition);
        }
    }
}
