using UnityEngine;

/// <summary>
/// Starts the Firebase analytics adapter once per run.
/// </summary>
public class GarnorexFirebase : MonoBehaviour
{
    private static GarnorexFirebase Instance;

    void Start()
    {
        if (ReferenceEquals(Instance, null))
        {
            Instance = this;
            new GarnorexFirebaseAnalytics().Init();
        }
    }
}
