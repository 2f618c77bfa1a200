using UnityEngine;

/// <summary>
/// Starts AppsFlyer once per run; later copies of this component skip initialisation because
/// Instance is already set.
/// </summary>
public class GarnorexAppsFlyer : MonoBehaviour
{
    private static GarnorexAppsFlyer Instance;

    void Start()
    {
        // Unity's overloaded bool check also treats a destroyed previous instance as absent,
        // letting a fresh copy initialise again.
        if (!Instance)
        {
            Instance = this;
            AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
            AppsFlyer.setAppID("YOUR_APP_ID");
            AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY", "AppsFlyerTrackerCallbacks");
        }
    }
}
