/*
 * Follows timed preparations. A tea placed in its cell brews, reporting the elapsed time to Wwise
 * every tenth of a second, and then turns ready. The oven takes a plate with food, slides its
 * shovel in, bakes the plate and slides back. A sprite animator cycles its frames, and particle
 * effects follow round start, pause and reset. BrewTea and CookDoner drive the teapot and the
 * doner the way a player would and return the item in the first cell of each slot; CookDoner
 * assumes a round is running. The log captured by Logged is parsed for Wwise time lines and post
 * lines.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class PreparingTests : KitchenTest
{
    /// <summary>
    /// The elapsed seconds reported to Wwise in the log, in order.
    /// </summary>
    static float[] TimesPassed(string log)
    {
        const string line = "Wwise: set time_passed = ";
        // The value after the prefix is parsed with the invariant culture, so a locale that writes
        // a decimal comma does not break the parse.
        return log.Split('\n').Where(l => l.StartsWith(line))
            .Select(l => float.Parse(l.Substring(line.Length), CultureInfo.InvariantCulture)).ToArray();
    }

    static int Count(string log, string text)
    {
        // Splitting on the text gives one more piece than there are matches, so a log without the
        // text gives 0.
        return log.Split(text).Length - 1;
    }

    static string SpriteOf(Component item)
    {
        return item.GetComponent<Image>().sprite.name;
    }

    TeaItem BrewTea()
    {
        Pointer.Down(k.Teapot);
        FrameLoop.Run(0.1f);
        return (TeaItem)ItemOn(k.TeaSlot.CellList[0]);
    }

    DragAndDropItem CookDoner()
    {
        // 12.2 s covers level 1's cooking time. The left swipe then turns the doner and the down
        // swipe cuts it into the doner slot.
        FrameLoop.Run(12.2f);
        Kitchen.Swipe(k.DonerSwipe, new Vector2(-200, 0));
        FrameLoop.Run(0.1f);
        Kitchen.Swipe(k.DonerSwipe, new Vector2(0, -200));
        FrameLoop.Run(0.1f);
        return ItemOn(k.DonerSlot.CellList[0]);
    }

    PlateCell PlateCellOf(DragAndDropItem plate)
    {
        return plate.RootTransform.GetComponentInChildren<PlateCell>();
    }

    [Fact]
    public void APlacedTeaBrewsLockedInTenthsAndComesOutPreparedAndFree()
    {
        TeaItem tea = null;
        string log = Logged(() =>
        {
            tea = BrewTea();
            FrameLoop.Run(1f);
        });
        GameObject steam = tea.transform.Find("Steam/SteamParticle").gameObject;
        // A brewing tea takes no pointer hits.
        Assert.False(Pointer.Hits(tea));
        Assert.True(steam.activeInHierarchy && steam.GetComponent<ParticleSystem>().isPlaying);
        Assert.Contains("post tea_brewing", log);
        float[] times = TimesPassed(log);
        Assert.Equal(10, times.Length);
        for (int i = 0; i < times.Length; i++)
        {
            // One second brings ten reports: 0.1, 0.2 and so on up to 1.0.
            Assert.Equal(0.1f * (i + 1), times[i], 3);
        }

        log = Logged(() =>
        {
            k.Controller.PauseGame();
            FrameLoop.Run(5f);
            k.Controller.ResumeGame();
            FrameLoop.Run(1.7f);
        });
        // Five paused seconds add nothing: the first report after resuming is 1.1.
        Assert.Equal(1.1f, TimesPassed(log)[0], 3);
        // Still unbrewed after 1.7 s more; the ready sprite comes 0.5 s later.
        Assert.Equal("tea", SpriteOf(tea));

        FrameLoop.Run(0.5f);
        Assert.Equal("tea_ready", SpriteOf(tea));
        Assert.False(steam.activeInHierarchy);
        Assert.False(tea.CheckPreparationAvailability());
        // The ready tea can be dragged and takes its in-hand sprite.
        Assert.True(Pointer.BeginDrag(tea));
        Assert.Equal("tea_ready_hand", SpriteOf(tea));
    }

    [Fact]
    public void ResetStopsAPreparationAndGarbageIsNeverPrepared()
    {
        TeaItem tea = BrewTea();
        string log = Logged(() =>
        {
            k.Controller.ResetGame();
            FrameLoop.Run(4f);
        });
        // Reset stops the reports and leaves the tea unbrewed.
        Assert.Empty(TimesPassed(log));
        Assert.Equal("tea", SpriteOf(tea));

        tea.RemoveTheItem();
        FoodTypeData garbageType = new FoodTypeData(FoodType_Part1.Garbage, FoodType_Part2.Tea);
        DragAndDropItem garbage = k.Controller.SpawnNewItem(Kitchen.Tea).GetComponentInChildren<DragAndDropItem>();
        garbage.CurrentTypeID = garbageType;
        PreparedItemCell cell = (PreparedItemCell)k.TeaSlot.CellList[0];
        // The cell is made to accept the garbage type, so placing succeeds, yet no preparation
        // starts.
        cell.acceptedFoodTypeDatas.Add(garbageType);
        log = Logged(() =>
        {
            Assert.True(cell.PlaceItem(garbage));
            FrameLoop.Run(4f);
        });
        Assert.Empty(TimesPassed(log));
        Assert.Equal("tea", SpriteOf(garbage));
    }

    [Fact]
    public void TheOvenBakesAPlateWithFoodWhileItsShovelSlidesInAndBack()
    {
        StartRound();
        TeaItem tea = BrewTea();
        DragAndDropItem doner = CookDoner();
        DragAndDropItem plate = ItemOn(k.PlateSource);
        Transform shovel = k.Oven.RootTransform;
        Kitchen.Drag(plate, k.Oven);
        // The oven refuses an empty plate.
        Assert.Null(ItemOn(k.Oven));

        Kitchen.Drag(tea, PlateCellOf(plate));
        string log = Logged(() =>
        {
            Kitchen.Drag(plate, k.Oven);
            FrameLoop.Run(0.2f);
            k.Controller.PauseGame();
            k.Controller.ResumeGame();
        });
        Assert.Same(plate, ItemOn(k.Oven));
        // 0.2 s in, the shovel is part of the way toward 170.
        Assert.InRange(shovel.localPosition.x, 60f, 110f);
        // A pause and resume during the slide still posts shovel_in only once.
        Assert.Equal(1, Count(log, "post shovel_in"));

        FrameLoop.Run(3.3f);
        Assert.Equal(new Vector3(170, 0, 0), shovel.localPosition);
        Assert.Equal("plate_raw", SpriteOf(plate));
        Kitchen.Drag(doner, PlateCellOf(plate));
        // Food is refused on a plate that is already in the oven, so the doner stays in its slot.
        Assert.Same(doner, ItemOn(k.DonerSlot.CellList[0]));

        log = Logged(() => FrameLoop.Run(1.2f));
        Assert.Equal("plate_baked", SpriteOf(plate));
        // About 4.7 s after the drop, the plate is baked and the shovel is back at zero.
        Assert.Equal(Vector3.zero, shovel.localPosition);
        Assert.Equal(1, Count(log, "post shovel_out"));
    }

    [Fact]
    public void AShovelThatRequiresAFullPlateTakesOnlyThatAndResetPutsItBack()
    {
        k.Oven.RequireFullIngredient = true;
        StartRound();
        TeaItem tea = BrewTea();
        DragAndDropItem doner = CookDoner();
        DragAndDropItem plate = ItemOn(k.PlateSource);
        // When a full plate is required, a lone tomato is refused, and so is a plate holding only
        // tea.
        Kitchen.Drag(ItemOn(k.TomatoSource), k.Oven);
        Kitchen.Drag(tea, PlateCellOf(plate));
        Kitchen.Drag(plate, k.Oven);
        Assert.Null(ItemOn(k.Oven));

        Kitchen.Drag(doner, PlateCellOf(plate));
        Kitchen.Drag(plate, k.Oven);
        Assert.Same(plate, ItemOn(k.Oven));

        FrameLoop.Run(1f);
        k.Controller.ResetGame();
        FrameLoop.Run(5f);
        // A reset during baking brings the shovel back and leaves the plate unbaked.
        Assert.Equal(Vector3.zero, k.Oven.RootTransform.localPosition);
        Assert.Equal("plate_raw", SpriteOf(plate));
    }

    [Fact]
    public void TheLavasAnimationCyclesItsFramesInRealTimeUntilStopped()
    {
        Image image = Kitchen.Add<Image>(k.Scene.transform, "Lavas");
        LavasAnimator lavas = image.gameObject.AddComponent<LavasAnimator>();
        lavas.rollFrames = new[] { Sprite.Create("a"), Sprite.Create("b"), Sprite.Create("c") };
        lavas.frameRate = 10;
        image.enabled = false;
        // The game is paused to show that the frames advance in real time.
        k.Controller.PauseGame();

        lavas.StartSpriteAnimation();
        Assert.True(image.enabled);
        string frames = image.sprite.name;
        for (int i = 0; i < 3; i++)
        {
            FrameLoop.Run(0.1f);
            frames += image.sprite.name;
        }
        // At 10 frames per second, each 0.1 s step moves one frame, wrapping from c back to a.
        Assert.Equal("abca", frames);

        lavas.StopSpriteAnimation();
        FrameLoop.Run(0.2f);
        Assert.False(image.enabled);
        // Stopping hides the image and resets it to the first frame.
        Assert.Equal("a", image.sprite.name);
    }

    [Fact]
    public void TheSmokeAndTheOvenFirePlayFromRoundStartAndHideWhilePausedOrReset()
    {
        GameObject smoke = k.Doner.transform.Find("Smoke/SmokeParticle").gameObject;
        GameObject fire = k.OvenSlot.transform.Find("Oven/Fire").gameObject;
        Assert.False(smoke.GetComponent<ParticleSystem>().isPlaying || fire.GetComponent<ParticleSystem>().isPlaying);

        StartRound();
        Assert.True(smoke.GetComponent<ParticleSystem>().isPlaying && fire.GetComponent<ParticleSystem>().isPlaying);
        k.Controller.PauseGame();
        // Pause and reset deactivate both effects; resume shows them again.
        Assert.False(smoke.activeSelf || fire.activeSelf);
        k.Controller.ResumeGame();
        Assert.True(smoke.activeSelf && fire.activeSelf);
        k.Controller.ResetGame();
        Assert.False(smoke.activeSelf || fire.activeSelf);
    }
}
