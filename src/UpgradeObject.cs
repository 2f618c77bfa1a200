using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A button of the upgrade menu: a food's (slotObject is SlotType.None) or a slot's upgrade.
/// </summary>
[RequireComponent(typeof(Button))]
public class UpgradeObject : MonoBehaviour
{
    public SlotType slotObject;
    public FoodTypeData foodObject;

    /// <summary>
    /// The food's or the slot's upgrade key.
    /// </summary>
    public string GetUpgradeName()
    {
        if (slotObject == SlotType.None)
        {
            return GamePlayController.Instance.DataManager.GetFoodTypeString(foodObject);
        }

        return GamePlayController.Instance.DataManager.GetSlotTypeString(slotObject);
    }

    public void ChangeInteractable(bool interactable)
    {
        GetComponent<Button>().interactable = interactable;
    }
}
