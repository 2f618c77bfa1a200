/// <summary>
/// One slot's upgrade data. Levels run 1 to 4: FirstDetail[level - 1] is the number of cells (or
/// taps) and SecondDetail[level - 1] the waiting seconds at that level; prices are read at the
/// current level, so PriceInCoins[1] is the cost of 1 -> 2.
/// </summary>
[System.Serializable]
public class SlotInfo
{
    public SlotType SlotType;
    public int[] FirstDetail;
    public int[] SecondDetail;
    public int[] PriceInCoins;
    public int[] PriceInDiamonds;
    /// <summary>
    /// The game level at which this upgrade opens in the upgrade menu.
    /// </summary>
    public int UnlockLevel;
}
