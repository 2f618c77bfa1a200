using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The cutting board: taps on the item lying on it count up to the tap count of the board's
/// upgrade level, and then the item is tapped.
/// </summary>
public class TapBoardCell : ItemHolderCell, IPointerDownHandler, IUpgradable
{
    #region Public Variables

    public bool noMultiplerInUpgradeMenu;
    #endregion

    #region Private Variables

    private int tapCount;
    #endregion

    #region Monobehavior Functions

    protected virtual void Start()
    {
        GamePlayController.Instance.Upgradables.Add(this);
    }

    #endregion

    #region Public Functions

    public override bool PlaceItem(DragAndDropItem draggedItem)
    {
        // The board keeps its raycast for the taps, so it refuses a second item itself.
        return !holdsItem && base.PlaceItem(draggedItem);
    }

    public override void ArrangeTransformSettings(Transform draggedItemTransform, Transform parentTransform)
    {
        base.ArrangeTransformSettings(draggedItemTransform, parentTransform);
        MakeRaycast(true);
        tapCount = 0;
    }

    /// <summary>
    /// A tap on an untapped item shows its next board sprite; while an item is dragged, taps are dropped.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        DragAndDropItem item = rootTransform.GetComponentInChildren<DragAndDropItem>();
        TapBehaviour tapBehaviour = item != null ? item.GetComponent<TapBehaviour>() : null;
        if (DragAndDropItem.draggedItem != null || tapBehaviour == null || tapBehaviour.TapStatus == TapBehaviour.Status.AFTER_TAP)
            return;

        tapBehaviour.PlayTapStartSound();
        ParticleSystem[] tapEffects = tapBehaviour.GetTapEffects();
        if (tapEffects != null)
        {
            foreach (ParticleSystem tapEffect in tapEffects)
                tapEffect.Play();
        }
        tapBehaviour.ApplyBoardSprite(Mathf.Min(tapCount, tapBehaviour.OnBoardSprites.Length - 1));

        tapCount++;
        if (tapCount >= GetTapCountOfTheLevel())
            tapBehaviour.SetStatus(TapBehaviour.Status.AFTER_TAP);
    }

    public void Upgrade()
    {
        // The tap count is read at each tap, so the new level needs nothing here.
    }

    public Sprite GetSprite()
    {
        return GetComponent<Image>().sprite;
    }

    public string GetPrefabName()
    {
        return slotType.ToString();
    }

    public bool NoMultiplierForUpgradeMenu()
    {
        return noMultiplerInUpgradeMenu;
    }

    #endregion

    /// <summary>
    /// FirstDetail of the board's slot at its current upgrade level.
    /// </summary>
    private int GetTapCountOfTheLevel()
    {
        DataManager dataManager = GamePlayController.Instance.DataManager;
        int upgradeLevel = dataManager.UpgradeInfo.UpgradeValues[dataManager.GetSlotTypeString(slotType)];
        foreach (SlotInfo slotInfo in dataManager.SlotInfoList.SlotInfos)
        {
            if (slotInfo.SlotType == slotType)
                return slotInfo.FirstDetail[upgradeLevel - 1];
        }
        return 1;
    }
}
