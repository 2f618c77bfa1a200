using UnityEngine;

/// <summary>
/// Has no members; marks a Text of the upgrade menu so it can be found by type.
/// </summary>
public class UpgradeInfoText : MonoBehaviour
{
}
