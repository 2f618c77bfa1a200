/*
 * Builds the upgrade menu's toggle buttons, one for each item and one for each slot in the data
 * manager, and keeps them in step with level progress. Awake caches the info box widgets by fixed
 * hierarchy paths. Start creates the buttons, sorts them by the level at which each becomes
 * available, wires their clicks to OnValueChanged and unlocks those whose level has been reached.
 * Selecting the last unlocked button waits for the end of the frame, and scrolling to it waits a
 * further 0.3 s. When a child OnEnableChecker reports a re-enable, ReArrangeButtons continues
 * unlocking from where it last stopped.
 */
using UnityEngine.UI;
using System.Collections;
using System.Linq;
using UnityEngine;

public partial class UpgradeMenu : MonoBehaviour
{
    #region Fields
    public GameObject upgradeObjectButton;
    GarnorexToggleGroup toggleButtonsParent;
    UpgradeObject[] upgradeObjects;

    Transform upgradeInfoBox;
    Transform upgradeButton;
    UpgradeInfo upgradeInfo;
    Image upgradeImage;
    Text slotNumberText;
    GameObject upgradeCompleteCheck;
    GameObject finalUpgradeNotifier;

    Transform[] upgradeInfoHolderList;
    UpgradeInfoText[] infoTexts;
    Transform[] priceInfoHolderList;
    PriceInfoText[] priceInfos;
    UpgradeInfoHeader[] upgradeInfoHeaders;

    /// <summary>
    /// Index into upgradeObjects of the selected button, set by OnValueChanged and read by the
    /// display and purchase methods.
    /// </summary>
    int selectionIndex;
    /// <summary>
    /// Highest stored upgrade value; at this value the upgrade button is hidden and the completed
    /// marks are shown.
    /// </summary>
    int maxUpgradeLevel = 4;

    /// <summary>
    /// Price of the next upgrade for the selection, written by SetPriceInfos and charged by
    /// UpradeButton.
    /// </summary>
    int currentCoinCost;
    int currentDiamondCost;

    /// <summary>
    /// Highest index in the sorted upgradeObjects whose button is interactable; the menu selects
    /// and scrolls to it, and ReArrangeButtons resumes scanning after it.
    /// </summary>
    int lastOpenedUpgradeObjectIndex;

    ScrollRectController scrollRectController;
    #endregion

    #region Unity Methods
    private void Awake()
    {
        lastOpenedUpgradeObjectIndex = 0;
        toggleButtonsParent = GetComponentInChildren<GarnorexToggleGroup>();

        // Widgets are found by fixed child paths, so renaming or moving them in the hierarchy
        // makes Find return null and Awake throw.
        upgradeInfoBox = transform.Find("UpgradeMenu/UpgradeWindow/InfoBox");
        Transform upgradeInfoArea = upgradeInfoBox.transform.Find("UpgradeInfoArea");
        upgradeInfoHolderList = new Transform[upgradeInfoArea.childCount];

        for (int i = 0; i < upgradeInfoArea.childCount; i++)
        {
            upgradeInfoHolderList[i] = upgradeInfoArea.GetChild(i);
        }

        upgradeInfoHeaders = upgradeInfoHolderList[0].parent.GetComponentsInChildren<UpgradeInfoHeader>();
        infoTexts = upgradeInfoHolderList[0].parent.GetComponentsInChildren<UpgradeInfoText>();
        Transform priceInfoArea = upgradeInfoBox.transform.Find("ButtonHolder/UpgradeButton/PriceInfoArea");

        priceInfoHolderList = new Transform[priceInfoArea.childCount];

        for (int i = 0; i < priceInfoArea.childCount; i++)
        {
            priceInfoHolderList[i] = priceInfoArea.GetChild(i);
        }

        // priceInfos is indexed by the MoneyType values Coin and Diamond, so the hierarchy order
        // of the price texts must match that enum.
        priceInfos = priceInfoHolderList[0].parent.GetComponentsInChildren<PriceInfoText>();
        upgradeButton = upgradeInfoBox.transform.Find("ButtonHolder/UpgradeButton");

        upgradeImage = upgradeInfoBox.transform.Find("Horizontal/UpgradeImage").GetComponent<Image>();
        slotNumberText = upgradeInfoBox.transform.Find("Horizontal/SlotNumberText").GetComponent<Text>();
        upgradeCompleteCheck = upgradeInfoBox.transform.Find("CompletedCheckImage").gameObject;
        finalUpgradeNotifier = upgradeInfoBox.transform.Find("Horizontal/FinalUpgradeNotifier").gameObject;

        scrollRectController = GetComponentInChildren<ScrollRectController>();
    }

