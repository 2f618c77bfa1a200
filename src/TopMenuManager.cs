using UnityEngine;

/// <summary>
/// The top bar of the game screen; takes payments out of the saved balances.
/// </summary>
public class TopMenuManager : MonoBehaviour
{
    public static TopMenuManager Instance;

    #region Unity Methods
    private void Awake()
    {
        Instance = this;
    }
    #endregion

    /// <summary>
    /// Takes the amount from that balance and saves it.
    /// </summary>
    public void DecreaseAndSaveMoney(MoneyType moneyType, int amount)
    {
        if (moneyType == MoneyType.Coin)
        {
            SaveManager.SaveCoins(SaveManager.GetCoins() - amount);
        }
        else
        {
            SaveManager.SaveDiamonds(SaveManager.GetDiamonds() - amount);
        }
    }
}
