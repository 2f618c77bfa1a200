/*
 * Provides a static fan-out point for analytics events. Game code calls the static Log methods,
 * and each one invokes the matching public static delegate field. Backend adapter classes attach
 * their handlers to those fields. Because the delegates are multicast, one call reaches every
 * attached handler in the order they subscribed, and with no handler attached the call does
 * nothing. The only shared state is these static fields, so handlers must be attached before
 * events are sent, or those events go nowhere.
 */
using System.Collections.Generic;

public class GarnorexAnalytics
{
    /// <summary>
    /// These are public static fields rather than events, so any code may add or remove handlers.
    /// Assigning with = instead of += replaces every handler already attached.
    /// </summary>
    public static LogInAppPurchaseIOSDelegate DelegateLogInAppPurchaseIOS;
    public static LogInAppPurchaseAndroidDelegate DelegateLogInAppPurchaseAndroid;
    public static LogAdRevenueDelegate DelegateLogAdEvent;
    public static LogCustomEventDelegate DelegateLogCustomEvent;
    public static LogFinancialCustomEventDelegate DelegateLogFinancialCustomEvent;
    public static LogEarnVirtualCurrencyDelegate DelegateLogEarnVirtualCurrency;
    public static LogSpendVirtualCurrencyDelegate DelegateLogSpendVirtualCurrency;
    public static LogCustomErrorDelegate DelegateLogCustomError;

    /// <summary>
    /// The AppsFlyer adapter turns a member name into an event name through ToString, so Ad_Click
    /// is sent as "Ad_Click". Renaming a member changes what is reported.
    /// </summary>
    public enum AdCondition
    {
        Ad_Impression,
        Ad_Click,
        Ad_Rewarded,
    }

    public enum ErrorSeverity
    {
        Critical,
        Debug,
        Error,
        Info,
        Undefined,
        Warning,
    }

    /// <summary>
    /// All delegates named with prefix "Log" are reserved for sending event rather than screen logging
    /// </summary>
    public delegate void LogAdRevenueDelegate(AdCondition adEvent, Dictionary<string, double> additionalNumericParams = null, Dictionary<string, string> additionalStringParams = null);
    public delegate void LogCustomErrorDelegate(ErrorSeverity severity, string logMessage);
    /// <summary>
    /// Both dictionaries are optional; null means no extra parameters. Each handler converts the
    /// numeric values to its own backend's format.
    /// </summary>
    public delegate void LogCustomEventDelegate(string eventName, string itemName, float value, Dictionary<string, double> additionalNumericParams = null, Dictionary<string, string> additionalStringParams = null);
    public delegate void LogEarnVirtualCurrencyDelegate(string itemCategory, string itemName, string virtualCurrencyName, float value);
    public delegate void LogFinancialCustomEventDelegate(string eventName, string itemName, float value, Dictionary<string, double> additionalNumericParams = null, Dictionary<string, string> additionalStringParams = null);
    public delegate void LogInAppPurchaseAndroidDelegate(string itemCategory, string itemName, string transactionId, string currencyName, string purchaseDate, string purchaseState, float value, string receipt);
    public delegate void LogInAppPurchaseIOSDelegate(string itemCategory, string itemName, string transactionId, string currencyName, string purchaseDate, string purchaseState, float value, string receipt);
    public delegate void LogSpendVirtualCurrencyDelegate(string itemCategory, string itemName, string virtualCurrencyName, float value);

    /// <summary>
    /// The null-conditional invoke makes each Log method a no-op while no handler is attached.
    /// Otherwise the arguments, including null dictionaries, are passed unchanged to every handler.
    /// </summary>
    public static void LogAdEvent(AdCondition adEvent, Dictionary<string, double> additionalNumericParams = null, Dictionary<string, string> additionalStringParams = null)
    {
        // If a handler throws, the exception leaves this call and later handlers in the chain are
        // not invoked. The adapter handlers here each catch their own exceptions, so the chain
        // keeps going.
        DelegateLogAdEvent?.Invoke(adEvent, additionalNumericParams, additionalStringParams);
    }

    public static void LogInAppPurchaseIOS(string itemCategory, string itemName, string transactionId, string currencyName, string purchaseDate, string purchaseState, float value, string receipt)
    {
        DelegateLogInAppPurchaseIOS?.Invoke(itemCategory, itemName, transactionId, currencyName, purchaseDate, purchaseState, value, receipt);
    }

    public static void LogInAppPurchaseAndroid(string itemCategory, string itemName, string transactionId, string currencyName, string purchaseDate, string purchaseState, float value, string receipt)
    {
        DelegateLogInAppPurchaseAndroid?.Invoke(itemCategory, itemName, transactionId, currencyName, purchaseDate, purchaseState, value, receipt);

    }

    public static void LogFinancialCustomEvent(string eventName, string itemName, float value, Dictionary<string, double> additionalNumericParams = null, Dictionary<string, string> additionalStringParams = null)
    {
        DelegateLogFinancialCustomEvent?.Invoke(eventName, itemName, value, additionalNumericParams, additionalStringParams);

    }

    public static void LogCustomEvent(string eventName, string itemName, float value, Dictionary<string, double> additionalNumericParams = null, Dictionary<string, string> additionalStringParams = null)
    {
        DelegateLogCustomEvent?.Invoke(eventName, itemName, value, additionalNumericParams, additionalStringParams);
    }

    public static void LogEarnVirtualCurrency(string itemCategory, string itemName, string virtualCurrencyName, float value)
    {
        DelegateLogEarnVirtualCurrency?.Invoke(itemCategory, itemName, virtualCurrencyName, value);
    }

    public static void LogSpendVirtualCurrency(string itemCategory, string itemName, string virtualCurrencyName, float value)
    {
        DelegateLogSpendVirtualCurrency?.Invoke(itemCategory, itemName, virtualCurrencyName, value);
    }

    public static void LogCustomError(ErrorSeverity severity, string logMessage)
    {
        DelegateLogCustomError?.Invoke(severity, logMessage);
    }
}
