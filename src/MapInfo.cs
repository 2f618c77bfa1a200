/// <summary>
/// What the player has spent on upgrades in a map, saved under the map's name.
/// </summary>
[System.Serializable]
public class MapInfo
{
    public int UpgradedItemCount;
    public int SpentCoinsToItemUpgrade;
    public int SpentDiamondsToItemUpgrade;
    public int UpgradedSlotCount;
    public int SpentCoinsToSlotUpgrade;
    public int SpentDiamondsToSlotUpgrade;
}
