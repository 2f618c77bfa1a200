/*
 * Assembles a whole playable kitchen in code: game managers, item prefabs, ingredient sources,
 * cooking slots, the plate holder and bin, the upgrade menu and the map screen. It keeps the parts
 * a driver needs in public fields. Build makes one root GameObject and keeps it inactive while
 * BuildManagers, BuildCells, BuildUpgradeMenu and BuildMap add and configure components, then
 * activates it so the components wake with their values already set. Node and Add create any
 * missing path of GameObjects, Cell puts each cell one level below its named node so that node
 * becomes the cell's root, and Prefab keeps templates under inactive holders outside the scene.
 * Drag and Swipe replay pointer input through Pointer so a driver can play the scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// The host's part: builds the kitchen scene, the upgrade menu and the map screen in code, as the
/// scene and prefab files would, with the inspector values and event wiring. The scene root stays
/// inactive while it is built and is then shown, so every Awake sees its inspector values.
/// </summary>
public class Kitchen
{
    /// <summary>
    /// Root of the built hierarchy; every node the builders make under scene ends up below it,
    /// while prefab holders stay outside it.
    /// </summary>
    public GameObject Scene;
    /// <summary>
    /// Controller, Data and Tutorial are components on the same GameManager object.
    /// </summary>
    public GamePlayController Controller;
    public DataManager Data;
    public GameTutorialManager Tutorial;
    public MenuManager Menu;
    public MenuSystem MenuSystem;

    /// <summary>
    /// Each cell field holds the cell component itself; the node named in its path, such as
    /// Counter/TomatoSource, becomes its RootTransform once it wakes.
    /// </summary>
    public IngredientCell TomatoSource, PlateSource;
    public TapBoardCell Board;
    public OneTapCell Teapot;
    /// <summary>
    /// Slot upgraders whose CellList holds the cells of that slot: four for tea and doner, and only
    /// the shovel for the oven.
    /// </summary>
    public SlotUpgrader TeaSlot, DonerSlot, OvenSlot;
    public DonerMachine Doner;
    /// <summary>
    /// Listener on the doner machine's SwipeArea, wired to the machine's cut and turn handlers.
    /// </summary>
    public SwipeListener DonerSwipe;
    public OvenShovelCell Oven;
    public PlateLockCell PlateHolder;
    public GarbageCell Bin;
    public Text TrashText;

    public UpgradeMenu UpgradeMenu;
    public OnEnableChecker UpgradeWindow;
    public MapInfoSetter Map;
    public LockHolder MapLock;
    public LightHouseEffect LightHouse;

    /// <summary>
    /// Shared food types: Tomato and TappedTomato both name the Tomato part and differ only in the
    /// first part, Food against Tap, and the board's accepted list names only TappedTomato.
    /// </summary>
    public static FoodTypeData Tomato = new FoodTypeData(FoodType_Part1.Food, FoodType_Part2.Tomato);
    public static FoodTypeData TappedTomato = new FoodTypeData(FoodType_Part1.Tap, FoodType_Part2.Tomato);
    public static FoodTypeData Doners = new FoodTypeData(FoodType_Part1.Food, FoodType_Part2.Doner);
    public static FoodTypeData Tea = new FoodTypeData(FoodType_Part1.Drink, FoodType_Part2.Tea);
    public static FoodTypeData Plate = new FoodTypeData(FoodType_Part1.BurnablePlate, FoodType_Part2.Plate);

    /// <summary>
    /// Builds and shows the scene; run a frame afterwards so every Start has run.
    /// </summary>
    public static Kitchen Build()
    {
        Kitchen k = new Kitchen();
        k.Scene = new GameObject("Scene");
        // Deactivated before any component is added, so no Awake or OnEnable runs until the
        // builders below have set every field.
        k.Scene.SetActive(false);
        Transform scene = k.Scene.transform;

        // Each builder reads only the fields of k it sets itself, and their top-level nodes have
        // distinct names, so the four do not depend on each other's order.
        BuildManagers(k, scene);
        BuildCells(k, scene);
        BuildUpgradeMenu(k, scene);
        BuildMap(k, scene);

        // Activating wakes the components added above, for example Cell.Awake storing each cell
        // node's parent as its RootTransform.
        k.Scene.SetActive(true);
        return k;
    }

    #region Managers

    static void BuildManagers(Kitchen k, Transform scene)
    {
        // One GameObject carries the controller, the data and the tutorial, along with six further
        // managers that get no fields set here.
        GameObject manager = Node(scene, "GameManager");
        k.Controller = manager.AddComponent<GamePlayController>();
        // Added after GamePlayController, the order DataManager relies on to find
        // GamePlayController.Instance in its Awake.
        k.Data = manager.AddComponent<DataManager>();
        k.Tutorial = manager.AddComponent<GameTutorialManager>();
        manager.AddComponent<SoundManagerWwise>();
        // AchievementUpdateHelper finds this instance through FindObjectOfType; without it upgrade
        // stars are not counted.
        manager.AddComponent<AchievementManager>();
        manager.AddComponent<TopMenuManager>();
        manager.AddComponent<GarnorexAppsFlyer>();
        manager.AddComponent<GarnorexFacebook>();
        manager.AddComponent<GarnorexFirebase>();

        ParticleManager particles = Add<ParticleManager>(scene, "Particles");
        // The particle template lives on a prefab node outside the scene, so activating the root
        // does not wake it.
        particles.StarShineParticle = Prefab("StarShine").AddComponent<ParticleSystem>();

        k.Menu = Add<MenuManager>(scene, "Menu");
        k.Menu.ParticleManager = particles;
        // Node reuses the Menu object made just above, so the coin text is a child of the
        // MenuManager's object.
        k.Menu.totalInGameCoinText = Add<Text>(scene, "Menu/CoinText");
        k.MenuSystem = Add<MenuSystem>(scene, "Popups");
        // Both popups start hidden under the MenuSystem's object.
        Node(scene, "Popups/NoCoinsPopupMenu").SetActive(false);
        Node(scene, "Popups/NoDiamondPopupMenu").SetActive(false);

        k.Controller.DataManager = k.Data;
        k.Controller.TutorialManager = k.Tutorial;
        k.Controller.MenuManager = k.Menu;
        k.Controller.MenuSystem = k.MenuSystem;
        // The list holds each prefab's root, not its item, in the order tomato, doner, tea, plate.
        k.Controller.itemPrefabs = new List<GameObject> { TomatoPrefab(), DonerPrefab(), TeaPrefab(), PlatePrefab() };
    }

    #endregion

    #region Item Prefabs

    static GameObject TomatoPrefab()
    {
        // The root is the active child of an inactive holder, so the item below it does not wake
        // as a template.
        GameObject root = Prefab("TomatoRoot");
        // Item puts the item on a Tomato child, sets its type to Tomato and sets its Image sprite
        // to tomato, the lowercased name.
        SpriteChangableItem tomato = Item<SpriteChangableItem>(root, "Tomato", Tomato);
        tomato.inHandSprite = Sprite("tomato_hand");
        tomato.readyToServeSprite = Sprite("tomato_board");
        tomato.additionalServeSprites = new[] { Sprite("tomato_plate") };
        // TapBehaviour gets a sprite for each stage of cutting: whole in hand, on the board, the
        // two cut frames, slices on a plate and slices in hand.
        TapBehaviour tap = tomato.gameObject.AddComponent<TapBehaviour>();
        tap.OnBoard = Sprite("tomato_board");
        tap.OnPlate = Sprite("tomato_slices_plate");
        tap.OnHandBeforeTap = Sprite("tomato_hand");
        tap.OnHandAfterTap = Sprite("tomato_slices_hand");
        tap.OnBoardSprites = new[] { Sprite("tomato_cut_1"), Sprite("tomato_cut_2") };
        // The juice effect sits under the root as a sibling of the tomato item, not under the
        // item.
        Add<ParticleSystem>(root.transform, "TapEffect/Juice");
        return root;
    }

    static GameObject DonerPrefab()
    {
        GameObject root = Prefab("DonerRoot");
        // The doner has only hand, served and plate sprites, with no tap or cooking stages.
        SpriteChangableItem doner = Item<SpriteChangableItem>(root, "Doner", Doners);
        doner.inHandSprite = Sprite("doner_hand");
        doner.readyToServeSprite = Sprite("doner_served");
        doner.additionalServeSprites = new[] { Sprite("doner_plate") };
        return root;
    }

    static GameObject TeaPrefab()
    {
        GameObject root = Prefab("TeaRoot");
        TeaItem tea = Item<TeaItem>(root, "Tea", Tea);
        tea.inHandSprite = Sprite("tea_hand");
        tea.readyToServeSprite = Sprite("tea_served");
        // Besides hand and served sprites, tea gets separate sprites for before and after it is
        // prepared, including a prepared one for the hand.
        tea.beforePreparedSprite = Sprite("tea_brewing");
        tea.preparedSprite = Sprite("tea_ready");
        tea.preparedInHandSprite = Sprite("tea_ready_hand");
        Add<ParticleAnimator>(tea.transform, "Steam");
        Add<ParticleSystem>(tea.transform, "Steam/SteamParticle");
        // The Cooking child shows two frames at frameRate 10.
        CookingSpriteAnimator cooking = Add<Image>(tea.transform, "Cooking").gameObject.AddComponent<CookingSpriteAnimator>();
        cooking.rollFrames = new[] { Sprite("tea_cooking_1"), Sprite("tea_cooking_2") };
        cooking.frameRate = 10;
        // Sounds makes tea_brewing the preparation effect and tea_ready the prepared one; place is
        // only created as a child.
        tea.soundEffectHolder = Sounds(tea.transform, "tea_brewing", "tea_ready", "place");
        return root;
    }

    static GameObject PlatePrefab()
    {
        GameObject root = Prefab("PlateRoot");
        // The plate's ready-to-serve and prepared sprites are the same baked sprite; raw is set as
        // the sprite before it is prepared.
        PreparedItem plate = Item<PreparedItem>(root, "Plate", Plate);
        plate.inHandSprite = Sprite("plate_hand");
        plate.readyToServeSprite = Sprite("plate_baked");
        plate.beforePreparedSprite = Sprite("plate_raw");
        plate.preparedSprite = Sprite("plate_baked");
        plate.preparedInHandSprite = Sprite("plate_baked_hand");
        // The PlateCell sits on its own child of the root, so after waking its RootTransform is
        // the plate root that also holds the plate item; Program drops foods onto this cell.
        PlateCell plateCell = Add<PlateCell>(root.transform, "PlateCell");
        plateCell.cellType = DragAndDropCell.CellType.DropOnly;
        // One place per food, each accepting a single type; the doner place has sprite index 0,
        // the other two -1.
        Place(root, "DonerPlace", Doners, 0);
        Place(root, "TomatoPlace", Tomato, -1);
        Place(root, "DrinkPlace", Tea, -1);
        return root;
    }

    static void Place(GameObject plateRoot, string name, FoodTypeData type, int spriteIndex)
    {
        // The place is a child of the plate root, alongside the PlateCell and the plate item.
        LocationHolder place = Add<LocationHolder>(plateRoot.transform, name);
        place.acceptedTypeDatas = new List<FoodTypeData> { type };
        place.spriteIndex = spriteIndex;
    }

    static T Item<T>(GameObject root, string name, FoodTypeData type) where T : DragAndDropItem
    {
        // T is added to a new child named after the item, so the item's parent is the prefab root.
        T item = Add<T>(root.transform, name);
        item.CurrentTypeID = type;
        // The sprite name is the lowercased item name; for example, Tea gives tea.
        item.GetComponent<Image>().sprite = Sprite(name.ToLower());
        return item;
    }

    #endregion

    #region Cells

    static void BuildCells(Kitchen k, Transform scene)
    {
        // Cell adds the component at Counter/TomatoSource/Cell, so Counter/TomatoSource becomes
        // its RootTransform; the source belongs to no slot.
        k.TomatoSource = Cell<IngredientCell>(scene, "Counter/TomatoSource", DragAndDropCell.CellType.UnlimitedSource, SlotType.None);
        k.TomatoSource.foodTypeID = Tomato;
        k.PlateSource = Cell<IngredientCell>(scene, "Counter/PlateSource", DragAndDropCell.CellType.UnlimitedSource, SlotType.None);
        k.PlateSource.foodTypeID = Plate;
        k.PlateSource.HasBaseIngredient = false;

        // The board is the only cell here with SlotType.TapBoard_0.
        k.Board = Cell<TapBoardCell>(scene, "Counter/Board", DragAndDropCell.CellType.DragAndDrop, SlotType.TapBoard_0);
        k.Board.GetComponent<Image>().sprite = Sprite("board");
        k.Board.acceptedFoodTypeDatas = new List<FoodTypeData> { TappedTomato };
        ((RectTransform)k.Board.transform.parent).sizeDelta = new Vector2(120, 120);

        k.TeaSlot = Slot(scene, "TeaSlot", SlotType.TeaSlot);
        // The array is sized for the four cells the loop creates; index i holds the cell at
        // TeaSlot/TeaCell{i}/Cell, whose root TeaCell{i} is a child of the slot node.
        k.TeaSlot.CellList = new DragAndDropCell[4];
        for (int i = 0; i < 4; i++)
        {
            // DragOnly cells that accept only the Tea type.
            PreparedItemCell teaCell = Cell<PreparedItemCell>(scene, "TeaSlot/TeaCell" + i, DragAndDropCell.CellType.DragOnly, SlotType.TeaSlot);
            teaCell.acceptedFoodTypeDatas = new List<FoodTypeData> { Tea };
            k.TeaSlot.CellList[i] = teaCell;
        }
        // The teapot points its targetSlotParent at TeaSlot; Program taps it and then finds the
        // tea in that slot's first cell.
        k.Teapot = Cell<OneTapCell>(scene, "Teapot", DragAndDropCell.CellType.DragOnly, SlotType.OneTapCell);
        k.Teapot.foodTypeID = Tea;
        k.Teapot.targetSlotParent = k.TeaSlot;
        Icon(k.Teapot.transform, "teapot");

        BuildDonerMachine(k, scene);

        // The oven slot's CellList holds a single cell, the shovel.
        k.OvenSlot = Slot(scene, "OvenSlot", SlotType.OvenSlot);
        k.Oven = Cell<OvenShovelCell>(scene, "OvenSlot/Shovel", DragAndDropCell.CellType.DragAndDrop, SlotType.OvenSlot);
        k.Oven.acceptedFoodTypeDatas = new List<FoodTypeData> { Plate };
        k.OvenSlot.CellList = new DragAndDropCell[] { k.Oven };
        // Added with Add rather than Cell, so it gets no slot type or cell type here; it targets
        // OvenSlot with noMultiplerInUpgradeMenu set.
        OnlyForSlotUpgrade ovenUpgrade = Add<OnlyForSlotUpgrade>(scene, "OvenSlot/Oven");
        ovenUpgrade.targetSlotParent = k.OvenSlot;
        ovenUpgrade.noMultiplerInUpgradeMenu = true;
        Icon(ovenUpgrade.transform, "oven");
        // The fire effect is a child of the Oven node and carries a ParticleBurnAnimator.
        Add<ParticleSystem>(scene, "OvenSlot/Oven/Fire").gameObject.AddComponent<ParticleBurnAnimator>();

        // PlateHolder accepts only Plate; Program drops a plate there and reads its RaycastLock.
        k.PlateHolder = Cell<PlateLockCell>(scene, "Counter/PlateHolder", DragAndDropCell.CellType.DragAndDrop, SlotType.None);
        k.PlateHolder.acceptedFoodTypeDatas = new List<FoodTypeData> { Plate };

        // The bin is DropOnly; its GarbageOpened and TrashText nodes are siblings of the bin's
        // Cell node under Bin.
        k.Bin = Cell<GarbageCell>(scene, "Bin", DragAndDropCell.CellType.DropOnly, SlotType.None);
        Node(scene, "Bin/GarbageOpened");
        k.TrashText = Add<Text>(scene, "Bin/TrashText");
        k.TrashText.gameObject.AddComponent<TrashTextAnim>();
    }

    static void BuildDonerMachine(Kitchen k, Transform scene)
    {
        k.DonerSlot = Slot(scene, "DonerSlot", SlotType.DonerSlot);
        k.DonerSlot.CellList = new DragAndDropCell[4];
        for (int i = 0; i < 4; i++)
        {
            ItemHolderCell donerCell = Cell<ItemHolderCell>(scene, "DonerSlot/DonerCell" + i, DragAndDropCell.CellType.DragOnly, SlotType.DonerSlot);
            donerCell.acceptedFoodTypeDatas = new List<FoodTypeData> { Doners };
            k.DonerSlot.CellList[i] = donerCell;
        }

        // k.Doner.transform is the DonerMachine/Cell node, so the meat, fire, sounds, smoke and
        // swipe area below are children of the cell node, not of the DonerMachine root.
        k.Doner = Cell<DonerMachine>(scene, "DonerMachine", DragAndDropCell.CellType.DragOnly, SlotType.DonerSlot);
        k.Doner.foodTypeID = Doners;
        k.Doner.targetSlotParent = k.DonerSlot;
        Transform machine = k.Doner.transform;
        k.Doner.DonerAnimator = Add<Animator>(machine, "Meat");
        k.Doner.FireAnimator = Add<Animator>(machine, "Fire");
        // Three fire slots: i = 0 gives Fire/Flame1 with UpgradeIndex 1, up to Fire/Flame3 with
        // UpgradeIndex 3, all under the Fire node that also holds the fire Animator.
        k.Doner.FireUpgradeSlots = new FireSlot[3];
        for (int i = 0; i < 3; i++)
        {
            k.Doner.FireUpgradeSlots[i] = new FireSlot { Slot = Node(machine, "Fire/Flame" + (i + 1)), UpgradeIndex = i + 1 };
        }
        Icon(machine, "doner_machine");
        // The returned holder is not stored; doner_cooking and doner_ready become its preparation
        // and prepared effects, while cut and turn are plain children.
        Sounds(machine, "doner_cooking", "doner_ready", "cut", "turn");
        // Only the doner smoke is set to start on Awake; the tea steam keeps its default.
        Add<ParticleAnimator>(machine, "Smoke").startOnAwake = true;
        Add<ParticleSystem>(machine, "Smoke/SmokeParticle");

        k.DonerSwipe = Add<SwipeListener>(machine, "SwipeArea");
        // The Image gives the swipe area a graphic, which Unity UI raycasts need in order to hit
        // it.
        k.DonerSwipe.gameObject.AddComponent<Image>();
        // A downward swipe cuts and a leftward one turns; Program swipes (-200, 0) to turn and
        // then (0, -200) to cut.
        k.DonerSwipe.OnSwipeDown.AddListener(k.Doner.OnSwipeCut);
        k.DonerSwipe.OnSwipeLeft.AddListener(k.Doner.OnSwipeTurn);
    }

    static SoundEffectHolder Sounds(Transform parent, string preparation, string prepared, params string[] others)
    {
        // All effects go under one Sounds child of parent.
        SoundEffectHolder holder = Add<SoundEffectHolder>(parent, "Sounds");
        holder.itemPreparationEffect = Add<AkAmbient>(holder.transform, preparation);
        holder.itemPrepared = Add<AkAmbient>(holder.transform, prepared);
        // Names past the first two only get an effect node; the holder keeps no reference to them.
        foreach (string other in others)
        {
            Add<AkAmbient>(holder.transform, other);
        }
        return holder;
    }

    static void Icon(Transform parent, string sprite)
    {
        // Adds an Image on an Icon child, then finds that same child to add UpgradableImage.
        Add<Image>(parent, "Icon").sprite = Sprite(sprite);
        parent.Find("Icon").gameObject.AddComponent<UpgradableImage>();
    }

    static T Cell<T>(Transform scene, string path, DragAndDropCell.CellType cellType, SlotType slotType) where T : Cell
    {
        // The component sits on a Cell child of the path because Cell.Awake takes the transform's
        // parent as rootTransform; for example, Counter/Board gives Counter/Board/Cell, and
        // Counter/Board holds the board's items.
        T cell = Add<T>(scene, path + "/Cell");
        cell.slotType = slotType;
        // Only DragAndDropCell has a cellType; for other Cell kinds the argument is ignored and
        // only the slot type is set.
        DragAndDropCell dragAndDropCell = cell as DragAndDropCell;
        if (dragAndDropCell != null)
            dragAndDropCell.cellType = cellType;
        return cell;
    }

    static SlotUpgrader Slot(Transform scene, string name, SlotType slotType)
    {
        SlotUpgrader slot = Add<SlotUpgrader>(scene, name);
        slot.slotType = slotType;
        // The slot sprite is the lowercased slot name; for example, OvenSlot gives ovenslot.
        slot.slotSprite = Sprite(name.ToLower());
        return slot;
    }

    #endregion

    #region Upgrade Menu

    static void BuildUpgradeMenu(Kitchen k, Transform scene)
    {
        k.UpgradeMenu = Add<UpgradeMenu>(scene, "UpgradeMenuCanvas");
        Transform canvas = k.UpgradeMenu.transform;
        // The OnEnableChecker sits on the UpgradeMenu node, the window under the canvas that holds
        // the scroll list and the info box.
        k.UpgradeWindow = Add<OnEnableChecker>(canvas, "UpgradeMenu");
        ScrollRectController scroll = Add<ScrollRectController>(canvas, "UpgradeMenu/UpgradeWindow/Scroll");
        GarnorexToggleGroup list = Add<GarnorexToggleGroup>(scroll.transform, "Content");
        // The scroll's content is the toggle group's node.
        scroll.content = (RectTransform)list.transform;

        Transform infoBox = Node(canvas, "UpgradeMenu/UpgradeWindow/InfoBox").transform;
        // Two info areas, each with a header plus current and next values.
        foreach (string info in new[] { "FirstInfo", "SecondInfo" })
        {
            Add<Text>(infoBox, "UpgradeInfoArea/" + info + "/Header").gameObject.AddComponent<UpgradeInfoHeader>();
            Add<Text>(infoBox, "UpgradeInfoArea/" + info + "/Current/Value").gameObject.AddComponent<UpgradeInfoText>();
            Add<Text>(infoBox, "UpgradeInfoArea/" + info + "/Next/Value").gameObject.AddComponent<UpgradeInfoText>();
        }
        Button upgradeButton = Add<Button>(infoBox, "ButtonHolder/UpgradeButton");
        // The upgrade button calls UpgradeMenu.UpradeButton; Program invokes it after selecting an
        // upgrade.
        upgradeButton.onClick.AddListener(k.UpgradeMenu.UpradeButton);
        Add<Text>(infoBox, "ButtonHolder/UpgradeButton/PriceInfoArea/Coin/Price").gameObject.AddComponent<PriceInfoText>();
        Add<Text>(infoBox, "ButtonHolder/UpgradeButton/PriceInfoArea/Diamond/Price").gameObject.AddComponent<PriceInfoText>();
        Add<Image>(infoBox, "Horizontal/UpgradeImage");
        Add<Text>(infoBox, "Horizontal/SlotNumberText");
        Node(infoBox, "Horizontal/FinalUpgradeNotifier");
        Node(infoBox, "CompletedCheckImage");

        // The button template lives in a prefab holder and is handed to UpgradeMenu as
        // upgradeObjectButton.
        GameObject button = Prefab("UpgradeObjectButton");
        button.AddComponent<Image>();
        button.AddComponent<Button>();
        button.AddComponent<UpgradeObject>();
        // Each of the three stars has a StarActive child that starts hidden, as does the Selected
        // marker.
        for (int i = 0; i < 3; i++)
        {
            Node(button.transform, "StarGroup/Star" + i + "/StarActive").SetActive(false);
        }
        Node(button.transform, "Selected").SetActive(false);
        k.UpgradeMenu.upgradeObjectButton = button;
    }

    #endregion

    #region Map Screen

    static void BuildMap(Kitchen k, Transform scene)
    {
        k.Map = Add<MapInfoSetter>(scene, "MapScreen");
        Transform map = k.Map.transform;
        // The info popup holds the star chart that OnEnable sizes, so the windows that
        // ListMemberActivator switches are the buy popup and the popup of a map still to come.
        Node(map, "BuyPopup").AddComponent<MapInfoWindow>();
        Node(map, "ComingSoonPopup").AddComponent<MapInfoWindow>();
        // Text nodes spread over the info and buy popups; Node builds each full path, so shared
        // containers are made only once.
        foreach (string text in new[] { "InfoPopup/HeadlineImage/MapName", "BuyPopup/LevelWindow/MapInfoContainer/MapSloganText",
            "BuyPopup/LevelWindow/HeadlineImage/MapName", "InfoPopup/MapInfoContainer/HorizontalContainer/Customers/NumberOfCustomersText",
            "InfoPopup/MapInfoContainer/MainDish/FoodInfoText", "InfoPopup/MapInfoContainer/MainDish/FoodNameText",
            "InfoPopup/MapInfoContainer/HorizontalContainer/LevelCompleted/CompletedNumberText",
            "InfoPopup/MapInfoContainer/HorizontalContainer/LevelCompleted/CompletedText",
            "BuyPopup/LevelWindow/MapInfoContainer/BuyButton/PriceInfoContainer/Coin/PriceInfoText",
            "BuyPopup/LevelWindow/MapInfoContainer/BuyButton/PriceInfoContainer/Diamond/PriceInfoText",
            "BuyPopup/LevelWindow/MapInfoContainer/ExperienceRequired/XPText" })
        {
            Add<Text>(map, text);
        }
        foreach (string image in new[] { "BuyPopup/LevelWindow/MapInfoContainer/MapImage", "InfoPopup/MapInfoContainer/MainDish/FullPlateImage",
            "InfoPopup/MapInfoContainer/HorizontalContainer/LevelCompleted/BarContainer/Bar" })
        {
            Add<Image>(map, image);
        }
        // Four star bars, Bar0 to Bar3, each with a Count text and a StarBar on the bar node.
        for (int i = 0; i < 4; i++)
        {
            Add<Text>(map, "InfoPopup/MapInfoContainer/HorizontalContainer/NumberOfCompletedStars/Bar" + i + "/Count");
            map.Find("InfoPopup/MapInfoContainer/HorizontalContainer/NumberOfCompletedStars/Bar" + i).gameObject.AddComponent<StarBar>();
        }

        // The map icon's LockHolder gets three state children: Lock, Unlock and Done.
        k.MapLock = Add<LockHolder>(scene, "MapIcon");
        Node(k.MapLock.transform, "Lock");
        Node(k.MapLock.transform, "Unlock");
        Node(k.MapLock.transform, "Done");

        k.LightHouse = Add<LightHouseEffect>(scene, "LightHouse");
        // Two flare images under FlareArray.
        Add<Image>(k.LightHouse.transform, "FlareArray/Flare0");
        Add<Image>(k.LightHouse.transform, "FlareArray/Flare1");
    }

    #endregion

    #region Input

    /// <summary>
    /// Drags the item over the target cell and lets it go there, as the EventSystem would deliver
    /// it; a null target drops it on nothing.
    /// </summary>
    public static void Drag(DragAndDropItem item, DragAndDropCell target)
    {
        // When the drag does not begin, nothing else happens: no enter, no drop and no end drag.
        if (!Pointer.BeginDrag(item))
            return;
        // Moves the pointer by (40, 40) during the drag.
        Pointer.Drag(item, new Vector2(40, 40));
        // Enter and drop are delivered only when a target is given and the pointer hits it;
        // otherwise the item is just released.
        bool entered = target != null && Pointer.Hits(target);
        if (entered)
        {
            // Enter is sent before drop, and the drop comes before the drag ends.
            target.OnPointerEnter();
            target.OnDrop();
        }
        Pointer.EndDrag(item);
        // Exit is skipped when the drop left the target inactive or disabled.
        if (entered && target.isActiveAndEnabled)
            target.OnPointerExit();
    }

    public static void Swipe(SwipeListener listener, Vector2 distance)
    {
        // A swipe is a drag on the listener by distance; nothing happens when the drag does not
        // begin.
        if (Pointer.BeginDrag(listener))
        {
            Pointer.Drag(listener, distance);
            Pointer.EndDrag(listener);
        }
    }

    #endregion

    #region Building Helpers

    /// <summary>
    /// The GameObject at the path under parent, made where missing.
    /// </summary>
    public static GameObject Node(Transform parent, string path)
    {
        // Walks the path one name at a time, where Find looks only at direct children and a
        // missing one is created; for example, Bin/TrashText reuses Bin, made when the bin's cell
        // was added, and creates TrashText.
        foreach (string name in path.Split('/'))
        {
            Transform child = parent.Find(name);
            if (child == null)
            {
                child = new GameObject(name).transform;
                // Passing false keeps the new child's local position, rotation and scale at their
                // defaults instead of preserving world values.
                child.SetParent(parent, false);
            }
            parent = child;
        }
        return parent.gameObject;
    }

    public static T Add<T>(Transform parent, string path) where T : Component
    {
        // Always adds a new component, even when the node already exists.
        return Node(parent, path).AddComponent<T>();
    }

    /// <summary>
    /// A prefab: an active root kept in an inactive holder outside the scene, so it never wakes
    /// and its copies come out active.
    /// </summary>
    static GameObject Prefab(string name)
    {
        // Each prefab gets its own holder, named Prefab_ plus the name and not parented to the
        // scene root.
        GameObject holder = new GameObject("Prefab_" + name);
        holder.SetActive(false);
        return Node(holder.transform, name);
    }

    static Sprite Sprite(string name)
    {
        return UnityEngine.Sprite.Create(name);
    }

    #endregion
}
