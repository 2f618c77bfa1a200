/*
 * Sends purchase, custom, financial and virtual-currency events from the static analytics hub to
 * the Facebook SDK. Init attaches six handlers to the hub's delegates, and Destroy removes them
 * only when called on that same instance. Purchases go through one shared builder tagged with the
 * platform and produce two Facebook calls. Custom events are split into one main event plus one
 * event per numeric parameter. Each handler catches and logs its own exceptions, so a failing SDK
 * call does not stop the hub's other handlers.
 */
using System.Collections.Generic;
using UnityEngine;

public class GarnorexFacebookAnalytics
{
    public void Init()
    {
        // Ad and error events are not attached by this class.
        GarnorexAnalytics.DelegateLogInAppPurchaseIOS += LogInAppPurchaseIOS;
        GarnorexAnalytics.DelegateLogInAppPurchaseAndroid += LogInAppPurchaseAndroid;
        GarnorexAnalytics.DelegateLogCustomEvent += LogCustomEvent;
        GarnorexAnalytics.DelegateLogFinancialCustomEvent += LogFinancialCustomEvent;
        GarnorexAnalytics.DelegateLogEarnVirtualCurrency += LogEarnVirtualCurrency;
        GarnorexAnalytics.DelegateLogSpendVirtualCurrency += LogSpendVirtualCurrency;
    }

    public void Destroy()
    {
        GarnorexAnalytics.DelegateLogInAppPurchaseIOS -= LogInAppPurchaseIOS;
        GarnorexAnalytics.DelegateLogInAppPurchaseAndroid -= LogInAppPurchaseAndroid;
        GarnorexAnalytics.DelegateLogCustomEvent -= LogCustomEvent;
        GarnorexAnalytics.DelegateLogFinancialCustomEvent -= LogFinancialCustomEvent;
        GarnorexAnalytics.DelegateLogEarnVirtualCurrency -= LogEarnVirtualCurrency;
        GarnorexAnalytics.DelegateLogSpendVirtualCurrency -= LogSpendVirtualCurrency;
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
            // The purchase is recorded twice. The first record goes through LogPurchase, with the
            // amount and currency as arguments. The second is an In_App_Purchase app event whose
            // value to sum is the amount and whose parameters carry the currency instead.
            Facebook.Unity.FB.LogPurchase(value, currencyName, new Dictionary<string, object>()
            {
                { Facebook.Unity.AppEventParameterName.ContentType , itemCategory},
                { Facebook.Unity.AppEventParameterName.Description , itemName},
                { "Transaction_ID" , transactionId},
                { "Purchase_Date" , purchaseDate},
                { "Purchase_State" , purchaseState},
                { "Platform" , platform},
                { "Device_Info", SystemInfo.deviceModel},
                { "Operating_System", SystemInfo.operatingSystem}
            });

            Facebook.Unity.FB.LogAppEvent("In_App_Purchase", value, new Dictionary<string, object>()
            {
                { Facebook.Unity.AppEventParameterName.ContentType , itemCategory},
                { Facebook.Unity.AppEventParameterName.Description , itemName},
                { Facebook.Unity.AppEventParameterName.Currency , currencyName},
                { "Transaction_ID" , transactionId},
                { "Purchase_Date" , purchaseDate},
                { "Purchase_State" , purchaseState},
                { "Platform" , platform},
                { "Device_Info", SystemInfo.deviceModel},
                { "Operating_System", SystemInfo.operatingSystem}
            });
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
            // Only string parameters go into this shared dictionary; numeric ones become separate
            // events below. A key already present, such as the Description key, makes Add throw,
            // and the catch then drops every event for the call.
            Dictionary<string, object> appsFlyerParams = new Dictionary<string, object>()
            {
                {Facebook.Unity.AppEventParameterName.Description, itemName}
            };

            if (additionalStringParams != null)
            {
                foreach (KeyValuePair<string, string> entry in additionalStringParams)
                {
                    appsFlyerParams.Add(entry.Key, entry.Value);
                }
            }

            // The main event's name gets a _Main suffix, so eventName "Level" with value 3 logs
            // "Level_Main" with value 3.
            Facebook.Unity.FB.LogAppEvent(string.Format("{0}_{1}", eventName, "Main"), value, appsFlyerParams);

            if (additionalNumericParams != null)
            {
                foreach (KeyValuePair<string, double> entry in additionalNumericParams)
                {
                    // Each numeric parameter becomes its own event, named from eventName and the
                    // key, with its double narrowed to float as the value to sum. For example,
                    // {"score": 12.5} logs "Level_score" with 12.5 and the same string parameters.
                    Facebook.Unity.FB.LogAppEvent(string.Format("{0}_{1}", eventName, entry.Key), (float)entry.Value, appsFlyerParams);
                }
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e.ToString());
        }
    }

    void LogEarnVirtualCurrency(string itemCategory, string itemName, string virtualCurrencyName, float value)
    {
        try
        {
            // Zero, negative or NaN amounts send nothing. A positive amount becomes the event's
            // value to sum.
            if (value > 0)
            {
                Facebook.Unity.FB.LogAppEvent("Earn_Virtual_Currency", value, new Dictionary<string, object>()
                {
                    {Facebook.Unity.AppEventParameterName.ContentType , itemCategory},
                    {Facebook.Unity.AppEventParameterName.Description , itemName},
                    {"Virtual_Currency_Name" , virtualCurrencyName}
                });
                // The console line is written only after the SDK call returns without throwing.
                Debug.Log(string.Format("Earn_Virtual_Currency: {0}, ContentType: {1}, Description: {2}, Virtual_Currency_Name: {3}",value, itemCategory, itemName, virtualCurrencyName));
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e.ToString());
        }
    }

    void LogSpendVirtualCurrency(string itemCategory, string itemName, string virtualCurrencyName, float value)
    {
        try
        {
            // This uses the same filter as earnings: only a positive amount is sent, so spending
            // is reported as a positive value rather than a negative one.
            if (value > 0)
            { 
                Facebook.Unity.FB.LogAppEvent("Spend_Virtual_Currency", value, new Dictionary<string, object>()
                {
                    {Facebook.Unity.AppEventParameterName.ContentType , itemCategory},
                    {Facebook.Unity.AppEventParameterName.Description , itemName},
                    {"Virtual_Currency_Name" , virtualCurrencyName}
                });
                Debug.Log(string.Format("Spend_Virtual_Currency: {0}, ContentType: {1}, Description: {2}, Virtual_Currency_Name: {3}", value, itemCategory, itemName, virtualCurrencyName));
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e.ToString());
        }
    }
}
