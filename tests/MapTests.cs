/*
 * Checks the map screen's popups and labels, the lock marks on map items and the lighthouse's
 * flare taps, reading each back through child paths under the map's transform. Buy and Info are
 * the path prefixes of the buy popup's and the info popup's containers. Shown and Text look up a
 * child by such a path and read its active flag or its label.
 */
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MapTests : KitchenTest
{
    const string Buy = "BuyPopup/LevelWindow/MapInfoContainer/";
    const string Info = "InfoPopup/MapInfoContainer/HorizontalContainer/";

    [Fact]
    public void MapPopupsShowTheNamedWindowThePricesAndTheExperienceNeeded()
    {
        Assert.False(Shown("BuyPopup") || Shown("ComingSoonPopup"));
        k.Map.ListMemberActivator("ComingSoonPopup");
        Assert.True(Shown("ComingSoonPopup") && !Shown("BuyPopup"));
        k.Map.ListMemberActivator("BuyPopup");
        Assert.True(Shown("BuyPopup") && !Shown("ComingSoonPopup"));
        // A name that matches no popup hides both popups rather than keeping the last one shown.
        k.Map.ListMemberActivator("NoSuchPopup");
        Assert.False(Shown("BuyPopup") || Shown("ComingSoonPopup"));

        k.Map.CoinCost = 300;
        k.Map.SetPriceOfMap();
        Assert.True(Shown(Buy + "BuyButton/PriceInfoContainer/Coin"));
        Assert.Equal("300", Text(Buy + "BuyButton/PriceInfoContainer/Coin/PriceInfoText"));
        Assert.False(Shown(Buy + "BuyButton/PriceInfoContainer/Diamond"));
        // With the coin cost at zero, the coin container is hidden and the diamond price is shown
        // instead.
        k.Map.CoinCost = 0;
        k.Map.DiamondCost = 5;
        k.Map.SetPriceOfMap();
        Assert.False(Shown(Buy + "BuyButton/PriceInfoContainer/Coin"));
        Assert.Equal("5", Text(Buy + "BuyButton/PriceInfoContainer/Diamond/PriceInfoText"));

        k.Map.SetLevelRequiredText(5);
        // The fresh kitchen falls short of level 5, so the experience notice takes the buy
        // button's place.
        k.Map.ShowBuyButton(k.Map.HasPlayerEnoughExperienceForMap(5));
        Assert.Equal("XP 5", Text(Buy + "ExperienceRequired/XPText"));
        Assert.True(Shown(Buy + "ExperienceRequired"));
        Assert.False(Shown(Buy + "BuyButton"));
    }

    [Fact]
    public void TheBuyButtonShowsOnceTheSavedExperienceReachesTheMap()
    {
        // The kitchen is rebuilt the same way the base constructor builds it, after the saved
        // level is set, so the map reads 5 when its Start runs.
        FrameLoop.Clear();
        PlayerPrefs.SetInt("ExperienceLevel", 5);
        k = Kitchen.Build();
        FrameLoop.Step();

        // Level 6 is beyond the saved 5, while 5 itself is enough.
        Assert.False(k.Map.HasPlayerEnoughExperienceForMap(6));
        k.Map.ShowBuyButton(k.Map.HasPlayerEnoughExperienceForMap(5));
        Assert.True(Shown(Buy + "BuyButton"));
        Assert.False(Shown(Buy + "ExperienceRequired"));
    }

    [Fact]
    public void EnablingTheMapShowsServedAndStarBarsAndDisablingClearsThem()
    {
        // The values are set while the map is inactive, so enabling it is what draws them.
        k.Map.gameObject.SetActive(false);
        k.Map.NumberOfCustomerServed = 7;
        k.Map.CollectedStarCountForLevels = new[] { 1, 2, 0, 4 };
        k.Map.gameObject.SetActive(true);

        Assert.Equal("7", Text(Info + "Customers/NumberOfCustomersText"));
        for (int i = 0; i < 4; i++)
        {
            string bar = Info + "NumberOfCompletedStars/Bar" + i;
            int stars = k.Map.CollectedStarCountForLevels[i];
            // Each bar is three units tall per star: the 4 stars of the last level give a height
            // of 12.
            Assert.Equal(stars * 3f, ((RectTransform)k.Map.transform.Find(bar)).sizeDelta.y);
            Assert.Equal(stars.ToString(), Text(bar + "/Count"));
        }

        Image completion = k.Map.transform.Find(Info + "LevelCompleted/BarContainer/Bar").GetComponent<Image>();
        completion.fillAmount = 0.5f;
        // Disabling the map zeroes the served count, the completion fill and its percentage text.
        k.Map.gameObject.SetActive(false);
        Assert.Equal(0, k.Map.NumberOfCustomerServed);
        Assert.Equal(0f, completion.fillAmount);
        Assert.Equal("0 %", Text(Info + "LevelCompleted/CompletedNumberText"));
    }

    [Fact]
    public void TheMapLockShowsOneMarkAndSkipsAbsentOnes()
    {
        // Only one of the three marks is active at a time.
        Assert.Equal("Unlock", Marks(k.MapLock));
        k.MapLock.LockTheItem();
        Assert.Equal("Lock", Marks(k.MapLock));
        k.MapLock.SetCompletedTheItem();
        Assert.Equal("Done", Marks(k.MapLock));
        k.MapLock.UnlockTheItem();
        Assert.Equal("Unlock", Marks(k.MapLock));

        // A holder with only a Done child shows no mark until it is completed; its missing Lock
        // and Unlock children are skipped without error.
        Kitchen.Node(k.Scene.transform, "DoneOnly/Done");
        LockHolder doneOnly = k.Scene.transform.Find("DoneOnly").gameObject.AddComponent<LockHolder>();
        Assert.Equal("", Marks(doneOnly));
        doneOnly.SetCompletedTheItem();
        Assert.Equal("Done", Marks(doneOnly));
    }

    [Fact]
    public void EachLighthouseTapSwitchesTheFlaresAndOnlyTheFirstIsReported()
    {
        Image first = k.LightHouse.transform.Find("FlareArray/Flare0").GetComponent<Image>();
        Image second = k.LightHouse.transform.Find("FlareArray/Flare1").GetComponent<Image>();
        Assert.True(first.enabled && !second.enabled);

        // Each tap flips which of the two flares is enabled.
        Pointer.Down(k.LightHouse);
        Assert.True(!first.enabled && second.enabled);
        Pointer.Down(k.LightHouse);
        Assert.True(first.enabled && !second.enabled);

        // After two taps, each analytics service holds only one event.
        KeyValuePair<string, Parameter[]> firebase = Assert.Single(FirebaseAnalytics.LoggedEvents);
        Assert.Equal("Surprise", firebase.Key);
        Assert.Contains(firebase.Value, p => p.Name == FirebaseAnalytics.ParameterItemName && (string)p.Value == "LightHouse");
        Assert.Equal("Surprise_Main", Assert.Single(FB.LoggedEvents).Name);
    }

    bool Shown(string path)
    {
        return k.Map.transform.Find(path).gameObject.activeSelf;
    }

    string Text(string path)
    {
        return k.Map.transform.Find(path).GetComponent<Text>().text;
    }

    /// <summary>
    /// Joins the names of the Lock, Unlock and Done children that exist and are active, in that
    /// order; an empty string means no mark is shown.
    /// </summary>
    static string Marks(LockHolder holder)
    {
        return string.Join(",", new[] { "Lock", "Unlock", "Done" }
            .Where(n => holder.transform.Find(n) != null && holder.transform.Find(n).gameObject.activeSelf));
    }
}
