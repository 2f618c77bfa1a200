// Stand-in for the Facebook SDK (Facebook.Unity): sends nothing; records each app event in
// FB.LoggedEvents, in order, and writes it to Debug.Log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    /// <summary>Called when Init has finished.</summary>
    public delegate void InitDelegate();

    /// <summary>Called when the SDK hides or shows the game.</summary>
    public delegate void HideUnityDelegate(bool isUnityShown);

    /// <summary>The result of an SDK request.</summary>
    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    /// <summary>Standard app event names.</summary>
    public static class AppEventName
    {
        public const string ActivatedApp = "fb_mobile_activate_app";
        public const string Purchased = "fb_mobile_purchase";
    }

    /// <summary>Standard app event parameter names.</summary>
    public static class AppEventParameterName
    {
        public const string Description = "fb_description";
        public const string ContentType = "fb_content_type";
        public const string Currency = "fb_currency";
    }

    /// <summary>One app event as FB was given it.</summary>
    public class LoggedEvent
    {
        public string Name;
        public float? Value;
        public Dictionary<string, object> Parameters;
    }

    /// <summary>The SDK's entry point; records instead of sending.</summary>
    public static class FB
    {
        /// <summary>Every app event given so far, in order (ActivateApp and LogPurchase included).</summary>
        public static readonly List<LoggedEvent> LoggedEvents = new List<LoggedEvent>();

        /// <summary>False until Init has run.</summary>
        public static bool IsInitialized { get; private set; }

        /// <summary>Initialises at once and calls onInitComplete.</summary>
        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            Debug.Log("Facebook: Init");
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        /// <summary>Records the event "ActivateApp" with no value.</summary>
        public static void ActivateApp()
        {
            Record("ActivateApp", null, null);
        }

        /// <summary>Records an app event.</summary>
        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            Record(logEvent, valueToSum, parameters == null ? null : new Dictionary<string, object>(parameters));
        }

        /// <summary>Records a purchase as AppEventName.Purchased, the currency as fb_currency.</summary>
        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
        {
            Dictionary<string, object> copy = parameters == null ? null : new Dictionary<string, object>(parameters);
            if (currency != null)
            {
                copy = copy ?? new Dictionary<string, object>();
                copy[AppEventParameterName.Currency] = currency;
            }
            Record(AppEventName.Purchased, logPurchase, copy);
        }

        private static void Record(string name, float? value, Dictionary<string, object> parameters)
        {
            LoggedEvents.Add(new LoggedEvent { Name = name, Value = value, Parameters = parameters });
            string line = "Facebook: " + name;
            if (value.HasValue)
            {
                line += " " + value.Value.ToString(CultureInfo.InvariantCulture);
            }
            if (parameters != null)
            {
                line += " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + Convert.ToString(p.Value, CultureInfo.InvariantCulture))) + "}";
            }
            Debug.Log(line);
        }
    }
}
