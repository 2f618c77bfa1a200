/// <summary>
/// One food's upgrade data. Levels run 1 to 4: FirstDetail[level - 1] is the food's price at that
/// level, and the prices are read at the current level, so PriceInCoins[1] is the cost of 1 -> 2.
/// </summary>
[System.Serializable]
public class ItemInfo
{
    public FoodTypeData ItemFoodType;
    public int[] FirstDetail;
    public int[] PriceInCoins;
    public int[] PriceInDiamonds;
    /// <summary>
    /// The game level at which this upgrade opens in the upgrade menu.
    /// </summary>
    public int UnlockLevel;
}
