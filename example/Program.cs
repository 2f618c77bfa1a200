/*
 * Plays one scripted round on a built kitchen and prints each result to the console. Main seeds
 * coins and diamonds, builds the scene and steps a frame. Each Step block then feeds input through
 * Pointer or Kitchen.Drag and Swipe and advances time with FrameLoop.Run before printing. Items
 * are found with Top, and the tomato, tea, doner and plate found early are reused later, so the
 * steps depend on their order: the plate is filled before the oven and baked before the bin.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The start: builds the kitchen and plays one short round through the frame loop and input,
/// printing what each step did.
/// </summary>
public static class Program
{
    public static int Main()
    {
        // A saved game with money to spend in the upgrade menu.
        SaveManager.SaveCoins(500);
        // Saved before Build, so these values are in place when the scene wakes.
        SaveManager.SaveDiamonds(10);

        Kitchen k = Kitchen.Build();
        // One frame after activation, so every Start has run before the round.
        FrameLoop.Step();

        Step("Round start");
        k.Controller.StartGame();
        FrameLoop.Run(0.1f);
        // Taken before the drag; this same object is later tapped, dropped on the plate and
        // checked again.
        DragAndDropItem tomato = Top(k.TomatoSource.RootTransform);
        Print("tomato source holds", k.TomatoSource.RootTransform.GetComponentsInChildren<DragAndDropItem>().Length + " items");

        Step("Drag a tomato to the board");
        Kitchen.Drag(tomato, k.Board);
        Print("board holds", Describe(Top(k.Board.RootTransform)));
        // Prints True when the unlimited source has an item again after the one taken.
        Print("tomato source restocked", (Top(k.TomatoSource.RootTransform) != null).ToString());

        Step("Tap the tomato on the board until it is cut");
        TapBehaviour tomatoTaps = tomato.GetComponent<TapBehaviour>();
        // At most five taps, stopping as soon as TapStatus leaves BEFORE_TAP.
        for (int taps = 0; taps < 5 && tomatoTaps.TapStatus == TapBehaviour.Status.BEFORE_TAP; taps++)
        {
            Pointer.Down(k.Board);
            Print("after a tap", Describe(tomato) + ", " + tomatoTaps.TapStatus);
        }

        Step("Tap the teapot, the tea brews in its cell");
        Pointer.Down(k.Teapot);
        FrameLoop.Run(0.2f);
        // The tea is read from the first tea cell 0.2 s after the tap, then read again after 3.5 s
        // more.
        DragAndDropItem tea = Top(k.TeaSlot.CellList[0].RootTransform);
        Print("tea cell holds", Describe(tea));
        FrameLoop.Run(3.5f);
        Print("after brewing", Describe(tea));

        Step("The doner machine cooks, turns and is cut");
        // 12.5 s of cooking before the left swipe turns the meat and the down swipe cuts it, with
        // 0.2 s after each.
        FrameLoop.Run(12.5f);
        Kitchen.Swipe(k.DonerSwipe, new Vector2(-200, 0));
        FrameLoop.Run(0.2f);
        Kitchen.Swipe(k.DonerSwipe, new Vector2(0, -200));
        FrameLoop.Run(0.2f);
        DragAndDropItem doner = Top(k.DonerSlot.CellList[0].RootTransform);
        Print("doner cell holds", Describe(doner));

        Step("A plate on the plate holder takes the doner and the tea, not the cut tomato");
        Kitchen.Drag(Top(k.PlateSource.RootTransform), k.PlateHolder);
        DragAndDropItem plateItem = Top(k.PlateHolder.RootTransform);
        // The plate cell shares the plate item's root, so it is found from the item's
        // RootTransform.
        PlateCell plate = plateItem.RootTransform.GetComponentInChildren<PlateCell>();
        Print("plate locked", plateItem.RaycastLock.ToString());
        Kitchen.Drag(doner, plate);
        // The doner fills every Food entry of the plate, so the tomato goes back to the board.
        Kitchen.Drag(tomato, plate);
        // True when the tomato's root is back under the board.
        Print("tomato back on the board", (tomato.RootTransform.parent == k.Board.RootTransform) + ", " + Describe(tomato));
        Kitchen.Drag(tea, plate);
        Print("plate", plate.placedItems.Count + " foods, total price " + plate.GetTotalPriceOfThePlate() + ", locked " + plateItem.RaycastLock);

        Step("The oven bakes the plate");
        // The shovel position is printed 0.5 s in and again after 4.5 s more.
        Kitchen.Drag(plateItem, k.Oven);
        FrameLoop.Run(0.5f);
        Print("shovel in at", k.Oven.RootTransform.localPosition.ToString());
        FrameLoop.Run(4.5f);
        Print("after baking", Describe(plateItem) + ", shovel at " + k.Oven.RootTransform.localPosition);

        Step("The baked plate goes to the bin");
        // Set just before binning the plate, so the printed earnings show any change the bin
        // makes.
        k.Controller.TotalEarnings = 20;
        Kitchen.Drag(plateItem, k.Bin);
        FrameLoop.Run(1.1f);
        Print("earnings", k.Controller.TotalEarnings + ", charge shown " + k.TrashText.text + ", coin display " + k.Menu.totalInGameCoinText.text);

        Step("Upgrade the doner slot");
        // Selects the DonerSlot upgrade by clicking its UpgradeObject button; the upgrade button
        // below then buys it.
        foreach (UpgradeObject button in k.UpgradeMenu.GetComponentsInChildren<UpgradeObject>())
        {
            if (button.GetUpgradeName() == "DonerSlot")
                button.GetComponent<Button>().onClick.Invoke();
        }
        Button upgradeButton = k.UpgradeMenu.transform.Find("UpgradeMenu/UpgradeWindow/InfoBox/ButtonHolder/UpgradeButton").GetComponent<Button>();
        upgradeButton.onClick.Invoke();
        // Counts the doner cells whose own active flag is set.
        Print("doner slot level", k.Data.UpgradeInfo.UpgradeValues["DonerSlot"] + ", active doner cells "
            + Array.FindAll(k.DonerSlot.CellList, c => c.gameObject.activeSelf).Length + ", coins left " + SaveManager.GetCoins());

        Step("The map popup");
        // 300 coins and no diamonds, against the 500 coins saved at the start minus what the
        // upgrade spent.
        k.Map.CoinCost = 300;
        k.Map.DiamondCost = 0;
        k.Map.SetPriceOfMap();
        k.Map.SetLevelRequiredText(5);
        // The buy button is shown only when HasPlayerEnoughExperienceForMap(5) is true.
        k.Map.ShowBuyButton(k.Map.HasPlayerEnoughExperienceForMap(5));
        k.Map.ListMemberActivator("BuyPopup");
        Transform buyPopup = k.Map.transform.Find("BuyPopup");
        Print("buy popup shown", buyPopup.gameObject.activeSelf + ", buy button shown "
            + buyPopup.Find("LevelWindow/MapInfoContainer/BuyButton").gameObject.activeSelf + ", "
            + buyPopup.Find("LevelWindow/MapInfoContainer/ExperienceRequired/XPText").GetComponent<Text>().text);

        Step("Round reset");
        k.Controller.ResetGame();
        FrameLoop.Step();
        // After the reset and one frame, the tomato source is counted again.
        Print("tomato source holds", k.TomatoSource.RootTransform.GetComponentsInChildren<DragAndDropItem>().Length + " items");
        return 0;
    }

    static DragAndDropItem Top(Transform root)
    {
        // GetComponentInChildren checks the root itself first, then its children depth first,
        // skipping inactive objects.
        return root.GetComponentInChildren<DragAndDropItem>();
    }

    static string Describe(DragAndDropItem item)
    {
        if (item == null)
            return "nothing";
        return item.name + " (" + item.CurrentTypeID.foodTypePart1 + "/" + item.CurrentTypeID.foodTypePart2 + ") showing "
            + item.GetComponent<Image>().sprite.name + ", scale " + item.transform.localScale.x.ToString("0.##");
    }

    static void Step(string title)
    {
        Console.WriteLine();
        Console.WriteLine("== " + title);
    }

    static void Print(string what, string value)
    {
        Console.WriteLine("   " + what + ": " + value);
    }
}
