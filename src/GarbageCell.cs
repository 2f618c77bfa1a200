/*
 * Bin cell that destroys any dropped item and charges the player for it. A drop reports to the
 * tutorial, marks the drag as dropped, deducts the charge, removes the item, adds one to the
 * dispose achievement and shows the charge as text. Hovering with a dragged item shows an
 * opened-lid object and plays the open sound, and leaving closes it. Start registers this cell
 * with GamePlayController.
 */
using UnityEngine;
using static SoundManagerWwise;


/// <summary>
/// Prevents Dirty. 
/// Gives Punishment for throwing something
/// </summary>
public class GarbageCell : DragAndDropCell
{
    #region Private Variables

    private GameObject garbageOpenObject;
    private TrashTextAnim trashTextAnim;

    #endregion

    #region Monobehavior Functions

    protected override void Awake()
    {
        base.Awake();

        // The opened lid is a sibling object named GarbageOpened, and it starts hidden.
        Transform _tempCacheTransform = transform.parent.Find("GarbageOpened");
        if (_tempCacheTransform != null)
        {
            garbageOpenObject = _tempCacheTransform.gameObject;
            garbageOpenObject.SetActive(false);
        }
        else
            Debug.Log("There is no GarbageOpened Object in Place");
        trashTextAnim = transform.parent.GetComponentInChildren<TrashTextAnim>();
    }

    private void Start()
    {
        GamePlayController.Instance.GarbageCell = this;
    }

    #endregion

    #region Private Functions

    public override bool PlaceItem(DragAndDropItem draggedItem)
    {
        if (draggedItem != null)
        {
            GamePlayController.Instance.TutorialManager.UpdateState
                (TutorialEvent.ItemDropped, draggedItem.RootTransform.gameObject, RootTransform.gameObject);

            DragAndDropItem.isDropped = true;

            // Charged before the removal: a removed plate is inactive and its PlateCell no longer
            // found.
            int punishment = GivePunishmentForThrowingGarbage(draggedItem);

            // The drag is ended before the item is removed.
            draggedItem.EndDragJob();
            draggedItem.RemoveTheItem();

            AchievementManager achievementManager;
            achievementManager = FindObjectOfType<AchievementManager>();
            achievementManager.UpdateAchievements(new System.Collections.Generic.Dictionary<string, int>()
            {
                { "dispose", 1 }
            });

            trashTextAnim.StartCloseCallEffect(punishment.ToString());
            return true;
        }

        return false;
    }

    /// <summary>
    /// A plate costs a third of its contents' total and a single item half its price, both rounded
    /// up: a plate worth 10 costs ceil(3.33) = 4, and an item priced 5 costs ceil(2.5) = 3.
    /// Earnings never drop below 0, so a charge equal to or above them sets them to 0. The full
    /// charge is returned even when less was deducted, and that is the number shown.
    /// </summary>
    private int GivePunishmentForThrowingGarbage(DragAndDropItem draggedItem)
    {
        int punishment = 0;
        if (draggedItem.RootTransform.GetComponentInChildren<PlateCell>() != null)
            punishment = Mathf.CeilToInt(draggedItem.RootTransform.GetComponentInChildren<PlateCell>().GetTotalPriceOfThePlate() / 3f);
        else
            punishment = Mathf.CeilToInt(draggedItem.PriceOfTheItem / 2f);

        if (GamePlayController.Instance.TotalEarnings - punishment > 0)
        {
            GamePlayController.Instance.MenuManager.SetTotalInGameCoin(1f, GamePlayController.Instance.TotalEarnings, GamePlayController.Instance.TotalEarnings - punishment);
            GamePlayController.Instance.TotalEarnings -= punishment;
        }
        else
        {
            GamePlayController.Instance.MenuManager.SetTotalInGameCoin(1f, GamePlayController.Instance.TotalEarnings, 0);
            GamePlayController.Instance.TotalEarnings = 0;
        }

        return punishment;
    }

    #endregion

    /// <summary>
    /// Stops both lid sounds on this object so that an open and a close never play together.
    /// </summary>
    private void StopTheSounds()
    {
        Instance.StopEvent(garbage_can_open, gameObject: gameObject);
        Instance.StopEvent(garbage_can_close, gameObject: gameObject);
    }

    #region Overridden Functions

    /// <summary>
    /// Replaces the base enlarging. Hovering opens the lid once, and further enters while it is
    /// open do nothing.
    /// </summary>
    protected override void OnPointerEnterScaleJobs()
    {
        if (!garbageOpenObject.activeSelf)
        {
            StopTheSounds();
            garbageOpenObject.SetActive(true);
            Instance.PlayEvent(garbage_can_open, gameObject: gameObject);
        }
    }

    protected override void OnPointerExitJobs()
    {
        if (garbageOpenObject.activeSelf)
        {
            StopTheSounds();
            Instance.PlayEvent(garbage_can_close, gameObject: gameObject);
            garbageOpenObject.SetActive(false);
        }
    }

    #endregion
}
