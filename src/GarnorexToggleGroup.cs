using UnityEngine;

/// <summary>
/// Keeps one upgrade button marked as selected: its "Selected" child is shown, the others' hidden.
/// </summary>
public class GarnorexToggleGroup : MonoBehaviour
{
    UpgradeObject[] toggles;

    /// <summary>
    /// Takes the buttons in their list order, none of them selected.
    /// </summary>
    public void InitializeTheToggleGroup(UpgradeObject[] upgradeObjects)
    {
        toggles = upgradeObjects;
        ChangeToggleSetting(-1);
    }

    /// <summary>
    /// Marks the button at that index selected and the others not.
    /// </summary>
    public void ChangeToggleSetting(int index)
    {
        if (toggles == null)
        {
            return;
        }

        for (int i = 0; i < toggles.Length; i++)
        {
            Transform selectedMark = toggles[i].transform.Find("Selected");

            if (selectedMark != null)
            {
                selectedMark.gameObject.SetActive(i == index);
            }
        }
    }
}
