/*
 * Sends purchase, custom, financial and virtual-currency events from the static analytics hub to
 * Firebase Analytics as events with typed parameters. Init attaches six handlers and Destroy
 * removes them, which works only on the instance that ran Init. The iOS and Android purchase
 * handlers pass a platform label into one builder, and financial events reuse the custom-event
 * path unchanged. Each handler catches and logs its own exceptions, so a Firebase failure does not
 * halt the hub's remaining handlers.
 */
using System.Collections.Generic;
using UnityEngine;
using Firebase.Analytics;

public class GarnorexFirebaseAnalytics
{
    public void Init()
    {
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
            // The purchase goes out as one event under the SDK's EventAddToCart name. The purchase
            // date sits under the start-date parameter and the amount is a numeric value. The
            // remaining parameters are strings, four of them with custom names.
            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventAddToCart,
            new Parameter(FirebaseAnalytics.ParameterItemCategory, itemCategory),
            new Parameter(FirebaseAnalytics.ParameterItemName, itemName),
            new Parameter(FirebaseAnalytics.ParameterCurrency, currencyName),
            new Parameter(FirebaseAnalytics.ParameterValue, value),
            new Parameter(FirebaseAnalytics.ParameterTransactionId, transactionId),
            new Parameter(FirebaseAnalytics.ParameterStartDate, purchaseDate),
            new Parameter("Purchase_State", purchaseState),
            new Parameter("Platform", platform),
            new Parameter("Device_Info", SystemInfo.deviceModel),
            new Parameter("Operating_System", SystemInfo.operatingSystem)
            );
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
            // Parameters are collected in a list: item name and value first, then numeric entries,
            // then string entries. A key repeated across the two dictionaries is therefore not
            // rejected here, and every copy is passed on. Numeric values stay doubles instead of
            // being formatted as text.
            List<Parameter> paramList = new List<Parameter>()
            {
                new Parameter(FirebaseAnalytics.ParameterItemName, itemName),
                new Parameter(FirebaseAnalytics.ParameterValue, value)
            };

            if (additionalNumericParams != null)
            {
                foreach (KeyValuePair<string, double> entry in additionalNumericParams)
                {
                    paramList.Add(new Parameter(entry.Key, entry.Value));
                }
            }

            if (additionalStringParams != null)
            {
                foreach (KeyValuePair<string, string> entry in additionalStringParams)
                {
                    paramList.Add(new Parameter(entry.Key, entry.Value));
                }
            }


            // eventName is used as given, with no suffix added, unlike the Facebook path.
            FirebaseAnalytics.LogEvent(eventName, paramList.ToArray());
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
            // Only a positive amount is logged; zero, negative or NaN values return without
            // sending an event.
            if (value > 0)
            {
                FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventEarnVirtualCurrency,
                   new Parameter(FirebaseAnalytics.ParameterItemCategory, itemCategory),
                   new Parameter(FirebaseAnalytics.ParameterItemName, itemName),
                   new Parameter(FirebaseAnalytics.ParameterVirtualCurrencyName, virtualCurrencyName),
                   new Parameter(FirebaseAnalytics.ParameterValue, value)
                   );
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
            // This uses the same positive-only filter as earnings, so a spend of 0 sends nothing.
            if (value > 0)
            {
                FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventSpendVirtualCurrency,
                   new Parameter(FirebaseAnalytics.ParameterItemCategory, itemCategory),
                   new Parameter(FirebaseAnalytics.ParameterItemName, itemName),
                   new Parameter(FirebaseAnalytics.ParameterVirtualCurrencyName, virtualCurrencyName),
                   new Parameter(FirebaseAnalytics.ParameterValue, value)
                   );
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e.ToString());
        }
    }
}
