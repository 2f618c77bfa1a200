using System.Collections.Generic;

/// <summary>
/// The upgrade data of every food, read from Resources/ItemInfoList.xml.
/// </summary>
[System.Serializable]
public class ItemInfoList
{
    public List<ItemInfo> ItemInfos;
}