    void Start()
    {
        upgradeInfo = GamePlayController.Instance.DataManager.UpgradeInfo;
        // One slot for each item info plus one for each slot info; buttons are created items
        // first, then slots.
        upgradeObjects = new UpgradeObject[GamePlayController.Instance.DataManager.ItemInfoList.ItemInfos.Count +
            GamePlayController.Instance.DataManager.SlotInfoList.SlotInfos.Count];

        int order = 0;
        foreach (var itemInfo in GamePlayController.Instance.DataManager.ItemInfoList.ItemInfos)
        {
            InstantiateTheButton(order);
            // SlotType.None marks an item button, and every later branch uses it to tell items
            // from slots.
            upgradeObjects[order].slotObject = SlotType.None;
            upgradeObjects[order].foodObject = itemInfo.ItemFoodType;
            order++;
        }

        foreach (var slotInfo in GamePlayController.Instance.DataManager.SlotInfoList.SlotInfos)
        {
            InstantiateTheButton(order);
            upgradeObjects[order].slotObject = slotInfo.SlotType;
            order++;
        }

        // The sort key is the level at which the object becomes available. Item keys come from
        // LevelBasedUpgradeMap and slot keys from SlotLevelBasedUpgradeMap, and a missing entry
        // counts as 0 because TryGetValue leaves the default. OrderBy is stable, so ties keep the
        // items-then-slots order. For example, keys 3, 0, 1 give the order 0, 1, 3.
        var upgradeObjectsOrdered = upgradeObjects.OrderBy(item =>
        {
            int upgradeLevel = 0;

            if (item.slotObject == SlotType.None)
            {
                GamePlayController.Instance.DataManager.LevelBasedUpgradeMap.TryGetValue(item.foodObject, out LevelBasedInfoItem valueBasedInfoItem);

                if (valueBasedInfoItem != null)
                {
                    upgradeLevel = valueBasedInfoItem.itemValue;
                }
            }
            else
            {
                GamePlayController.Instance.DataManager.SlotLevelBasedUpgradeMap.TryGetValue(item.slotObject, out upgradeLevel);
            }

            return upgradeLevel;
        });

        upgradeObjects = upgradeObjectsOrdered.ToArray();

        for (int i = 0; i < upgradeObjects.Length; i++)
        {
            // Copying i gives each closure its own index; capturing the loop variable itself would
            // pass the final value to every listener.
            var testInt = i;

            upgradeObjects[i].GetComponent<Button>().onClick.AddListener(() =>
            {
                OnValueChanged(testInt);
            });

            // Moving each button to the last sibling position in sorted order makes the on-screen
            // order match the array.
            upgradeObjects[i].transform.SetAsLastSibling();

            SetStarNumber(i);

            // The open limit is the last unlocked level id plus one. lastOpenedUpgradeObjectIndex
            // ends as the highest index that is interactable.
            if (SetInteractability(i, GamePlayController.Instance.DataManager.GetLastUnlockedLevelId() + 1))
            {
                lastOpenedUpgradeObjectIndex = i;
            }
        }

        upgradeImage.preserveAspect = true;
        // The container height is the button height plus a 25-unit gap, once for each button; for
        // example, 10 buttons of height 100 give 1250.
        toggleButtonsParent.GetComponent<RectTransform>().sizeDelta = new Vector2(toggleButtonsParent.GetComponent<RectTransform>().rect.width, (upgradeObjectButton.GetComponent<RectTransform>().rect.height + 25f) * order);
        toggleButtonsParent.InitializeTheToggleGroup(upgradeObjects);

        // The coroutine is started by name, so OnValueChangeOnStart must keep its name.
        StartCoroutine("OnValueChangeOnStart");
    }
    #endregion

    /// <summary>
    /// with this method instantiate the toggles of the upgradeMenu.
    /// </summary>
    /// <param name="indexOfTheToggle"></param>
    private void InstantiateTheButton(int indexOfTheToggle)
    {
        GameObject toggleGameObject = GameObject.Instantiate(upgradeObjectButton, toggleButtonsParent.transform, false);
        upgradeObjects[indexOfTheToggle] = toggleGameObject.GetComponent<UpgradeObject>();
    }

