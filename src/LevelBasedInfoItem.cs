/// <summary>
/// The game level at which a food's upgrade opens.
/// </summary>
[System.Serializable]
public class LevelBasedInfoItem
{
    public int itemValue;
}
