/*
 * Covers plates and the bin. Food dragged onto a plate cell goes into a location that lists its
 * type and takes a plate sprite; the plate signals once every entry is filled and sums its prices.
 * The plate holder and the bin each react to what is dropped on them. PlateOnHolder starts a round
 * and moves the source's plate onto the holder. Spawn takes a new item from the controller, and
 * Put reports through the item's new parent which location it landed in. Earnings are checked both
 * on the controller and on the animated coin text.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class PlateTests : KitchenTest
{
    [Fact]
    public void FoodOnAPlateTakesItsPlaceSpriteAndPriceUntilThePlateIsFull()
    {
        PlateCell plate = PlateOnHolder();
        int full = 0;
        plate.OnAllItemsPlaced.AddListener(() => full++);
        DragAndDropItem doner = Spawn(Kitchen.Doners), tea = Spawn(Kitchen.Tea);

        Assert.Equal("DonerPlace", Put(doner, plate).name);
        Assert.Equal("doner_plate", doner.GetComponent<Image>().sprite.name);
        // Placed food is locked and stops catching raycasts, so it cannot be dragged off the
        // plate.
        Assert.True(doner.RaycastLock);
        Assert.False(doner.GetComponent<Image>().raycastTarget);
        Assert.Equal(0, full);
        // The doner filled the tomato's Food entry too: the tea completes the plate.
        Assert.Equal("DrinkPlace", Put(tea, plate).name);
        Assert.Equal(1, full);
        Assert.Equal(3 + 10 + 4, plate.GetTotalPriceOfThePlate());

        // Hiding sets each placed item's alpha to 0 without removing the item.
        plate.HidePlacedItems();
        Assert.Equal(0f, doner.GetComponent<Image>().color.a);
        Assert.Equal(0f, tea.GetComponent<Image>().color.a);

        // Removing the plate sends its food back to the pools, deactivated.
        ItemOn(k.PlateHolder).RemoveTheItem();
        Assert.False(doner.RootTransform.gameObject.activeSelf);
        Assert.Equal("Pool_Doner", doner.RootTransform.parent.name);
        Assert.Equal("Pool_Tea", tea.RootTransform.parent.name);
    }

    [Fact]
    public void PlateRefusesUnlistedTypesTakenPlacesAndFoodOnceNothingIsLeft()
    {
        // A plate with two drink places: a non-Food type fills one entry at a time.
        Kitchen.Add<LocationHolder>(k.Controller.itemPrefabs[3].transform, "DrinkPlace2").acceptedTypeDatas
            = new List<FoodTypeData> { Kitchen.Tea };
        PlateCell plate = PlateOnHolder();

        // An untapped tomato's type is not listed on the plate.
        Assert.Null(Put(ItemOn(k.TomatoSource), plate));
        Assert.NotNull(Put(Spawn(Kitchen.Doners), plate));
        // The doner place is taken, so a second doner is refused.
        Assert.Null(Put(Spawn(Kitchen.Doners), plate));
        DragAndDropItem tomato = ItemOn(k.TomatoSource);
        tomato.GetComponent<TapBehaviour>().SetStatus(TapBehaviour.Status.AFTER_TAP);
        // The doner filled the tomato's Food entry, though the tomato's place is free.
        Assert.Null(Put(tomato, plate));
        Assert.Equal("DrinkPlace", Put(Spawn(Kitchen.Tea), plate).name);
        // After the first tea, one drink place is left.
        Assert.Equal(1, plate.GetRemainingItemCount());
        Assert.Equal("DrinkPlace2", Put(Spawn(Kitchen.Tea), plate).name);

        // The plate is full, so the tapped tomato is still refused.
        Assert.Null(Put(tomato, plate));
        // The second tea adds another 4 to the 17 of a plate with one doner and one tea.
        Assert.Equal(3 + 10 + 4 + 4, plate.GetTotalPriceOfThePlate());
    }

    [Fact]
    public void APlateOnACustomerDoesNotSignalItIsFull()
    {
        PlateCell plate = PlateOnHolder();
        int full = 0;
        plate.OnAllItemsPlaced.AddListener(() => full++);
        // Marking the plate as made for a customer order keeps OnAllItemsPlaced from firing even
        // when the plate fills.
        ItemOn(k.PlateHolder).CreatedInCustomerOrderJobs();

        Put(Spawn(Kitchen.Doners), plate);
        Put(Spawn(Kitchen.Tea), plate);

        Assert.Equal(0, plate.GetRemainingItemCount());
        Assert.Equal(0, full);
    }

    [Fact]
    public void ThePlateHolderTakesOnlyPlatesAndUnlocksThemOnTheirLastFood()
    {
        // An item of the plate type with no plate cell is refused.
        DragAndDropItem fake = Spawn(Kitchen.Doners);
        // The item carries the plate's type but has no PlateCell below it, and the holder refuses
        // it.
        fake.CurrentTypeID = Kitchen.Plate;
        Kitchen.Drag(fake, k.PlateHolder);
        Assert.Null(ItemOn(k.PlateHolder));

        PlateCell plate = PlateOnHolder();
        DragAndDropItem plateItem = ItemOn(k.PlateHolder);
        Assert.True(plateItem.RaycastLock);
        Put(Spawn(Kitchen.Doners), plate);
        Assert.True(plateItem.RaycastLock);
        Put(Spawn(Kitchen.Tea), plate);
        // The plate unlocks only when its last food arrives, and then it catches raycasts again.
        Assert.False(plateItem.RaycastLock);
        Assert.True(plateItem.GetComponent<Image>().raycastTarget);
    }

    [Fact]
    public void AnItemInTheBinGoesToItsPoolAndCostsHalfItsPriceCountedDown()
    {
        StartRound();
        k.Controller.TotalEarnings = 20;
        DragAndDropItem doner = Spawn(Kitchen.Doners);
        GameObject lid = k.Bin.RootTransform.Find("GarbageOpened").gameObject;
        string log = Logged(() =>
        {
            Pointer.BeginDrag(doner);
            k.Bin.OnPointerEnter();
            // A second enter while the lid is open posts no second open sound.
            k.Bin.OnPointerEnter();
            Assert.True(lid.activeSelf);
            k.Bin.OnPointerExit();
            Assert.False(lid.activeSelf);
            Pointer.EndDrag(doner);
        });
        Assert.Single(Regex.Matches(log, "post garbage_can_open"));
        Assert.Single(Regex.Matches(log, "post garbage_can_close"));

        Kitchen.Drag(doner, k.Bin);

        Assert.False(doner.RootTransform.gameObject.activeSelf);
        Assert.Equal("Pool_Doner", doner.RootTransform.parent.name);
        // Binning an item increments the dispose achievement counter.
        Assert.Equal(1, PlayerPrefs.GetInt("Achievement_dispose"));
        // 20 minus half the doner's price, which is 5, gives 15; the label shows -5.
        Assert.Equal(15, k.Controller.TotalEarnings);
        Assert.Equal("-5", k.TrashText.text);
        FrameLoop.Run(0.5f);
        // The coin text counts down over about a second: 0.5 s in it shows a value between 16 and
        // 19, and 1.05 s in it reads 15.
        Assert.InRange(int.Parse(k.Menu.totalInGameCoinText.text), 16, 19);
        FrameLoop.Run(0.55f);
        Assert.Equal("15", k.Menu.totalInGameCoinText.text);
    }

    [Fact]
    public void ARawTomatoInTheBinCostsHalfItsPriceAndComesBackAtTheScaleOfANewCopy()
    {
        StartRound();
        k.Controller.TotalEarnings = 20;
        DragAndDropItem tomato = ItemOn(k.TomatoSource);
        Kitchen.Drag(tomato, k.Board);
        // The board enlarges the tomato to 1.2.
        Assert.Equal(1.2f, tomato.transform.localScale.x, 3);

        Kitchen.Drag(tomato, k.Bin);

        Assert.Equal("-1", k.TrashText.text);
        Assert.Equal(19, k.Controller.TotalEarnings);
        // The next tomato spawned is the binned one, back at scale 1.
        Assert.Same(tomato, Spawn(Kitchen.Tomato));
        Assert.Equal(1f, tomato.transform.localScale.x);
    }

    [Fact]
    public void APlateInTheBinCostsAThirdOfItsTotalAndEarningsStopAtZero()
    {
        PlateCell plate = PlateOnHolder();
        DragAndDropItem doner = Spawn(Kitchen.Doners);
        Put(doner, plate);
        Put(Spawn(Kitchen.Tea), plate);
        k.Controller.TotalEarnings = 3;

        Kitchen.Drag(ItemOn(k.PlateHolder), k.Bin);
        FrameLoop.Run(1.1f);

        // The plate holds a doner and a tea, a total of 17. A third of that, about 5.67, shows as
        // -6, and 3 minus it stops at 0 instead of going negative.
        Assert.Equal("-6", k.TrashText.text);
        Assert.Equal(0, k.Controller.TotalEarnings);
        Assert.Equal("0", k.Menu.totalInGameCoinText.text);
        Assert.False(doner.RootTransform.gameObject.activeSelf);
        // After 1.1 s the bin's open lid is hidden again.
        Assert.False(k.Bin.RootTransform.Find("GarbageOpened").gameObject.activeSelf);
    }

    PlateCell PlateOnHolder()
    {
        StartRound();
        Kitchen.Drag(ItemOn(k.PlateSource), k.PlateHolder);
        // The plate cell sits below the plate item's root.
        return ItemOn(k.PlateHolder).RootTransform.GetComponentInChildren<PlateCell>();
    }

    DragAndDropItem Spawn(FoodTypeData type)
    {
        return k.Controller.SpawnNewItem(type).GetComponentInChildren<DragAndDropItem>();
    }

    /// <summary>
    /// Drags the item onto the plate; the location it landed in, or null.
    /// </summary>
    static LocationHolder Put(DragAndDropItem item, PlateCell plate)
    {
        Kitchen.Drag(item, plate);
        // A refused item returns to a parent with no LocationHolder, and then this returns null.
        return item.RootTransform.parent.GetComponent<LocationHolder>();
    }
}