    /// <summary>
    /// with this method on value change when game starts
    /// </summary>
    /// <returns></returns>
    IEnumerator OnValueChangeOnStart()
    {
        // Deferred to the end of the frame. Selecting through OnValueChanged also plays the button
        // sound and fills the info box.
        yield return new WaitForEndOfFrame();

        OnValueChanged(lastOpenedUpgradeObjectIndex);
        ChangeScroll();
    }

    /// <summary>
    /// with this method in order to click to method to focus correct section of the scroller
    /// </summary>
    void ChangeScroll()
    {
        // Invoke finds CallScroll by name after 0.3 seconds, so the two names must stay in step.
        Invoke("CallScroll", 0.3f);
    }

    void CallScroll()
    {
        // Snaps to the last opened button and passes the total button count along with the index.
        StartCoroutine(scrollRectController.SnapToIndexAnim(lastOpenedUpgradeObjectIndex, upgradeObjects.Length));
    }

    /// <summary>
    /// with this method set the interactability of the upgradeObjects
    /// </summary>
    /// <param name="index"> upgradeObject index </param>
    /// <param name="lastOpenedLevelIndex"></param>
    /// <returns></returns>
    bool SetInteractability(int index, int lastOpenedLevelIndex)
    {
        // An object is open when its availability level, found the same way as the sort key, lies
        // between 0 and lastOpenedLevelIndex inclusive. For example, a last unlocked level id of 2
        // gives a limit of 3, so levels 0 to 3 open and level 4 stays locked. A missing map entry
        // counts as level 0 and is open.
        bool setInteractable = false;
        int lastLevelIndexOfTheObject = 0;

        if (upgradeObjects[index].slotObject == SlotType.None)
        {
            GamePlayController.Instance.DataManager.LevelBasedUpgradeMap.TryGetValue(upgradeObjects[index].foodObject, out LevelBasedInfoItem valueBasedInfoItem);

            if (valueBasedInfoItem != null)
            {
                lastLevelIndexOfTheObject = valueBasedInfoItem.itemValue;
            }
        }
        else
        {
            GamePlayController.Instance.DataManager.SlotLevelBasedUpgradeMap.TryGetValue(upgradeObjects[index].slotObject, out lastLevelIndexOfTheObject);
        }

        setInteractable = lastLevelIndexOfTheObject >= 0 && lastLevelIndexOfTheObject <= lastOpenedLevelIndex;
        upgradeObjects[index].ChangeInteractable(setInteractable);

        return setInteractable;
    }

    public void OnEnableFromChild()
    {
        // The scroll runs 0.3 s later, while ReArrangeButtons updates lastOpenedUpgradeObjectIndex
        // right away, so CallScroll snaps to the updated index.
        ChangeScroll();
        ReArrangeButtons();
    }

    /// <summary>
    /// this method changes the maximum upgradeable unlocked object 
    /// </summary>
    private void ReArrangeButtons()
    {
        // upgradeObjects is null until Start has run, so an enable before that does nothing.
        if (upgradeObjects != null)
        {
            // Scanning starts after the last opened button and stops at the first locked one,
            // since later buttons in sorted order need equal or higher levels. Each newly opened
            // button plays a star particle at the info image.
            for (int i = lastOpenedUpgradeObjectIndex + 1; i < upgradeObjects.Length; i++)
            {
                SetStarNumber(i);

                if (SetInteractability(i, GamePlayController.Instance.DataManager.GetLastUnlockedLevelId() + 1))
                {
                    lastOpenedUpgradeObjectIndex = i;

                    GamePlayController.Instance.MenuManager.ParticleManager.
                        CreateTheAnimation(ParticleManager.Instance.StarShineParticle, upgradeImage.transform.position, true);
                }
                else
                {
                    break;
                }
            }

            // Reselects the last opened button at the end of the frame, which also refreshes the
            // info box.
            StartCoroutine("OnValueChangeOnStart");
        }
    }

    public void ResetTheUpgrades()
    {
        // Replaces the in-memory upgrade values with a fresh UpgradeInfo and saves it under the
        // map key; for example, mapID 3 gives Map03.
        upgradeInfo = new UpgradeInfo();
        SaveManager.SaveMapUpgradeInfo(string.Format("Map{0:D2}", GamePlayController.Instance.mapID), upgradeInfo);
    }
}
