// Stand-in for Firebase Analytics (Firebase.Analytics): sends nothing; records each event in
// FirebaseAnalytics.LoggedEvents, in order, and writes it to Debug.Log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Firebase.Analytics
{
    /// <summary>A named event parameter: a string or a double.</summary>
    public class Parameter
    {
        /// <summary>The parameter's name.</summary>
        public string Name { get; private set; }

        /// <summary>The value: a string or a double.</summary>
        public object Value { get; private set; }

        public Parameter(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public Parameter(string name, double value)
        {
            Name = name;
            Value = value;
        }

        /// <summary>"name=value"; a double that came from a float is written as that float.</summary>
        public override string ToString()
        {
            object shown = Value is double d && (double)(float)d == d ? (object)(float)d : Value;
            return Name + "=" + Convert.ToString(shown, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>Logs analytics events; records instead of sending.</summary>
    public static class FirebaseAnalytics
    {
        public const string EventAddToCart = "add_to_cart";
        public const string EventEarnVirtualCurrency = "earn_virtual_currency";
        public const string EventSpendVirtualCurrency = "spend_virtual_currency";
        public const string ParameterItemCategory = "item_category";
        public const string ParameterItemName = "item_name";
        public const string ParameterCurrency = "currency";
        public const string ParameterValue = "value";
        public const string ParameterTransactionId = "transaction_id";
        public const string ParameterStartDate = "start_date";
        public const string ParameterVirtualCurrencyName = "virtual_currency_name";

        /// <summary>Every event logged so far, in order: its name and its parameters.</summary>
        public static readonly List<KeyValuePair<string, Parameter[]>> LoggedEvents = new List<KeyValuePair<string, Parameter[]>>();

        /// <summary>Records an event with its parameters.</summary>
        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Parameter[] copy = parameters == null ? new Parameter[0] : (Parameter[])parameters.Clone();
            LoggedEvents.Add(new KeyValuePair<string, Parameter[]>(name, copy));
            Debug.Log("Firebase: " + name + string.Concat(copy.Select(p => " " + p)));
        }
    }
}
