using UnityEngine;

/// <summary>
/// A machine that the upgrade menu can upgrade and show.
/// </summary>
public interface IUpgradable
{
    void Upgrade();
    Sprite GetSprite();
    string GetPrefabName();
    bool NoMultiplierForUpgradeMenu();
}
