using System.Collections.Generic;

/// <summary>
/// The upgrade data of every slot, read from Resources/SlotInfoList.xml.
/// </summary>
[System.Serializable]
public class SlotInfoList
{
    public List<SlotInfo> SlotInfos;
}
