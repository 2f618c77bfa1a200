/*
 * Handles selection, display and purchase for the upgrade menu. Selecting a button reads that
 * object's stored upgrade value and switches between the upgrade button and the completed marks.
 * It then fills the info box from the item or slot info lists with the current and next detail
 * values and the price of the next step. Buying checks the cached costs, raises the stored value
 * and saves it, rebuilds the upgradable's prefabs, records counts and spending in the map info,
 * reports analytics and takes the money. The detail and price arrays are indexed by the stored
 * value: index value-1 holds the current detail, and index value holds the next detail and the
 * price to reach it.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class UpgradeMenu : MonoBehaviour
{
    /// <summary>
    /// with this method on value changes on upgrade menu
    /// </summary>
    /// <param name="index">index of the upgrade menu</param>
    private void OnValueChanged(int index)
    {
        SoundManagerWwise.Instance.PlayEvent(SoundManagerWwise.ui_button_pressed);

        toggleButtonsParent.ChangeToggleSetting(index);
        selectionIndex = index;

        // UpgradeValues is keyed by the object's upgrade name, and the value is parsed from its
        // string form, so it must hold a whole number.
        int upgradeIndex = int.Parse(upgradeInfo.UpgradeValues[upgradeObjects[selectionIndex].GetUpgradeName()].ToString());

        // At the maximum there is nothing left to buy, so the upgrade button is hidden and both
        // completion marks are shown.
        if (upgradeIndex == maxUpgradeLevel)
        {
            upgradeButton.gameObject.SetActive(false);
            upgradeCompleteCheck.SetActive(true);
            finalUpgradeNotifier.SetActive(true);
        }
        else
        {
            upgradeButton.gameObject.SetActive(true);
            upgradeCompleteCheck.SetActive(false);
            finalUpgradeNotifier.SetActive(false);
        }

        ChangeSpriteInInfoBox(upgradeIndex);
    }

    /// <summary>
    /// With a Localize component the key is set as its term; otherwise the translated string for
    /// the key is written straight into the text.
    /// </summary>
    private void ChangeLocalizationOfTheText(Text textObject, string localizationKey)
    {
        I2.Loc.Localize localizeComponentObject = textObject.GetComponent<I2.Loc.Localize>();
        
        if (localizeComponentObject != null)
        {
            localizeComponentObject.SetTerm(localizationKey);
        }
        else
        {
            textObject.text = I2.Loc.ScriptLocalization.Get(localizationKey);
        }
    }

    /// <summary>
    /// with this method changes the sprite which is given in info box
    /// </summary>
    /// <param name="upgradeIndex"></param>
    private void ChangeSpriteInInfoBox(int upgradeIndex)
    {
        // A value of 0 or less leaves the info box as it was.
        if (upgradeIndex > 0)
        {
            if (upgradeObjects[selectionIndex].slotObject == SlotType.None)
            {
                FoodTypeData selectedItem = upgradeObjects[selectionIndex].foodObject;

                ChangeLocalizationOfTheText(upgradeInfoHeaders[0].GetComponent<Text>(), "Price");
                upgradeImage.sprite = GamePlayController.Instance.UpgradeSpriteGetter(selectedItem);

                if (GamePlayController.Instance.DataManager.ItemInfoList != null)
                {
                    foreach (ItemInfo itemInfo in GamePlayController.Instance.DataManager.ItemInfoList.ItemInfos)
                    {
                        if (itemInfo.ItemFoodType == selectedItem)
                        {
                            // The slot count badge applies only to slots, so it is hidden for
                            // items.
                            slotNumberText.gameObject.SetActive(false);

                            // Below the maximum, the current and next values are shown along with
                            // the price of the next step. For example, value 2 shows
                            // FirstDetail[1] and FirstDetail[2] and prices PriceInCoins[2] and
                            // PriceInDiamonds[2]. The -1 entries hide the second detail rows.
                            if (upgradeIndex < maxUpgradeLevel)
                            {
                                SetUpgradeInfos(upgradeIndex, new int[] { itemInfo.FirstDetail[upgradeIndex - 1],
                                                                      itemInfo.FirstDetail[upgradeIndex],
                                                                      -1,
                                                                      -1});
                                SetPriceInfos(upgradeIndex, itemInfo.PriceInCoins[upgradeIndex], itemInfo.PriceInDiamonds[upgradeIndex]);
                            }
                            else
                            {
                                SetUpgradeInfos(upgradeIndex, new int[] { itemInfo.FirstDetail[upgradeIndex - 1],
                                                                          -1,
                                                                          -1,
                                                                          -1});
                                // At the maximum only the current detail shows, and the zero
                                // prices hide both price rows.
                                SetPriceInfos(upgradeIndex, 0, 0);
                            }

                            // Only the first info matching the selected food type is used.
                            break;
                        }
                    }
                }
                else
                {
                    Debug.LogError(" There is a problem with ItemInfoList Data");
                }
            }
            else
            {
                SlotType selectedItem = upgradeObjects[selectionIndex].slotObject;

                // Tap boards label their first detail as a tap count and other slots label it as a
                // portion; the second detail is the waiting time for every slot.
                if(selectedItem == SlotType.TapBoard_0)
                {
                    ChangeLocalizationOfTheText(upgradeInfoHeaders[0].GetComponent<Text>(), "Tap Count");
                }
                else
                {
                    ChangeLocalizationOfTheText(upgradeInfoHeaders[0].GetComponent<Text>(), "Portion");
                }

                ChangeLocalizationOfTheText(upgradeInfoHeaders[1].GetComponent<Text>(), "WaitingTime");
                bool firstUpgradeGotUnlocked;
                // UpgradeSpriteGetter also reports whether the slot's first upgrade is unlocked,
                // and the slot count badge is shown only when it is not.
                upgradeImage.sprite = GamePlayController.Instance.UpgradeSpriteGetter(selectedItem, out firstUpgradeGotUnlocked);

                if (GamePlayController.Instance.DataManager.SlotInfoList != null)
                {
                    foreach (SlotInfo slotInfo in GamePlayController.Instance.DataManager.SlotInfoList.SlotInfos)
                    {
                        if (slotInfo.SlotType == selectedItem)
                        {
                            if (upgradeIndex < maxUpgradeLevel)
                            {
                                SetUpgradeInfos(upgradeIndex, new int[] { slotInfo.FirstDetail[upgradeIndex - 1],
                                                                      slotInfo.FirstDetail[upgradeIndex],
                                                                      slotInfo.SecondDetail[upgradeIndex - 1],
                                                                      slotInfo.SecondDetail[upgradeIndex]});
                                SetPriceInfos(upgradeIndex, slotInfo.PriceInCoins[upgradeIndex], slotInfo.PriceInDiamonds[upgradeIndex]);
                            }
                            else
                            {
                                SetUpgradeInfos(upgradeIndex, new int[] { slotInfo.FirstDetail[upgradeIndex - 1],
                                                                          -1,
                                                                          slotInfo.SecondDetail[upgradeIndex - 1],
                                                                          -1});
                                SetPriceInfos(upgradeIndex, 0, 0);
                            }

                            // The badge reads x followed by the current first detail, for example
                            // x3 when FirstDetail[value-1] is 3.
                            SetSlotNumber(!firstUpgradeGotUnlocked, upgradeIndex, slotInfo.FirstDetail[upgradeIndex - 1]);

                            break;
                        }
                    }
                }
                else
                {
                    Debug.LogError(" There is a problem with ItemInfoList Data");
                }
            }
        }
    }

    /// <summary>
    /// with this method set the visibility and values of the info rows
    /// </summary>
    /// <param name="upgradeIndex"></param>
    /// <param name="upgradeInfoDetails"></param>
    private void SetUpgradeInfos(int upgradeIndex, int[] upgradeInfoDetails)
    {
        // Detail i feeds infoTexts[i], and a value of 0 or less hides that row. Entries 0 and 2
        // also hide or show the group above their row. For example, {5, 8, -1, -1} shows 5 and 8
        // and hides rows 2 and 3 and the group above row 2.
        for (int i = 0; i < infoTexts.Length; i++)
        {
            if (upgradeInfoDetails[i] <= 0)
            {
                infoTexts[i].transform.parent.gameObject.SetActive(false);
                if(i == 0)
                {
                    infoTexts[0].transform.parent.parent.gameObject.SetActive(false);
                }
                else if(i == 2)
                {
                    infoTexts[2].transform.parent.parent.gameObject.SetActive(false);
                }
            }
            else
            {
                infoTexts[i].transform.parent.gameObject.SetActive(true);
                infoTexts[i].GetComponent<Text>().text = upgradeInfoDetails[i].ToString();

                if (i == 0)
                {
                    infoTexts[0].transform.parent.parent.gameObject.SetActive(true);
                }
                else if (i == 2)
                {
                    infoTexts[2].transform.parent.parent.gameObject.SetActive(true);
                }
            }
        }
    }

    private void SetSlotNumber(bool condition, int upgradeIndex, int slotNumberInt)
    {
        // Visibility and text are set separately, and the text is refreshed whenever the value is
        // at most maxUpgradeLevel, even when the badge is hidden.
        slotNumberText.gameObject.SetActive(condition);

        if (upgradeIndex <= maxUpgradeLevel)
        {
            slotNumberText.text = "x" + slotNumberInt.ToString();
        }
    }

    /// <summary>
    /// with this method set the visibility and values of the prices
    /// </summary>
    /// <param name="upgradeIndex"></param>
    /// <param name="priceInCoins"></param>
    /// <param name="priceInDiamonds"></param>
    private void SetPriceInfos(int upgradeIndex, int priceInCoins, int priceInDiamonds)
    {
        // The costs are cached even at the maximum, where they are zero; UpradeButton, MakePayment
        // and the analytics read these cached values.
        currentCoinCost = priceInCoins;
        currentDiamondCost = priceInDiamonds;
        // Flag 0 is the coin row and flag 1 the diamond row. Both start false, so a zero price, or
        // being at the maximum, hides that row.
        bool[] SetPriceActivation = new bool[2];

        if (upgradeIndex < maxUpgradeLevel)
        {
            if (priceInCoins > 0)
            {
                SetPriceActivation[0] = true;
                priceInfos[(int)MoneyType.Coin].GetComponent<Text>().text = priceInCoins.ToString();
            }

            if (priceInDiamonds > 0)
            {
                SetPriceActivation[1] = true;
                priceInfos[(int)MoneyType.Diamond].GetComponent<Text>().text = priceInDiamonds.ToString();
            }
        }

        priceInfos[(int)MoneyType.Coin].transform.parent.gameObject.SetActive(SetPriceActivation[(int)MoneyType.Coin]);
        priceInfos[(int)MoneyType.Diamond].transform.parent.gameObject.SetActive(SetPriceActivation[(int)MoneyType.Diamond]);
    }

    /// <summary>
    /// with this method set the given star number
    /// </summary>
    /// <param name="index"></param>
    public void SetStarNumber(int index)
    {
        // The number of lit stars is the stored value minus 1, so value 1 lights none and value 4
        // lights three. Stars are lit from the first child of StarGroup and are only ever turned
        // on here.
        int numberOfStars = int.Parse(upgradeInfo.UpgradeValues[upgradeObjects[index].GetUpgradeName()].ToString()) - 1;

        for (int i = 0; i < numberOfStars; i++)
        {
            upgradeObjects[index].transform.Find("StarGroup").GetChild(i).transform.
                Find("StarActive").gameObject.SetActive(true);
        }

        // Three or more lit stars means the maximum has been reached. This switches the shared
        // info box to its completed state, whichever button index refers to.
        if (numberOfStars >= maxUpgradeLevel - 1)
        {
            upgradeButton.gameObject.SetActive(false);
            upgradeCompleteCheck.SetActive(true);
            finalUpgradeNotifier.SetActive(true);
        }
    }


    /// <summary>
    /// with this method upgrade the item 
    /// </summary>
    public void UpradeButton()
    {
        // Both balances must cover the cached costs. If they do not, a popup names the first
        // shortfall, coins checked before diamonds.
        if (SaveManager.HasSufficientCoinsAndDiamonds(currentCoinCost, currentDiamondCost))
        {
            // The new value is one above the stored one and must stay within 1 to maxUpgradeLevel.
            // For example, stored 3 gives 4, which goes ahead, while stored 4 gives 5, which does
            // nothing.
            int upgradeTo = int.Parse(upgradeInfo.UpgradeValues[upgradeObjects[selectionIndex].GetUpgradeName()].ToString()) + 1;

            if (upgradeTo > 0 && upgradeTo <= maxUpgradeLevel)
            {
                GamePlayController.Instance.MenuManager.ParticleManager.CreateTheAnimation(ParticleManager.Instance.StarShineParticle, upgradeImage.transform.position, true);
                // Saving and MakePayment both read the costs cached for the step just bought, so
                // they must run before ChangeSpriteInInfoBox overwrites those costs with the next
                // step's prices.
                UpgradeItemDataUpgrades(upgradeTo);
                MakePayment();
                ChangeSpriteInInfoBox(upgradeTo);
                // Lights the new star and, at the maximum, switches the info box to its completed
                // state.
                SetStarNumber(selectionIndex);

                AchievementUpdateHelper.UpdateUpgradeStars();
            }
        }
        else if (!SaveManager.HasSufficientCoins(currentCoinCost))
        {
            GamePlayController.Instance.MenuSystem.ShowPopUp("NoCoinsPopupMenu");
        }
        else if (!SaveManager.HasSufficientDiamonds(currentDiamondCost))
        {
            GamePlayController.Instance.MenuSystem.ShowPopUp("NoDiamondPopupMenu");
        }
    }

    /// <summary>
    /// with this method save upgrade action
    /// </summary>
    /// <param name="upgradeTo"></param>
    private void UpgradeItemDataUpgrades(int upgradeTo)
    {
        // Stores the new value in memory, saves it for this map and asks the controller to swap
        // the prefabs of the upgradable with this name.
        upgradeInfo.UpgradeValues[upgradeObjects[selectionIndex].GetUpgradeName()] = upgradeTo;

        SaveManager.SaveMapUpgradeInfo(string.Format("Map{0:D2}", GamePlayController.Instance.mapID), upgradeInfo);
        GamePlayController.Instance.ChangePrefabsOfUpgradable(upgradeObjects[selectionIndex].GetUpgradeName());

        MapInfo mapInfo = GamePlayController.Instance.DataManager.MapInfo;
        string upgradeType = string.Empty;
        string upgradeObject = string.Empty;

        // Item and slot upgrades keep separate counts and spending totals in the map info.
        if (upgradeObjects[selectionIndex].slotObject == SlotType.None)
        {
            mapInfo.UpgradedItemCount++;
            mapInfo.SpentCoinsToItemUpgrade += currentCoinCost;
            mapInfo.SpentDiamondsToItemUpgrade += currentDiamondCost;
            upgradeType = "Upgrade_Item";
            upgradeObject = GamePlayController.Instance.DataManager.GetFoodTypeString(upgradeObjects[selectionIndex].foodObject);
        }
        else
        {
            mapInfo.UpgradedSlotCount++;
            mapInfo.SpentCoinsToSlotUpgrade += currentCoinCost;
            mapInfo.SpentDiamondsToSlotUpgrade += currentDiamondCost;
            upgradeType = "Upgrade_Slot";
            upgradeObject = GamePlayController.Instance.DataManager.GetSlotTypeString(upgradeObjects[selectionIndex].slotObject);
        }

        // Spending is reported once per currency, even when that cost is zero.
        GarnorexAnalytics.LogSpendVirtualCurrency(upgradeType, string.Format("Map{0:D2}", GamePlayController.Instance.mapID),
            MoneyType.Coin.ToString(), currentCoinCost);

        GarnorexAnalytics.LogSpendVirtualCurrency(upgradeType, string.Format("Map{0:D2}", GamePlayController.Instance.mapID),
            MoneyType.Diamond.ToString(), currentDiamondCost);

        // The count fields are read after the increment above, so they include this upgrade.
        GarnorexAnalytics.LogCustomEvent("Object_Upg", upgradeObject, 1f, new System.Collections.Generic.Dictionary<string, double>
        {
            { "Upgrade_To_Level", upgradeTo },
            { MoneyType.Coin.ToString(), currentCoinCost },
            { MoneyType.Diamond.ToString(), currentDiamondCost },
            { "Item_Upgrades_B4", mapInfo.UpgradedItemCount },
            { "Slot_Upgrades_B4", mapInfo.UpgradedSlotCount },
        }, new System.Collections.Generic.Dictionary<string, string>
        {
            { "Map_ID", string.Format("Map{0:D2}", GamePlayController.Instance.mapID) }
        });


        // The updated map info is saved last, after the analytics have read it.
        SaveManager.SaveMapInfo(string.Format("Map{0:D2}", GamePlayController.Instance.mapID), "main", mapInfo);
    }

    /// <summary>
    /// with this method make the exchange for coins and diamonds
    /// </summary>
    private void MakePayment()
    {
        // Deducts both cached costs through the top menu, which also saves the balance; a zero
        // cost still goes through the call.
        TopMenuManager.Instance.DecreaseAndSaveMoney(MoneyType.Coin, currentCoinCost);
        TopMenuManager.Instance.DecreaseAndSaveMoney(MoneyType.Diamond, currentDiamondCost);
    }
}
