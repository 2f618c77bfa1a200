using UnityEngine;

/// <summary>
/// A fire of the doner machine, shown from the upgrade level UpgradeIndex on.
/// </summary>
[System.Serializable]
public class FireSlot
{
    public GameObject Slot;
    public int UpgradeIndex;
}
