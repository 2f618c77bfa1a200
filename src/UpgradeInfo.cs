using System.Collections.Generic;

/// <summary>
/// The upgrade level (1 to 4) of every food and slot of a map, keyed by
/// DataManager.GetFoodTypeString and DataManager.GetSlotTypeString.
/// </summary>
[System.Serializable]
public class UpgradeInfo
{
    public Dictionary<string, int> UpgradeValues;

    /// <summary>
    /// Every food and every slot starts at level 1.
    /// </summary>
    public UpgradeInfo()
    {
        UpgradeValues = new Dictionary<string, int>();

        foreach (FoodType_Part2 food in System.Enum.GetValues(typeof(FoodType_Part2)))
        {
            UpgradeValues[food.ToString()] = 1;
        }

        foreach (SlotType slot in System.Enum.GetValues(typeof(SlotType)))
        {
            UpgradeValues[slot.ToString()] = 1;
        }
    }
}
