/*
 * Covers a round's stock and the drag-and-drop rules. Starting a round stocks each source from its
 * pool, and reset returns the items. A dragged item lands only on a holder that accepts its type,
 * stacks on an occupied cell, or goes back to where it came from. A tomato's tap status sets its
 * type and sprites, and board taps cut it after a number of taps set by the board's upgrade level.
 * Tutorial steps limit input to their own slot. Items lists every item under a cell's root,
 * Draggable picks the first unlocked one, and Spare adds a fresh cell of a given kind to the
 * scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class RoundTests : KitchenTest
{
    [Fact]
    public void RoundStartStocksEachSourceFromItsPoolAndResetGivesTheItemsBack()
    {
        int starts = 0;
        Action counted = () => starts++;
        // OnGameStart is static, so the handler is removed right after the start to keep it from
        // counting starts in later tests.
        GamePlayController.OnGameStart += counted;
        StartRound();
        GamePlayController.OnGameStart -= counted;
        Assert.Equal(1, starts);

        DragAndDropItem[] tomatoes = Items(k.TomatoSource);
        DragAndDropItem plate = Assert.Single(Items(k.PlateSource));
        // The tomato source holds two: the top one is draggable, and the one below is locked and
        // out of raycasts.
        Assert.Equal(2, tomatoes.Length);
        Assert.False(tomatoes[0].RaycastLock);
        Assert.True(tomatoes[1].RaycastLock);
        Assert.False(tomatoes[1].GetComponent<Image>().raycastTarget);

        k.Controller.ResetGame();
        Assert.Empty(Items(k.TomatoSource));
        Assert.Empty(Items(k.PlateSource));
        // Reset puts each item back under its pool on the controller and deactivates it.
        Assert.Same(k.Controller.transform.Find("Pool_Plate"), plate.RootTransform.parent);
        Assert.All(tomatoes, t => Assert.Same(k.Controller.transform.Find("Pool_Tomato"), t.RootTransform.parent));
        Assert.All(tomatoes, t => Assert.False(t.RootTransform.gameObject.activeSelf));

        StartRound();
        // The next start reuses the same objects in the same order.
        Assert.Equal(tomatoes, Items(k.TomatoSource));
        Assert.Equal(new[] { plate }, Items(k.PlateSource));
    }

    [Fact]
    public void ItemDraggedFromASourceLandsOnAHolderThatListsItsTypeAndTheSourceIsRestocked()
    {
        StartRound();
        DragAndDropItem tomato = ItemOn(k.TomatoSource);

        Assert.True(Pointer.BeginDrag(tomato));
        Assert.Equal("tomato_hand", SpriteOf(tomato));
        // The drop is delivered to the board before the drag ends, as a pointer release over the
        // board would deliver it.
        k.Board.OnDrop();
        Pointer.EndDrag(tomato);

        Assert.Same(k.Board.RootTransform, tomato.RootTransform.parent);
        // Before any tap the tomato's type is TappedTomato, and the board holds it at scale 1.2.
        Assert.Equal(Kitchen.TappedTomato, tomato.CurrentTypeID);
        Assert.Equal(1.2f, tomato.transform.localScale.x, 3);
        Assert.Equal("tomato_board", SpriteOf(tomato));
        DragAndDropItem[] stock = Items(k.TomatoSource);
        // The source is restocked to two, with exactly one draggable tomato, and neither is the
        // one taken.
        Assert.Equal(2, stock.Length);
        Assert.DoesNotContain(tomato, stock);
        Assert.Single(stock, t => !t.RaycastLock);
    }

    [Fact]
    public void RefusedOrMissedDropsSendTheItemBackWithItsSprite()
    {
        StartRound();
        DragAndDropItem tomato = ItemOn(k.TomatoSource);
        Kitchen.Drag(tomato, k.Board);
        ItemHolderCell donerHolder = Spare<ItemHolderCell>(DragAndDropCell.CellType.DragAndDrop);
        donerHolder.acceptedFoodTypeDatas = new List<FoodTypeData> { Kitchen.Doners };
        // A holder for doners, a drag-only cell and no cell at all each send the tomato back to
        // the board at zero offset with its board sprite.
        foreach (DragAndDropCell target in new[] { donerHolder, Spare<DragAndDropCell>(DragAndDropCell.CellType.DragOnly), null })
        {
            Kitchen.Drag(tomato, target);
            Assert.Same(k.Board.RootTransform, tomato.RootTransform.parent);
            Assert.Equal(Vector3.zero, tomato.RootTransform.localPosition);
            Assert.Equal("tomato_board", SpriteOf(tomato));
        }
    }

    [Fact]
    public void DropOnAnOccupiedCellStacksTheItemLockedAndHoverScalesTheHeldItem()
    {
        StartRound();
        DragAndDropItem held = ItemOn(k.TomatoSource);
        Kitchen.Drag(held, k.Board);
        DragAndDropItem first = Draggable(k.TomatoSource);
        DragAndDropCell spare = Spare<DragAndDropCell>(DragAndDropCell.CellType.DragAndDrop);

        Pointer.BeginDrag(first);
        k.Board.OnPointerEnter();
        // Hovering over the board while dragging scales the board's tomato by 1.1, from 1.2 to
        // 1.32, and leaving restores it.
        Assert.Equal(1.32f, held.transform.localScale.x, 3);
        k.Board.OnPointerExit();
        Assert.Equal(1.2f, held.transform.localScale.x, 3);
        // The first tomato is dropped on the empty spare cell.
        spare.OnDrop();
        Pointer.EndDrag(first);

        DragAndDropItem second = Draggable(k.TomatoSource);
        Kitchen.Drag(second, spare);
        // The second tomato is stacked under the first, locked and out of raycasts.
        Assert.Same(first.transform, second.RootTransform.parent);
        Assert.True(second.RaycastLock);
        Assert.False(second.GetComponent<Image>().raycastTarget);
    }

    [Fact]
    public void TapStatusDecidesTheTypeAndSpritesOfADrag()
    {
        StartRound();
        SpriteChangableItem tomato = (SpriteChangableItem)ItemOn(k.TomatoSource);
        TapBehaviour tap = tomato.GetComponent<TapBehaviour>();
        tap.OnHandBeforeTap = Sprite.Create("before_tap_hand");
        // Replacing the before-tap sprites shows that the tap status chooses which sprites are
        // used.
        tap.OnBoard = Sprite.Create("before_tap_board");

        Pointer.BeginDrag(tomato);
        Assert.Equal("before_tap_hand", SpriteOf(tomato));
        Assert.Equal(Kitchen.TappedTomato, tomato.CurrentTypeID);
        k.Board.OnDrop();
        Pointer.EndDrag(tomato);
        Assert.Equal("before_tap_board", SpriteOf(tomato));

        tap.enabled = false;
        // With the tap behaviour disabled, the type reads as the plain Tomato.
        Assert.Equal(Kitchen.Tomato, tomato.CurrentTypeID);
        tap.enabled = true;

        tap.SetStatus(TapBehaviour.Status.AFTER_TAP);
        Pointer.BeginDrag(tomato);
        // After a tap, the drag uses the sliced sprites and the plain Tomato type, and a plain
        // cell gives the plate sprite.
        Assert.Equal("tomato_slices_hand", SpriteOf(tomato));
        Assert.Equal(Kitchen.Tomato, tomato.CurrentTypeID);
        Spare<DragAndDropCell>(DragAndDropCell.CellType.DragAndDrop).OnDrop();
        Pointer.EndDrag(tomato);
        Assert.Equal("tomato_slices_plate", SpriteOf(tomato));

        // The tap start sound is posted on the tomato.
        Assert.Contains("Wwise: post other_veggie on Tomato", Logged(tap.PlayTapStartSound));
    }

    [Fact]
    public void TapsOnTheBoardCutTheTomatoAtTheTapCountOfTheBoardsLevel()
    {
        // The saved coins pay for the board upgrade below.
        SaveManager.SaveCoins(500);
        StartRound();
        // A tap on an empty board logs nothing.
        Assert.Empty(Logged(() => Pointer.Down(k.Board)));
        DragAndDropItem tomato = ItemOn(k.TomatoSource);
        Kitchen.Drag(tomato, k.Board);
        Kitchen.Drag(Draggable(k.TomatoSource), k.Board);
        // The occupied board refused the second tomato.
        Assert.Equal(new[] { tomato }, Items(k.Board));
        TapBehaviour tap = tomato.GetComponent<TapBehaviour>();

        Assert.Equal(new[] { "tomato_cut_1", "tomato_cut_2", "tomato_cut_2" },
            Enumerable.Range(0, 3).Select(i => { Assert.Equal(TapBehaviour.Status.BEFORE_TAP, tap.TapStatus); Pointer.Down(k.Board); return SpriteOf(tomato); }));
        Assert.Equal(TapBehaviour.Status.AFTER_TAP, tap.TapStatus);
        Assert.True(tomato.RootTransform.Find("TapEffect/Juice").GetComponent<ParticleSystem>().isPlaying);
        // A cut tomato ignores further taps.
        Assert.Empty(Logged(() => Pointer.Down(k.Board)));

        // Clicking the TapBoard_0 entry opens the info box with the board image, and its upgrade
        // button buys the next level.
        foreach (UpgradeObject button in k.UpgradeMenu.GetComponentsInChildren<UpgradeObject>().Where(b => b.GetUpgradeName() == "TapBoard_0"))
            button.GetComponent<Button>().onClick.Invoke();
        Transform infoBox = k.UpgradeMenu.transform.Find("UpgradeMenu/UpgradeWindow/InfoBox");
        Assert.Equal("board", infoBox.Find("Horizontal/UpgradeImage").GetComponent<Image>().sprite.name);
        infoBox.Find("ButtonHolder/UpgradeButton").GetComponent<Button>().onClick.Invoke();

        Kitchen.Drag(tomato, k.Bin);
        tomato = Draggable(k.TomatoSource);
        Kitchen.Drag(tomato, k.Board);
        tap = tomato.GetComponent<TapBehaviour>();
        DragAndDropItem dragged = Draggable(k.TomatoSource);
        Pointer.BeginDrag(dragged);
        // A tap made while another item is dragged does not cut the tomato.
        Pointer.Down(k.Board);
        Pointer.EndDrag(dragged);
        Assert.Equal("tomato_board", SpriteOf(tomato));
        Pointer.Down(k.Board);
        Assert.Equal(TapBehaviour.Status.BEFORE_TAP, tap.TapStatus);
        Pointer.Down(k.Board);
        // The upgraded board cuts in two taps instead of three.
        Assert.Equal(TapBehaviour.Status.AFTER_TAP, tap.TapStatus);
    }

    [Fact]
    public void TutorialStepLetsOnlyItsSlotTakeInputUntilTheAwaitedEvent()
    {
        StartRound();
        k.Tutorial.StartTutorialStep(Kitchen.TappedTomato, SlotType.TapBoard_0, TutorialEvent.ItemDropped);

        // Only the board, the step's own slot, is tutorialized. The source, the tea cell and the
        // teapot take no hits, and the doner swipe is disabled.
        Assert.Equal(new[] { k.Board.RootTransform.gameObject }, k.Tutorial.tutorializedObjects);
        Assert.True(Pointer.Hits(k.Board));
        Assert.False(Pointer.Hits(k.TomatoSource));
        Assert.False(Pointer.Hits(k.TeaSlot.CellList[0]));
        Assert.False(Pointer.Hits(k.Teapot));
        Assert.False(k.DonerSwipe.enabled);

        // The awaited drop ends the step and restores all input.
        Kitchen.Drag(ItemOn(k.TomatoSource), k.Board);

        Assert.Empty(k.Tutorial.tutorializedObjects);
        Assert.True(Pointer.Hits(k.TomatoSource));
        Assert.True(Pointer.Hits(k.TeaSlot.CellList[0]));
        Assert.True(Pointer.Hits(k.Teapot));
        Assert.True(k.DonerSwipe.enabled);
    }

    [Fact]
    public void MachineStepsKeepTheirOwnInputAndIgnoreOtherEvents()
    {
        StartRound();
        k.Tutorial.StartTutorialStep(Kitchen.Doners, SlotType.DonerSlot, TutorialEvent.Swiped);
        Assert.Contains(k.Doner.RootTransform.gameObject, k.Tutorial.tutorializedObjects);
        Assert.True(k.DonerSwipe.enabled);
        Assert.False(Pointer.Hits(k.Teapot));

        // The end of cooking is not the awaited event, so the step lasts until the left swipe.
        FrameLoop.Run(12.5f);
        Assert.Contains(k.Doner.RootTransform.gameObject, k.Tutorial.tutorializedObjects);
        Kitchen.Swipe(k.DonerSwipe, new Vector2(-200, 0));
        FrameLoop.Run(0.2f);
        Assert.Empty(k.Tutorial.tutorializedObjects);
        Assert.True(Pointer.Hits(k.Teapot));

        k.Tutorial.StartTutorialStep(Kitchen.Tea, SlotType.OneTapCell, TutorialEvent.CellTapped);
        Assert.Equal(new[] { k.Teapot.gameObject }, k.Tutorial.tutorializedObjects);
        // A tea step disables the doner swipe and frees it again once the teapot is tapped.
        Assert.False(k.DonerSwipe.enabled);
        Assert.True(Pointer.Down(k.Teapot));
        FrameLoop.Run(0.2f);
        Assert.Empty(k.Tutorial.tutorializedObjects);
        Assert.True(k.DonerSwipe.enabled);
    }

    static DragAndDropItem[] Items(Cell cell)
    {
        return cell.RootTransform.GetComponentsInChildren<DragAndDropItem>();
    }

    static DragAndDropItem Draggable(Cell cell)
    {
        // LINQ's First throws when the cell is empty or every item in it is locked.
        return Items(cell).First(item => !item.RaycastLock);
    }

    static string SpriteOf(DragAndDropItem item)
    {
        return item.GetComponent<Image>().sprite.name;
    }

    T Spare<T>(DragAndDropCell.CellType cellType) where T : DragAndDropCell
    {
        // Each call adds a new cell named Cell under an object in the scene named Spare followed
        // by the cell kind.
        T cell = Kitchen.Add<T>(k.Scene.transform, "Spare" + cellType + "/Cell");
        cell.cellType = cellType;
        return cell;
    }
}
