/*
 * Shows one of three optional child markers, Lock, Unlock or Done, to reflect an item's state.
 * Each public method activates one marker and hides the other two. Markers missing in Awake stay
 * null and are skipped.
 */
using UnityEngine;

public class LockHolder : MonoBehaviour
{
    GameObject lockImage;
    GameObject unlockImage;
    GameObject doneImage;
    
    void Awake()
    {
        if (transform.Find("Lock") != null)
        {
            lockImage = transform.Find("Lock").gameObject;
        }

        if (transform.Find("Unlock") != null)
        {
            unlockImage = transform.Find("Unlock").gameObject;
        }

        if (transform.Find("Done") != null)
        {
            doneImage = transform.Find("Done").gameObject;
        }

        // Every item starts unlocked; callers switch to locked or completed after Awake.
        UnlockTheItem();
    }

    public void LockTheItem()
    {
        SetAsActive(lockImage, true);
        SetAsActive(unlockImage, false);
        SetAsActive( doneImage, false);
    }

    public void UnlockTheItem()
    {
        SetAsActive(lockImage, false);
        SetAsActive(unlockImage, true);
        SetAsActive(doneImage, false);
    }

    public void SetCompletedTheItem()
    {
        SetAsActive(lockImage, false);
        SetAsActive(unlockImage, false);
        SetAsActive(doneImage, true);
    }

    /// <summary>
    /// The null check lets prefabs leave out any of the three children. The parameter name hides
    /// the component's own gameObject property.
    /// </summary>
    void SetAsActive(GameObject gameObject, bool condition)
    {
        if (gameObject != null)
        {
            gameObject.SetActive(condition);
        }
    }
}
