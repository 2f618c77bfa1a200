/*
 * Registers itself as an upgradable with the game controller on Start and answers the upgrade
 * menu's queries for its target slot. The sprite comes from a child UpgradableImage, or else from
 * the slot's own sprite, and is null when neither exists. The prefab name is the slot type's name.
 * Upgrading only asks the slot to rearrange its machine activations.
 */
using UnityEngine;

public class OnlyForSlotUpgrade : MonoBehaviour, IUpgradable
{
    public SlotUpgrader targetSlotParent;

    protected Sprite spriteOfTheCell;

    public bool noMultiplerInUpgradeMenu;

    protected virtual void Start()
    {
        GamePlayController.Instance.Upgradables.Add(this);

        UpgradableImage upgradableImage = GetComponentInChildren<UpgradableImage>();

        if (upgradableImage != null)
        {
            spriteOfTheCell = upgradableImage.Image.sprite;
        }
        else if (targetSlotParent.slotSprite != null)
        {
            spriteOfTheCell = targetSlotParent.slotSprite;
        }
    }

    public virtual void Upgrade()
    {
        targetSlotParent.ArrangeMachineActivations();
    }

    public virtual Sprite GetSprite()
    {
        if (spriteOfTheCell != null)
        {
            return spriteOfTheCell;
        }

        return null;
    }

    public virtual string GetPrefabName()
    {
        return targetSlotParent.slotType.ToString();
    }

    public bool NoMultiplierForUpgradeMenu()
    {
        return noMultiplerInUpgradeMenu;
    }
}
