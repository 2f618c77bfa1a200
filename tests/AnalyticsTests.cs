using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Facebook.Unity;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class AnalyticsTests : KitchenTest
{
    static readonly System.Reflection.FieldInfo[] Subscriptions = typeof(GarnorexAnalytics).GetFields();

    /// <summary>
    /// The events the stand-ins got since the last call, by service; empties the records.
    /// </summary>
    static string Sent()
    {
        string sent = string.Join(" ", AppsFlyer.TrackedEvents.Select(e => "af:" + e.Key)
            .Concat(FirebaseAnalytics.LoggedEvents.Select(e => "fir:" + e.Key))
            .Concat(FB.LoggedEvents.Select(e => "fb:" + e.Name)));
        AppsFlyer.TrackedEvents.Clear();
        FirebaseAnalytics.LoggedEvents.Clear();
        FB.LoggedEvents.Clear();
        return sent;
    }

    static string Af(int i)
    {
        return string.Join(" ", AppsFlyer.TrackedEvents[i].Value.Select(p => p.Key + "=" + p.Value));
    }

    static string Fir(int i)
    {
        return string.Join(" ", FirebaseAnalytics.LoggedEvents[i].Value.Select(p => p.ToString()));
    }

    /// <summary>
    /// Empties every GarnorexAnalytics delegate and gives back what they held.
    /// </summary>
    static object[] Unsubscribe()
    {
        object[] saved = Subscriptions.Select(f => f.GetValue(null)).ToArray();
        Array.ForEach(Subscriptions, f => f.SetValue(null, null));
        return saved;
    }

    static void Restore(object[] saved)
    {
        for (int i = 0; i < saved.Length; i++)
        {
            Subscriptions[i].SetValue(null, saved[i]);
        }
    }

    static Dictionary<string, double> Numbers(string key, double value)
    {
        return new Dictionary<string, double> { { key, value } };
    }

    static Dictionary<string, string> Strings(string key, string value)
    {
        return new Dictionary<string, string> { { key, value } };
    }

    [Fact]
    public void TheStartersInitEachServiceOncePerRun()
    {
        GameObject manager = k.Controller.gameObject;
        UnityEngine.Object.Destroy(manager.GetComponent<GarnorexAppsFlyer>());
        UnityEngine.Object.Destroy(manager.GetComponent<GarnorexFacebook>());
        UnityEngine.Object.Destroy(manager.GetComponent<GarnorexFirebase>());
        manager.AddComponent<GarnorexAppsFlyer>();
        manager.AddComponent<GarnorexFacebook>();
        manager.AddComponent<GarnorexFirebase>();
        Kitchen.Build();
        FrameLoop.Step();

        Assert.Equal(1, AppsFlyer.InitCount);
        Assert.Equal("YOUR_APPSFLYER_DEV_KEY", AppsFlyer.DevKey);
        Assert.Equal("YOUR_APP_ID", AppsFlyer.AppId);
        Assert.Equal("Application Activated", FB.LoggedEvents[1].Parameters[AppEventParameterName.Description]);
        Assert.Equal("fb:ActivateApp fb:fb_mobile_activate_app fb:ActivateApp fb:fb_mobile_activate_app", Sent());
        GarnorexAnalytics.LogFinancialCustomEvent("Level", "Map01", 5);
        Assert.Equal("af:Level fir:Level fb:Level_Main", Sent());

        // The SDK's first init, as at the start of a run: its callback subscribes the adapter.
        object[] saved = Unsubscribe();
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        try
        {
            typeof(FB).GetProperty("IsInitialized").SetValue(null, false);
            Console.SetOut(log);
            manager.AddComponent<GarnorexFacebook>();
            FrameLoop.Step();
            Assert.Contains("Facebook SDK is initialized", log.ToString());
            Assert.Equal("fb:ActivateApp fb:fb_mobile_activate_app", Sent());
            GarnorexAnalytics.LogFinancialCustomEvent("Level", "Map01", 5);
            Assert.Equal("fb:Level_Main", Sent());
        }
        finally
        {
            Console.SetOut(console);
            Restore(saved);
        }
    }

    [Fact]
    public void EachEventGoesOnlyToTheServicesThatTakeIt()
    {
        GarnorexAnalytics.LogAdEvent(GarnorexAnalytics.AdCondition.Ad_Rewarded, Numbers("revenue", 2), Strings("network", "unity"));
        Assert.Equal("network=unity revenue=2", Af(0));
        Assert.Equal("af:Ad_Rewarded", Sent());

        GarnorexAnalytics.LogCustomEvent("Level", "Map01", 3, Numbers("coins", 5), Strings("Map_ID", "Map01"));
        Assert.Equal("item_name=Map01 value=3 coins=5 Map_ID=Map01", Fir(0));
        Assert.Equal(5f, FB.LoggedEvents[1].Value);
        Assert.Equal("Map01", FB.LoggedEvents[1].Parameters["Map_ID"]);
        Assert.Equal("fir:Level fb:Level_Main fb:Level_coins", Sent());

        GarnorexAnalytics.LogFinancialCustomEvent("Level", "Map01", 3, Numbers("coins", 5));
        Assert.Equal("af_description=Map01 af_value=3 coins=5", Af(0));
        Assert.Equal("af:Level fir:Level fb:Level_Main fb:Level_coins", Sent());

        GarnorexAnalytics.LogEarnVirtualCurrency("Order", "Map01", "Coin", 0);
        GarnorexAnalytics.LogSpendVirtualCurrency("Order", "Map01", "Coin", 0);
        GarnorexAnalytics.LogEarnVirtualCurrency("Order", "Map01", "Coin", 4);
        Assert.Equal("item_category=Order item_name=Map01 virtual_currency_name=Coin value=4", Fir(0));
        Assert.Equal("fir:earn_virtual_currency fb:Earn_Virtual_Currency", Sent());

        // On a locale with a decimal comma the price still goes with a point.
        CultureInfo culture = CultureInfo.CurrentCulture, comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        CultureInfo.CurrentCulture = comma;
        GarnorexAnalytics.LogInAppPurchaseIOS("Gems", "Pack", "t1", "USD", "2024-05-01", "Purchased", 2.5f, "r");
        CultureInfo.CurrentCulture = culture;
        GarnorexAnalytics.LogInAppPurchaseAndroid("Gems", "Pack", "t1", "USD", "2024-05-01", "Purchased", 2, "r");
        Assert.Equal("2.5", AppsFlyer.TrackedEvents[0].Value["af_price"]);
        Assert.Equal("IOS", AppsFlyer.TrackedEvents[0].Value["Platform"]);
        Assert.Equal("Android", AppsFlyer.TrackedEvents[1].Value["Platform"]);
        Assert.StartsWith("item_category=Gems item_name=Pack currency=USD value=2.5 transaction_id=t1 start_date=2024-05-01", Fir(0));
        Assert.Equal("USD", FB.LoggedEvents[0].Parameters[AppEventParameterName.Currency]);
        Assert.Equal("af:af_purchase af:af_purchase fir:add_to_cart fir:add_to_cart"
            + " fb:fb_mobile_purchase fb:In_App_Purchase fb:fb_mobile_purchase fb:In_App_Purchase", Sent());

        object[] saved = Unsubscribe();
        try
        {
            GarnorexAnalytics.LogAdEvent(GarnorexAnalytics.AdCondition.Ad_Click);
            GarnorexAnalytics.LogFinancialCustomEvent("Level", "Map01", 3);
            Assert.Equal("", Sent());
        }
        finally
        {
            Restore(saved);
        }
    }

    [Fact]
    public void AnUpgradeAndTheLighthouseSendTheirEventsAndErrorsGoNowhere()
    {
        SaveManager.SaveCoins(1000);
        UpgradeObject doner = k.UpgradeMenu.GetComponentsInChildren<UpgradeObject>().First(u => u.GetUpgradeName() == "DonerSlot");
        doner.GetComponent<Button>().onClick.Invoke();
        k.UpgradeMenu.transform.Find("UpgradeMenu/UpgradeWindow/InfoBox/ButtonHolder/UpgradeButton").GetComponent<Button>().onClick.Invoke();

        Assert.Equal("item_category=Upgrade_Slot item_name=Map01 virtual_currency_name=Coin value=100", Fir(0));
        Assert.StartsWith("item_name=DonerSlot value=1 Upgrade_To_Level=2 Coin=100 Diamond=0", Fir(1));
        Assert.EndsWith("Map_ID=Map01", Fir(1));
        Assert.Equal(100f, FB.LoggedEvents[0].Value);
        Assert.Equal("DonerSlot", FB.LoggedEvents[1].Parameters[AppEventParameterName.Description]);
        Assert.Equal("fir:spend_virtual_currency fir:Object_Upg fb:Spend_Virtual_Currency fb:Object_Upg_Main"
            + " fb:Object_Upg_Upgrade_To_Level fb:Object_Upg_Coin fb:Object_Upg_Diamond"
            + " fb:Object_Upg_Item_Upgrades_B4 fb:Object_Upg_Slot_Upgrades_B4", Sent());

        Pointer.Down(k.LightHouse);
        Pointer.Down(k.LightHouse);
        Assert.Equal("item_name=LightHouse value=1", Fir(0));
        Assert.Equal("fir:Surprise fb:Surprise_Main", Sent());

        GarnorexAnalytics.LogCustomError(GarnorexAnalytics.ErrorSeverity.Error, "broken");
        Assert.Equal("", Sent());
    }
}
