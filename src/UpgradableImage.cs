using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Marks the Image that the upgrade menu shows for a machine.
/// </summary>
public class UpgradableImage : MonoBehaviour
{
    public Image Image
    {
        get { return GetComponent<Image>(); }
    }
}
