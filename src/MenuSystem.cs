using UnityEngine;

/// <summary>
/// Shows the game's popups, which are its children.
/// </summary>
public class MenuSystem : MonoBehaviour
{
    /// <summary>
    /// Shows the child popup of that name.
    /// </summary>
    public void ShowPopUp(string popUpName)
    {
        Transform popUp = transform.Find(popUpName);

        if (popUp != null)
        {
            popUp.gameObject.SetActive(true);
        }
        else
        {
            Debug.LogError(" There is no popup named " + popUpName);
        }
    }
}
