/// <summary>
/// The two currencies; the values index the upgrade menu's price fields.
/// </summary>
public enum MoneyType
{
    Coin = 0,
    Diamond = 1
}
