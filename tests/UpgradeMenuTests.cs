/*
 * Tests the kitchen's upgrade menu by walking its UI hierarchy: helpers read each scroll entry's
 * name, lit stars, selection marker and button state, read text and visibility inside the info
 * box, and click the info box's upgrade button. Rebuild writes Map01's upgrade levels and star
 * counts, builds a new kitchen and steps one frame. The tests check the listing order and prices,
 * purchases and their saved effects, popups when funds fall short, resetting, reopening after new
 * levels, and how the last unlocked level is found.
 */
using System.Linq;
using Facebook.Unity;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UpgradeMenuTests : KitchenTest
{
    Transform Content => k.UpgradeMenu.transform.Find("UpgradeMenu/UpgradeWindow/Scroll/Content");

    Transform InfoBox => k.UpgradeMenu.transform.Find("UpgradeMenu/UpgradeWindow/InfoBox");

    UpgradeObject Upgrade(int index) => Content.GetChild(index).GetComponent<UpgradeObject>();

    /// <summary>
    /// Uses activeInHierarchy, so an element also counts as hidden when one of its parents is
    /// inactive; LitStars and Selected check only the element's own activeSelf flag.
    /// </summary>
    bool Shown(string path) => InfoBox.Find(path).gameObject.activeInHierarchy;

    string Text(string path) => InfoBox.Find(path).GetComponent<Text>().text;

    /// <summary>
    /// Counts which of Star0 to Star2 have an active StarActive child, so the result is always
    /// between 0 and 3.
    /// </summary>
    int LitStars(int index) => Enumerable.Range(0, 3)
        .Count(s => Content.GetChild(index).Find("StarGroup/Star" + s + "/StarActive").gameObject.activeSelf);

    /// <summary>
    /// Returns the index of every entry whose Selected marker is on; the tests expect exactly one.
    /// </summary>
    int[] Selected() => Enumerable.Range(0, Content.childCount)
        .Where(i => Content.GetChild(i).Find("Selected").gameObject.activeSelf).ToArray();

    bool[] Interactable() => Enumerable.Range(0, Content.childCount)
        .Select(i => Upgrade(i).GetComponent<Button>().interactable).ToArray();

    /// <summary>
    /// Makes a 40-level record and writes the given star counts over its first levels; with no
    /// arguments, the constructor's defaults are left unchanged.
    /// </summary>
    static LevelUnlockInfo Stars(params int[] stars)
    {
        LevelUnlockInfo info = new LevelUnlockInfo(40);
        stars.CopyTo(info.LevelStars, 0);
        return info;
    }

    /// <summary>
    /// Saves the map's levels and stars, then builds the kitchen again and lets the menu select.
    /// </summary>
    void Rebuild(UpgradeInfo upgrades, LevelUnlockInfo stars)
    {
        FrameLoop.Clear();
        // Both saves must come before Kitchen.Build, because the tests rely on the new kitchen
        // showing these values.
        SaveManager.SaveMapUpgradeInfo("Map01", upgrades);
        SaveManager.SaveLevelUnlockInfo("Map01", stars);
        k = Kitchen.Build();
        FrameLoop.Step();
        // Drops events logged during setup, so a later empty or exact event check sees only what
        // the test itself triggers.
        FirebaseAnalytics.LoggedEvents.Clear();
    }

    void Press()
    {
        InfoBox.Find("ButtonHolder/UpgradeButton").GetComponent<Button>().onClick.Invoke();
    }

    [Fact]
    public void TheMenuListsTheUpgradesByUnlockLevelAndSelectsTheFurthestOpen()
    {
        // With no saved progress, the first four entries are open and the furthest of them,
        // TapBoard_0 at index 3, is selected; its box shows a tap count going from 3 to 2, a slot
        // count of x3 and a coin-only price of 60.
        Assert.Equal(new[] { "Doner", "DonerSlot", "Tomato", "TapBoard_0", "Tea", "TeaSlot", "Plate", "OvenSlot" },
            Enumerable.Range(0, Content.childCount).Select(i => Upgrade(i).GetUpgradeName()));
        Assert.Equal(new[] { true, true, true, true, false, false, false, false }, Interactable());
        Assert.Equal(new[] { 3 }, Selected());
        Assert.Equal(0, LitStars(3));
        Assert.Equal("Tap Count", Text("UpgradeInfoArea/FirstInfo/Header"));
        Assert.Equal("3", Text("UpgradeInfoArea/FirstInfo/Current/Value"));
        Assert.Equal("2", Text("UpgradeInfoArea/FirstInfo/Next/Value"));
        Assert.False(Shown("UpgradeInfoArea/SecondInfo"));
        Assert.True(Shown("Horizontal/SlotNumberText"));
        Assert.Equal("x3", Text("Horizontal/SlotNumberText"));
        Assert.True(Shown("ButtonHolder/UpgradeButton"));
        Assert.Equal("60", Text("ButtonHolder/UpgradeButton/PriceInfoArea/Coin/Price"));
        Assert.False(Shown("ButtonHolder/UpgradeButton/PriceInfoArea/Diamond"));
        Assert.False(Shown("CompletedCheckImage"));
    }

    [Fact]
    public void SavedLevelsLightStarsShowDiamondPricesAndTheCompletedMark()
    {
        UpgradeInfo upgrades = new UpgradeInfo();
        upgrades.UpgradeValues["Doner"] = 3;
        upgrades.UpgradeValues["OvenSlot"] = 4;
        // Doner at level 3, OvenSlot at level 4 and three one-star levels open all eight entries;
        // the last entry, OvenSlot, shows 3 lit stars, the completed mark and no upgrade button.
        Rebuild(upgrades, Stars(1, 1, 1));

        Assert.All(Interactable(), Assert.True);
        Assert.Equal(new[] { 7 }, Selected());
        Assert.Equal(3, LitStars(7));
        Assert.False(Shown("ButtonHolder/UpgradeButton"));
        Assert.True(Shown("CompletedCheckImage"));
        Assert.True(Shown("Horizontal/FinalUpgradeNotifier"));
        Assert.False(Shown("Horizontal/SlotNumberText"));
        Assert.False(Shown("UpgradeInfoArea/FirstInfo/Next"));
        Assert.Equal("1", Text("UpgradeInfoArea/SecondInfo/Current/Value"));

        // Selecting Doner at level 3 shows 2 lit stars, which matches stars being one less than
        // the level (OvenSlot 4 gives 3, DonerSlot 2 gives 1); its next price needs both 200 coins
        // and 5 diamonds.
        Upgrade(0).GetComponent<Button>().onClick.Invoke();

        Assert.Equal(2, LitStars(0));
        Assert.Equal("Price", Text("UpgradeInfoArea/FirstInfo/Header"));
        Assert.Equal("14", Text("UpgradeInfoArea/FirstInfo/Current/Value"));
        Assert.False(Shown("UpgradeInfoArea/SecondInfo"));
        Assert.False(Shown("CompletedCheckImage"));
        Assert.Equal("200", Text("ButtonHolder/UpgradeButton/PriceInfoArea/Coin/Price"));
        Assert.Equal("5", Text("ButtonHolder/UpgradeButton/PriceInfoArea/Diamond/Price"));
    }

    [Fact]
    public void BuyingAnUpgradeRaisesAndSavesItsLevelTakesTheMoneyAndTakesEffect()
    {
        // The DonerSlot upgrade costs 100 coins and no diamonds, so 150 coins leave 50 and the 3
        // diamonds stay.
        SaveManager.SaveCoins(150);
        SaveManager.SaveDiamonds(3);
        Upgrade(1).GetComponent<Button>().onClick.Invoke();
        Press();

        Assert.Equal(2, SaveManager.LoadMapUpgradeInfo("Map01").UpgradeValues["DonerSlot"]);
        Assert.Equal(50, SaveManager.GetCoins());
        Assert.Equal(3, SaveManager.GetDiamonds());
        MapInfo mapInfo = SaveManager.LoadMapInfo("Map01", "main");
        Assert.Equal(1, mapInfo.UpgradedSlotCount);
        Assert.Equal(100, mapInfo.SpentCoinsToSlotUpgrade);
        Assert.Equal(new[] { "spend_virtual_currency", "Object_Upg" }, FirebaseAnalytics.LoggedEvents.Select(e => e.Key));
        // The Upgrade_To_Level value is cast to double before it is compared with 2.
        Assert.Contains(FirebaseAnalytics.LoggedEvents[1].Value, p => p.Name == "Upgrade_To_Level" && (double)p.Value == 2);
        Assert.Contains(FB.LoggedEvents, e => e.Name == "Spend_Virtual_Currency" && e.Value == 100);
        Assert.Contains(FB.LoggedEvents, e => e.Name == "Object_Upg_Main");
        Assert.Equal(1, LitStars(1));
        // At slot level 2, two of the slot's cells are active.
        Assert.Equal(2, k.DonerSlot.CellList.Count(c => c.gameObject.activeSelf));
        Assert.Equal("200", Text("ButtonHolder/UpgradeButton/PriceInfoArea/Coin/Price"));

        // The next level costs 200 coins and only 50 are left, so the no-coins popup opens and the
        // saved level and coins stay unchanged.
        Press();

        Assert.True(k.MenuSystem.transform.Find("NoCoinsPopupMenu").gameObject.activeSelf);
        Assert.Equal(2, SaveManager.LoadMapUpgradeInfo("Map01").UpgradeValues["DonerSlot"]);
        Assert.Equal(50, SaveManager.GetCoins());
    }

    [Fact]
    public void CoinsWithoutEnoughDiamondsShowTheDiamondPopupAndChangeNothing()
    {
        UpgradeInfo upgrades = new UpgradeInfo();
        upgrades.UpgradeValues["Doner"] = 3;
        // Doner's next level costs 200 coins and 5 diamonds; 500 coins with only 4 diamonds opens
        // the diamond popup, not the coin popup, and nothing is spent, saved or logged.
        Rebuild(upgrades, Stars());
        SaveManager.SaveCoins(500);
        SaveManager.SaveDiamonds(4);
        Upgrade(0).GetComponent<Button>().onClick.Invoke();
        Press();

        Assert.True(k.MenuSystem.transform.Find("NoDiamondPopupMenu").gameObject.activeSelf);
        Assert.False(k.MenuSystem.transform.Find("NoCoinsPopupMenu").gameObject.activeSelf);
        Assert.Equal(3, SaveManager.LoadMapUpgradeInfo("Map01").UpgradeValues["Doner"]);
        Assert.Equal(500, SaveManager.GetCoins());
        Assert.Equal(4, SaveManager.GetDiamonds());
        Assert.Empty(FirebaseAnalytics.LoggedEvents);
    }

    [Fact]
    public void ResettingTheUpgradesSavesEveryOneAtLevelOneInTheCurrentMap()
    {
        UpgradeInfo upgrades = new UpgradeInfo();
        upgrades.UpgradeValues["Doner"] = 3;
        upgrades.UpgradeValues["OvenSlot"] = 4;
        SaveManager.SaveMapUpgradeInfo("Map01", upgrades);
        SaveManager.SaveMapUpgradeInfo("Map02", upgrades);
        // Both maps hold the same levels, so the Map01 check shows the reset changes only the map
        // whose mapID is active.
        k.Controller.mapID = 2;

        k.UpgradeMenu.ResetTheUpgrades();

        Assert.Equal(3, SaveManager.LoadMapUpgradeInfo("Map01").UpgradeValues["Doner"]);
        UpgradeInfo saved = SaveManager.LoadMapUpgradeInfo("Map02");
        Assert.Equal(upgrades.UpgradeValues.Keys, saved.UpgradeValues.Keys);
        Assert.All(saved.UpgradeValues.Values, level => Assert.Equal(1, level));
    }

    [Fact]
    public void ReopeningTheMenuOpensTheUpgradesOfNewLevelsWithAShineAndScrollsToThem()
    {
        // Saving a star on level 0 and then turning the window off and on again opens Tea and
        // TeaSlot (indices 4 and 5); two particle systems play, one for each newly opened entry.
        FrameLoop.Run(1f);
        Transform particles = k.Scene.transform.Find("Particles");
        SaveManager.SaveLevelUnlockInfo("Map01", Stars(1));

        k.UpgradeWindow.gameObject.SetActive(false);
        k.UpgradeWindow.gameObject.SetActive(true);

        Assert.Equal(new[] { true, true, true, true, true, true, false, false }, Interactable());
        Assert.Equal(2, particles.GetComponentsInChildren<ParticleSystem>().Count(p => p.isPlaying));
        // Right after reopening the content sits at 375; after 0.65 seconds it has scrolled to 625
        // and the selection has moved to index 5.
        Assert.Equal(375f, Content.localPosition.y);

        FrameLoop.Run(0.65f);

        Assert.Equal(new[] { 5 }, Selected());
        Assert.Equal(625f, Content.localPosition.y);
    }

    [Fact]
    public void TheLastUnlockedLevelIsTheFirstWithoutAStar()
    {
        Assert.Equal(0, k.Data.GetLastUnlockedLevelId());
        // The level with no star at index 2 comes before the starred index 3, so the result is 2;
        // with all 40 starred, the result is 39, the last index.
        SaveManager.SaveLevelUnlockInfo("Map01", Stars(3, 1, 0, 2));
        Assert.Equal(2, k.Data.GetLastUnlockedLevelId());
        SaveManager.SaveLevelUnlockInfo("Map01", Stars(Enumerable.Repeat(1, 40).ToArray()));
        Assert.Equal(39, k.Data.GetLastUnlockedLevelId());

        try
        {
            // The constructor reads these flags: with them on, a 20-level record starts with 18
            // one-star levels and two empty ones, so the last unlocked level is 18.
            TesterOptions.IsTestActive = true;
            TesterOptions.UnlockTheLevels = true;
            LevelUnlockInfo unlocked = new LevelUnlockInfo(20);

            Assert.Equal(Enumerable.Repeat(1, 18).Concat(new[] { 0, 0 }), unlocked.LevelStars);
            SaveManager.SaveLevelUnlockInfo("Map01", unlocked);
            Assert.Equal(18, k.Data.GetLastUnlockedLevelId());
        }
        finally
        {
            // Turning the flags off in finally keeps later tests on the default constructor
            // behaviour even when an assertion fails.
            TesterOptions.IsTestActive = false;
            TesterOptions.UnlockTheLevels = false;
        }
    }
}
