/*
 * Exercises the tap and swipe machines in the shared kitchen. Teapot taps fill tea slot cells, and
 * doner swipes turn the cooked meat and cut it into the doner slot. Upgrade levels set how many
 * cells or flames are active and how long each preparation takes. Each input helper then steps the
 * frame loop 0.1 s, so the machine's timed reaction has run before the asserts. Sound posts are
 * read from the captured log.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class MachineTests : KitchenTest
{
    /// <summary>
    /// Both are 200-unit swipes; the short-swipe test shows that 30 units is too short for the
    /// doner to react.
    /// </summary>
    static readonly Vector2 Left = new Vector2(-200, 0), Down = new Vector2(0, -200);

    /// <summary>
    /// Presses the teapot, then runs 0.1 s so the new tea has landed before the caller checks the
    /// slot.
    /// </summary>
    void Tap()
    {
        Pointer.Down(k.Teapot);
        FrameLoop.Run(0.1f);
    }

    void Swipe(Vector2 distance)
    {
        Kitchen.Swipe(k.DonerSwipe, distance);
        FrameLoop.Run(0.1f);
    }

    /// <summary>
    /// Counts the slot's cells that hold an item, whether the cell is active or not.
    /// </summary>
    static int Filled(SlotUpgrader slot)
    {
        return slot.CellList.Count(c => ItemOn(c) != null);
    }

    static bool[] Active(GameObject[] objects)
    {
        return objects.Select(o => o.activeSelf).ToArray();
    }

    bool FireOn
    {
        get { return k.Doner.FireAnimator.GetBool("isFireOn"); }
    }

    [Fact]
    public void ATapFillsTheLastFreeActiveCellThroughItsHolderOneAtATime()
    {
        // Level 3 activates the first three of the four tea cells.
        k.Data.UpgradeInfo.UpgradeValues["TeaSlot"] = 3;
        k.TeaSlot.ArrangeMachineActivations();

        // The second pointer down comes within the wait and is dropped.
        Pointer.Down(k.Teapot);
        Tap();
        // Two presses brought only one tea. It lands in cell 2, the last active cell, and stays
        // raycast-locked while it brews.
        Assert.Equal(1, Filled(k.TeaSlot));
        Assert.True(ItemOn(k.TeaSlot.CellList[2]).RaycastLock);

        Tap();
        Assert.NotNull(ItemOn(k.TeaSlot.CellList[1]));

        // No tea while a tomato is in hand.
        StartRound();
        DragAndDropItem tomato = ItemOn(k.TomatoSource);
        Pointer.BeginDrag(tomato);
        Tap();
        Pointer.EndDrag(tomato);
        // Still two: the tap made while the tomato was being dragged added nothing.
        Assert.Equal(2, Filled(k.TeaSlot));

        Tap();
        Tap();
        Assert.Equal(3, Filled(k.TeaSlot));
        // The tap at the line before last filled cell 0, the last free active cell. The final tap
        // found no free active cell, and inactive cell 3 stays empty.
        Assert.Null(ItemOn(k.TeaSlot.CellList[3]));
    }

    [Fact]
    public void AnUpgradeActivatesThePaidCellsAndGivesThemTheLevelsTime()
    {
        GameObject[] cells = k.TeaSlot.CellList.Select(c => c.gameObject).ToArray();
        Assert.Equal(new[] { true, false, false, false }, Active(cells));

        k.Data.UpgradeInfo.UpgradeValues["TeaSlot"] = 3;
        k.Controller.ChangePrefabsOfUpgradable("TeaSlot");
        Assert.Equal(new[] { true, true, true, false }, Active(cells));

        Tap();
        PreparedItem tea = (PreparedItem)ItemOn(k.TeaSlot.CellList[2]);
        // The tap already ran 0.1 s, so the tea is still brewing 1.9 s after the press and is done
        // by 2.4 s; level 3's brewing time lies between the two.
        FrameLoop.Run(1.8f);
        Assert.True(tea.CheckPreparationAvailability());
        FrameLoop.Run(0.5f);
        Assert.False(tea.CheckPreparationAvailability());

        bool noMultiplier;
        // Going by these asserts, the tea slot's upgrade sprite comes with a multiplier and the
        // oven's comes without one.
        Assert.Equal("teapot", k.Controller.UpgradeSpriteGetter(SlotType.TeaSlot, out noMultiplier).name);
        Assert.False(noMultiplier);
        Assert.Equal("oven", k.Controller.UpgradeSpriteGetter(SlotType.OvenSlot, out noMultiplier).name);
        Assert.True(noMultiplier);
    }

    [Fact]
    public void TheDonerCooksThenASwipeLeftTurnsItAndASwipeDownFillsEveryFreeCell()
    {
        // At level 1 one flame of three is shown; at level 2, two.
        GameObject[] flames = k.Doner.FireUpgradeSlots.Select(f => f.Slot).ToArray();
        Assert.Equal(new[] { true, false, false }, Active(flames));
        k.Data.UpgradeInfo.UpgradeValues["DonerSlot"] = 2;
        k.Controller.ChangePrefabsOfUpgradable("DonerSlot");
        Assert.Equal(new[] { true, true, false }, Active(flames));

        string log = Logged(() =>
        {
            StartRound();
            // StartRound already ran 0.1 s, so 9.9 s have passed, which is still under level 2's
            // 10 s.
            FrameLoop.Run(9.8f);
        });
        Assert.True(FireOn);
        Assert.Contains("post doner_cooking", log);

        // Level 2 cooks 10 s; then a tap or a cut before the turn gives nothing.
        log = Logged(() =>
        {
            // This brings the round to 10.1 s, just past the cooking time.
            FrameLoop.Run(0.2f);
            Pointer.Down(k.Doner);
            Swipe(Down);
        });
        Assert.False(FireOn);
        Assert.Contains("post doner_ready", log);
        Assert.Equal(0, Filled(k.DonerSlot));

        // A second swipe down during the cut starts no second cut.
        log = Logged(() =>
        {
            Swipe(Left);
            // No frame step follows this down swipe, so the next one arrives while the cut is
            // still running.
            Kitchen.Swipe(k.DonerSwipe, Down);
            Swipe(Down);
        });
        Assert.Contains("post turn", log);
        Assert.Single(Regex.Matches(log, "post cut"));
        Assert.Single(Regex.Matches(log, "post doner_cooking"));
        // The single cut filled two cells, and a new round of cooking began with the fire back on.
        Assert.Equal(2, Filled(k.DonerSlot));
        Assert.True(FireOn);
    }

    [Fact]
    public void PauseHoldsTheDonerCookingAndResetTurnsTheMachineOff()
    {
        StartRound();
        string log = Logged(() =>
        {
            k.Controller.PauseGame();
            // 13 paused seconds exceed the cooking time, yet the fire is still on afterwards.
            FrameLoop.Run(13f);
        });
        Assert.Contains("stop doner_cooking", log);
        Assert.True(FireOn);
        k.Controller.ResumeGame();
        // After resuming, 12 more seconds finish the cooking.
        FrameLoop.Run(12f);
        Assert.False(FireOn);

        StartRound();
        FrameLoop.Run(5f);
        log = Logged(() =>
        {
            k.Controller.ResetGame();
            // After the reset, 13 s pass and swipes follow, yet nothing is posted and nothing is
            // cut.
            FrameLoop.Run(13f);
            Swipe(Left);
            Swipe(Down);
        });
        Assert.False(FireOn);
        Assert.Contains("stop doner_cooking", log);
        Assert.DoesNotContain("post", log);
        Assert.Equal(0, Filled(k.DonerSlot));
    }

    [Fact]
    public void ShortSwipesAndSwipesDuringAnotherSlotsTutorialAreIgnored()
    {
        StartRound();
        // 12.2 s into the round the doner is done cooking, so only the tea tutorial step stops
        // these swipes.
        FrameLoop.Run(12.1f);
        k.Tutorial.StartTutorialStep(Kitchen.Tea, SlotType.OneTapCell, TutorialEvent.CellTapped);
        Swipe(Left);
        Swipe(Down);
        Assert.Equal(0, Filled(k.DonerSlot));

        // Tapping the teapot ends the tea tutorial step and frees the swipe.
        Tap();
        // A 30-unit left swipe does not turn the doner, so the full down swipe after it cuts
        // nothing.
        Swipe(new Vector2(-30, 0));
        Swipe(Down);
        Assert.Equal(0, Filled(k.DonerSlot));
        Swipe(Left);
        // After a full left turn, a 30-unit down swipe is also too short to cut.
        Swipe(new Vector2(0, -30));
        Assert.Equal(0, Filled(k.DonerSlot));
        Swipe(Down);
        Assert.Equal(1, Filled(k.DonerSlot));
    }
}
