using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Holds the shipped upgrade data and the current map's saves. It sits on GamePlayController's
/// GameObject, after it, so GamePlayController.Instance is set when Awake runs.
/// </summary>
public class DataManager : MonoBehaviour
{
    #region Fields
    public UpgradeInfo UpgradeInfo;
    public ItemInfoList ItemInfoList;
    public SlotInfoList SlotInfoList;
    public MapInfo MapInfo;

    /// <summary>
    /// The game level at which each food's upgrade opens.
    /// </summary>
    public Dictionary<FoodTypeData, LevelBasedInfoItem> LevelBasedUpgradeMap;

    /// <summary>
    /// The game level at which each slot's upgrade opens.
    /// </summary>
    public Dictionary<SlotType, int> SlotLevelBasedUpgradeMap;
    #endregion

    #region Unity Methods
    private void Awake()
    {
        ItemInfoList = LoadFromResources<ItemInfoList>("ItemInfoList");
        SlotInfoList = LoadFromResources<SlotInfoList>("SlotInfoList");
        BuildLevelBasedUpgradeMaps();

        UpgradeInfo = SaveManager.LoadMapUpgradeInfo(GetMapName());
        MapInfo = SaveManager.LoadMapInfo(GetMapName(), "main");
    }
    #endregion

    /// <summary>
    /// The last level the player can play in this map: the first level with no star, every level
    /// before it having one; 0 when level 0 has none. Read from the saves at each call.
    /// </summary>
    public int GetLastUnlockedLevelId()
    {
        LevelUnlockInfo levelUnlockInfo = SaveManager.LoadLevelUnlockInfo(GetMapName());
        int[] levelStars = levelUnlockInfo.LevelStars;

        if (levelStars == null || levelStars.Length == 0)
        {
            return 0;
        }

        for (int i = 0; i < levelStars.Length; i++)
        {
            if (levelStars[i] <= 0)
            {
                return i;
            }
        }

        // Every level has a star: the last one is the furthest there is.
        return levelStars.Length - 1;
    }

    /// <summary>
    /// A food's upgrade key and its name in analytics.
    /// </summary>
    public string GetFoodTypeString(FoodTypeData foodType)
    {
        return foodType.foodTypePart2.ToString();
    }

    /// <summary>
    /// A slot's upgrade key and its name in analytics.
    /// </summary>
    public string GetSlotTypeString(SlotType slotType)
    {
        return slotType.ToString();
    }

    string GetMapName()
    {
        return string.Format("Map{0:D2}", GamePlayController.Instance.mapID);
    }

    /// <summary>
    /// Reads Resources/fileName.xml; null, with an error logged, when it is missing.
    /// </summary>
    T LoadFromResources<T>(string fileName) where T : class
    {
        TextAsset textAsset = Resources.Load<TextAsset>(fileName);

        if (textAsset == null)
        {
            Debug.LogError(" There is no " + fileName + " data in Resources");
            return null;
        }

        XmlSerializer serializer = new XmlSerializer(typeof(T));

        using (StringReader reader = new StringReader(textAsset.text))
        {
            return serializer.Deserialize(reader) as T;
        }
    }

    /// <summary>
    /// Fills the unlock levels of the upgrades from the UnlockLevel of each ItemInfo and SlotInfo.
    /// </summary>
    void BuildLevelBasedUpgradeMaps()
    {
        LevelBasedUpgradeMap = new Dictionary<FoodTypeData, LevelBasedInfoItem>();
        SlotLevelBasedUpgradeMap = new Dictionary<SlotType, int>();

        if (ItemInfoList != null && ItemInfoList.ItemInfos != null)
        {
            foreach (ItemInfo itemInfo in ItemInfoList.ItemInfos)
            {
                LevelBasedUpgradeMap[itemInfo.ItemFoodType] = new LevelBasedInfoItem { itemValue = itemInfo.UnlockLevel };
            }
        }

        if (SlotInfoList != null && SlotInfoList.SlotInfos != null)
        {
            foreach (SlotInfo slotInfo in SlotInfoList.SlotInfos)
            {
                SlotLevelBasedUpgradeMap[slotInfo.SlotType] = slotInfo.UnlockLevel;
            }
        }
    }
}
