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
        // A reference check: Unity's bool check would take a destroyed previous instance as
        // absent and initialise again.
        if (ReferenceEquals(Instance, null))
        {
            Instance = this;
            AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
            AppsFlyer.setAppID("YOUR_APP_ID");
            AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY", "AppsFlyerTrackerCallbacks");
            new GarnorexAppsFlyerAnalytics().Init();
        }
    }
}
