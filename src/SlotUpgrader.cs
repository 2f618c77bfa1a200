using UnityEngine;

/// <summary>
/// A slot's cells: as many are active as the slot's upgrade level pays for.
/// </summary>
public class SlotUpgrader : MonoBehaviour
{
    public DragAndDropCell[] CellList;
    public SlotType slotType;
    public Sprite slotSprite;

    private void Start()
    {
        ArrangeMachineActivations();
    }

    /// <summary>
    /// Activates the first FirstDetail cells of the level and gives each preparing cell among them
    /// the level's SecondDetail as its time.
    /// </summary>
    public void ArrangeMachineActivations()
    {
        DataManager dataManager = GamePlayController.Instance.DataManager;
        int upgradeLevel;
        if (!dataManager.UpgradeInfo.UpgradeValues.TryGetValue(dataManager.GetSlotTypeString(slotType), out upgradeLevel) || upgradeLevel <= 0)
            return;

        foreach (SlotInfo slotInfo in dataManager.SlotInfoList.SlotInfos)
        {
            if (slotInfo.SlotType == slotType)
            {
                for (int i = 0; i < CellList.Length; i++)
                {
                    bool isPaid = i < slotInfo.FirstDetail[upgradeLevel - 1];
                    CellList[i].gameObject.SetActive(isPaid);

                    PreparedItemCell preparedItemCell = CellList[i] as PreparedItemCell;
                    if (isPaid && preparedItemCell != null)
                        preparedItemCell.SetPreperationTimeIndex(slotInfo.SecondDetail[upgradeLevel - 1]);
                }
                break;
            }
        }
    }
}
