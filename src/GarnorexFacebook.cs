/*
 * Starts the Facebook SDK from a Unity component and reports an app-activation event. On first
 * start, FB.Init runs and calls InitCallback later. Once the SDK reports itself initialised,
 * InitCallback activates the app, logs the activation event and attaches a Facebook analytics
 * handler set to the hub. If the SDK was already initialised, Start activates and logs directly
 * but attaches no handlers.
 */
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;

public class GarnorexFacebook : MonoBehaviour
{
	void Start ()
	{
        if (!FB.IsInitialized)
        {
            FB.Init(InitCallback, OnHideUnity);
        }
        else
        {
            FB.ActivateApp();
            CallAppEventLogEvent();
        }
	}

    void InitCallback()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
            CallAppEventLogEvent();
            new GarnorexFacebookAnalytics().Init();
            Debug.Log("Facebook SDK is initialized");
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    void OnHideUnity(bool isGameShown)
    {
    }

    protected void Callback(IResult result)
    {
        // The checks run in order, so an error wins over a raw result, and the cancelled flag is
        // reported only when both are empty.
        if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("Error Response:\n" + result.Error);
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            Debug.Log("Success Response:\n" + result.RawResult);
        }
        else if (result.Cancelled)
        {
            Debug.Log("Cancel Response:\n" + result.Cancelled);
        }
        else
        {
            Debug.Log("Empty Response\n");
        }
    }

    public void CallAppEventLogEvent()
    {
        var eventName = AppEventName.ActivatedApp;
        float? logEventvalueToSum = null;
        var parameters = new Dictionary<string, object>() {
        { AppEventParameterName.Description, "Application Activated"}
        };

        FB.LogAppEvent(eventName, logEventvalueToSum, parameters);
    }
}
