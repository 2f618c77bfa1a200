using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows over the bin what throwing an item away cost.
/// </summary>
public class TrashTextAnim : MonoBehaviour
{
    public void StartCloseCallEffect(string chargedAmount)
    {
        GetComponent<Text>().text = "-" + chargedAmount;
    }
}
