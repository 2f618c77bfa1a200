/*
 * Forwards ad, in-app purchase and financial custom events from the static analytics hub to
 * AppsFlyer as rich events whose parameters are all strings. Init attaches four handlers to the
 * hub's delegates and Destroy detaches them. Both must run on the same instance, because the
 * delegates hold handlers bound to that instance. The iOS and Android purchase handlers differ
 * only in the platform label they pass to one shared builder, and financial events reuse the
 * custom-event path. Every handler catches its own exceptions and writes them to the Unity log.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class GarnorexAppsFlyerAnalytics
{
    public void Init()
    {
        // Calling Init twice on one instance attaches each handler twice, so every event would
        // then be sent twice.
        GarnorexAnalytics.DelegateLogAdEvent += LogAdEvent;
        GarnorexAnalytics.DelegateLogInAppPurchaseIOS += LogInAppPurchaseIOS;
        GarnorexAnalytics.DelegateLogInAppPurchaseAndroid += LogInAppPurchaseAndroid;
        GarnorexAnalytics.DelegateLogFinancialCustomEvent += LogFinancialCustomEvent;
    }

    public void Destroy()
    {
        GarnorexAnalytics.DelegateLogAdEvent -= LogAdEvent;
        GarnorexAnalytics.DelegateLogInAppPurchaseIOS -= LogInAppPurchaseIOS;
        GarnorexAnalytics.DelegateLogInAppPurchaseAndroid -= LogInAppPurchaseAndroid;
        GarnorexAnalytics.DelegateLogFinancialCustomEvent -= LogFinancialCustomEvent;
    }

    void LogAdEvent(GarnorexAnalytics.AdCondition adEvent, Dictionary<string, double> additionalNumericParams = null, Dictionary<string, string> additionalStringParams = null)
    {
        try
        {
            // String parameters are copied first, then numeric ones. Dictionary.Add throws on a
            // key present in both inputs, and the catch below then drops the whole event.
            Dictionary<string, string> appsFlyerparams = new Dictionary<string, string>();
            if (additionalStringParams != null)
            {
                foreach (KeyValuePair<string, string> entry in additionalStringParams)
                {
                    appsFlyerparams.Add(entry.Key, entry.Value);
                }
            }

            if (additionalNumericParams != null)
            {
                foreach (KeyValuePair<string, double> entry in additionalNumericParams)
                {
                    // The invariant culture keeps a point as the decimal separator on every locale.
                    appsFlyerparams.Add(entry.Key, entry.Value.ToString(CultureInfo.InvariantCulture));
                }
            }
            // The enum member's name is the event name, so AdCondition.Ad_Rewarded is sent as
            // "Ad_Rewarded".
            AppsFlyer.trackRichEvent(adEvent.ToString(), appsFlyerparams);
        }
        catch (System.Exception e)
        {
            // Catching here keeps a failure out of the multicast chain, so the hub's remaining
            // handlers for the same call still run.
            Debug.Log(e.ToString());
        }
    }

    void LogInAppPurchaseIOS(string itemCategory, string itemName, string transactionId, string currencyName, string purchaseDate, string purchaseState, float value, string receipt)
    {
        LogInAppPurchase(itemCategory, itemName, transactionId, currencyName, purchaseDate, purchaseState, value, receipt, "IOS");
    }

    void LogInAppPurchaseAndroid(string itemCategory, string itemName, string transactionId, string currencyName, string purchaseDate, string purchaseState, float value, string receipt)
    {
        LogInAppPurchase(itemCategory, itemName, transactionId, currencyName, purchaseDate, purchaseState, value, receipt, "Android");
    }

    void LogInAppPurchase(
        string itemCategory,
        string itemName,
        string transactionId,
        string currencyName,
        string purchaseDate,
        string purchaseState,
        float value,
        string receipt,
        string platform)
    {
        try
        {
            // The price uses the invariant culture, so 4.99f becomes "4.99" on every locale.
            // Device model and operating system are read from Unity's SystemInfo at call time, and
            // af_validated is always the string "true".
            Dictionary<string, string> appsFlyerParams = new Dictionary<string, string>()
            {
                {"af_description", itemName},
                {"af_content_type", itemCategory},
                {"af_content_id", transactionId},
                {"af_currency", currencyName},
                {"af_date_a", purchaseDate},
                {"af_success", purchaseState},
                {"af_price", value.ToString(CultureInfo.InvariantCulture)},
                {"af_validated", "true"},
                { "Platform", platform},
                { "Device_Info", SystemInfo.deviceModel},
                { "Operating_System", SystemInfo.operatingSystem}
            };

            AppsFlyer.trackRichEvent("af_purchase", appsFlyerParams);
        }
        catch (System.Exception e)
        {
            Debug.Log(e.ToString());
        }
    }

    void LogFinancialCustomEvent(string eventName, string itemName, float value, Dictionary<string, double> additionalNumericParams, Dictionary<string, string> additionalStringParams)
    {
        LogCustomEvent(eventName, itemName, value, additionalNumericParams, additionalStringParams);
    }

    void LogCustomEvent(string eventName, string itemName, float value, Dictionary<string, double> additionalNumericParams, Dictionary<string, string> additionalStringParams)
    {
        try
        {
            // The dictionary starts with af_description and af_value. An additional parameter that
            // reuses either key makes Add throw, and the catch drops the event. For example, a
            // value of 2.5f is sent as "2.5".
            Dictionary<string, string> appsFlyerParams = new Dictionary<string, string>()
            {
                {"af_description", itemName},
                {"af_value", value.ToString(CultureInfo.InvariantCulture)}
            };

            if (additionalStringParams != null)
            {
                foreach (KeyValuePair<string, string> entry in additionalStringParams)
                {
                    appsFlyerParams.Add(entry.Key, entry.Value);
                }
            }

            if (additionalNumericParams != null)
            {
                foreach (KeyValuePair<string, double> entry in additionalNumericParams)
                {
                    appsFlyerParams.Add(entry.Key, entry.Value.ToString(CultureInfo.InvariantCulture));
                }
            }
            // eventName is passed as given, so the financial and plain custom paths send events
            // with identical names.
            AppsFlyer.trackRichEvent(eventName, appsFlyerParams);
        }
        catch (System.Exception e)
        {
            Debug.Log(e.ToString());
        }
    }
}
