/*
 * Builds the game's whole object tree in code under one Canvas root: templates for helpers, loot
 * and encounters under an inactive holder, three worlds, the player and encounter scripts, the
 * menu with its four panels, a popup, an offline panel, a boss loot roller and music. Make is the
 * base that every other helper goes through, and the others add Images, Buttons, Texts, grid
 * scalers or game scripts to it and fill in the scripts' fields. Build only creates objects and
 * sets fields, and calls no game method. Panels that should start hidden are switched off in one
 * last loop.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scene as the engine would load it: its objects, their components and inspector
/// values, built in code. Prefabs sit under an inactive holder. Sprites are blank placeholders.
/// </summary>
public static class GameScene
{
    public static void Build()
    {
        // The root canvas has no parent and a 1080 by 1920 rectangle. Its RectTransform, canvy,
        // goes to each grid scaler and to the loot box.
        GameObject canvas = Make("Canvas", null, 0, 0, 1080, 1920);
        RectTransform canvy = canvas.GetComponent<RectTransform>();
        Camera cam = Make("Main Camera", canvas).AddComponent<Camera>();
        GameObject prefabs = Make("Prefabs", canvas);
        // While the holder is inactive, every template below it is inactive in the hierarchy, so
        // their scripts get no Awake, Start or Update. The templates themselves keep activeSelf
        // true, so a copy made from one without a parent is active.
        prefabs.SetActive(false);

        // Helpers, the loot table and the encounters, kept as prefabs
        GameObject clickGrog = GrogPrefab("ClickGrog", prefabs, Grog.GrogType.ClickDamage, 1, 5, 1.07);
        GameObject dpsGrog = GrogPrefab("DpsGrog", prefabs, Grog.GrogType.Dps, 2, 10, 1.1);
        GameObject specialGrog = GrogPrefab("SpecialGrog", prefabs, Grog.GrogType.Dps, 25, 500, 1.15);
        // Each LootPrefab call returns the Loot component rather than its object. The three Item
        // loots differ only in index, 0, 1 and 2.
        Loot[] loots =
        {
            LootPrefab("SpecialGrogLoot", prefabs, Loot.LootType.Grog, 2, 1),
            LootPrefab("ClickUpgradeLoot", prefabs, Loot.LootType.GrogUpgrader, 0, 5),
            LootPrefab("SpeedLoot", prefabs, Loot.LootType.Item, 0, 1),
            LootPrefab("CritChanceLoot", prefabs, Loot.LootType.Item, 1, 1),
            LootPrefab("CritDamageLoot", prefabs, Loot.LootType.Item, 2, 1),
        };
        int[] lootChances = { 200, 400, 600, 800, 1001 };
        // Both transitions are built by Screen, so they carry the MoveIn and MoveOut clips before
        // the Transition script is added.
        GameObject[] transitions = { Screen("Transition1", prefabs), Screen("Transition2", prefabs) };
        foreach (GameObject t in transitions)
        {
            t.AddComponent<Transition>();
        }

        GameObject worlds = Make("Worlds", canvas);
        // After the parent come index, cost, baseHealth, worldMult and moneyMult, then the enemy
        // name. World2, for example, has index 1, costs 50, has base health 200, mult 20 and money
        // mult 3, and gets a Golem and a GolemKing encounter.
        World[] world =
        {
            MakeWorld("World1", worlds, 0, 0, 10, 5, 1, "Slime", loots, lootChances, prefabs),
            MakeWorld("World2", worlds, 1, 50, 200, 20, 3, "Golem", loots, lootChances, prefabs),
            MakeWorld("World3", worlds, 2, 2000, 5000, 100, 10, "Dragon", loots, lootChances, prefabs),
        };

        PlayerHandler player = Make("PlayerHandler", canvas).AddComponent<PlayerHandler>();
        player.ClickDamage = 1;
        player.offlineReducer = 4;
        player.offlineTime = 3600;
        player.speed = 1;
        player.CritChance = 50;
        player.CritDamage = 2;

        Text gold = Label("GoldHandler", canvas, "", 0, 880);
        gold.gameObject.AddComponent<GoldUpdater>();
        // The click area is centred 350 above the canvas origin. It is the encounters' encArea,
        // and Program's bare tap aims at this object's position.
        GameObject clickArea = Make("ClickArea", canvas, 0, 350, 1080, 900);
        Make("GrogArea", canvas, 0, -250, 1000, 300).AddComponent<SpawnGrog>();

        EncounterHandler encounters = Make("EncounterHandler", canvas).AddComponent<EncounterHandler>();
        encounters.currentWorld = world[0];
        encounters.transitions = transitions;
        encounters.cam = cam;
        encounters.encArea = clickArea;

        // The menu: tabs and their panels
        MenuButtonManager menu = Make("Menu", canvas, 0, -450).AddComponent<MenuButtonManager>();
        // Shop, Worlds, Items and Settings are the order of buttons. Only the first, Shop, is
        // greyed, which matches the Shop panel being the one left visible at the end.
        menu.buttons = new[] { ButtonObject("ShopTab", menu.gameObject, "Shop"), ButtonObject("WorldsTab", menu.gameObject, "Worlds"),
            ButtonObject("ItemsTab", menu.gameObject, "Items"), ButtonObject("SettingsTab", menu.gameObject, "Settings") };
        menu.buttons[0].GetComponent<Image>().color = Color.gray;
        // All four panels sit at the same spot, 700 below the canvas origin, and overlap. The
        // closing loop hides every one but ShopObjects.
        menu.ShopObjects = Make("ShopPanel", canvas, 0, -700);
        menu.WorldObjects = Make("WorldPanel", canvas, 0, -700);
        menu.ItemObjects = Make("ItemPanel", canvas, 0, -700);
        menu.SettingsObjects = Make("SettingsPanel", canvas, 0, -700);

        Popup popup = Make("Popup", canvas).AddComponent<Popup>();
        popup.MainImage = Make("Image", popup.gameObject).AddComponent<Image>();
        popup.MainText = Label("Text", popup.gameObject);
        ButtonObject("Close", popup.gameObject, "Close");

        // Multi-buy, always in sight, and the helpers in the shop
        MultibuyHandler multiBuy = Make("MultiBuy", canvas, 0, -560).AddComponent<MultibuyHandler>();
        multiBuy.buttons = new[] { ButtonObject("X1", multiBuy.gameObject, "x1"), ButtonObject("X10", multiBuy.gameObject, "x10"),
            ButtonObject("X100", multiBuy.gameObject, "x100"), ButtonObject("Max", multiBuy.gameObject, "Max") };
        // The numbers and flags go into the ContentScaleUpdater's x, y, multX, multY and item
        // fields, here 40, 8, false, true and false.
        GameObject grogList = Grid("GrogList", menu.ShopObjects, canvy, 40, 8, false, true, false);
        // Helper returns the buy button inside each panel, not the panel, so GrogsButton holds
        // buttons. Only the special helper starts with found false.
        player.GrogsButton = new[]
        {
            Helper("ClickHelper", grogList, clickGrog, "Click grog", "Hits the enemy with every tap.", true, popup),
            Helper("DpsHelper", grogList, dpsGrog, "Dps grog", "Hits the enemy every second.", true, popup),
            Helper("SpecialHelper", grogList, specialGrog, "Special grog", "Only a boss drops this one.", false, popup),
        };

        // Worlds
        GameObject worldList = Grid("WorldList", menu.WorldObjects, canvy, 40, 8, false, true, false);
        player.WorldsButton = new GameObject[world.Length];
        // Each world gets a button with an empty label and a Lock image child. The lock shows on
        // every world but the first, because i > 0 is false only at index 0.
        for (int i = 0; i < world.Length; i++)
        {
            GameObject button = ButtonObject("World" + (i + 1) + "Button", worldList, "");
            WorldButtonBuy buy = button.AddComponent<WorldButtonBuy>();
            buy.world = world[i];
            buy.TheImage = Make("Lock", button);
            buy.TheImage.AddComponent<Image>().sprite = Art("Lock");
            buy.TheImage.SetActive(i > 0);
            player.WorldsButton[i] = button;
        }

        // Items
        GameObject itemGrid = Grid("ItemGrid", menu.ItemObjects, canvy, 4, 10, true, true, true);
        player.ItemSlots = new[]
        {
            Item("SpeedItem", itemGrid, GrogItem.ItemType.MoveSpeed, 0.5f, "Boots: encounters move faster.", popup),
            Item("CritChanceItem", itemGrid, GrogItem.ItemType.CritChance, 50, "Lucky charm: more critical hits.", popup),
            Item("CritDamageItem", itemGrid, GrogItem.ItemType.CritDamage, 1, "Sharp stone: critical hits hurt more.", popup),
        };

        ButtonObject("DeleteData", menu.SettingsObjects, "Delete data");

        // Offline earnings
        OfflineCalculate offline = Make("OfflinePanel", canvas).AddComponent<OfflineCalculate>();
        offline.bodyText = Label("Body", offline.gameObject);
        ButtonObject("Claim", offline.gameObject, "Claim");
        ButtonObject("Ad", offline.gameObject, "Watch an ad");
        player.offlineMenu = offline.gameObject;

        // The boss loot roller
        GameObject lootRoller = Make("LootRoller", canvas, 0, 350, 1080, 600);
        LootScrollerAnim scroller = Make("LootScroller", lootRoller).AddComponent<LootScrollerAnim>();
        scroller.gameObject.AddComponent<ScrollRect>();
        scroller.gameObject.AddComponent<Animator>().AddClip("Roll", "slotSelector");
        scroller.parent = lootRoller;
        GameObject lootContent = Make("LootContent", scroller.gameObject);
        LootBoxUpdater lootBox = lootContent.AddComponent<LootBoxUpdater>();
        lootBox.canvy = canvy;
        lootBox.glg = lootContent.AddComponent<GridLayoutGroup>();
        scroller.slots = new GameObject[5];
        for (int i = 0; i < scroller.slots.Length; i++)
        {
            // Slot i sits at x = (i - 2) * 200, which gives -400, -200, 0, 200 and 400. Each slot
            // is 180 wide, so neighbours are 20 apart and the middle slot is at the centre.
            scroller.slots[i] = Make("Slot" + (i + 1), lootContent, (i - 2) * 200, 0, 180, 180);
            scroller.slots[i].AddComponent<SlotImageHolder>().im = scroller.slots[i].AddComponent<Image>();
        }
        encounters.LootRoller = lootRoller;

        // Music, a song a world
        GameObject music = Make("Music", canvas);
        music.AddComponent<Animator>().AddClip("Fade", "songSwap");
        AudioSource source = music.AddComponent<AudioSource>();
        MusicMan musicMan = music.AddComponent<MusicMan>();
        // There is one clip per world, in world order. The source starts on the first clip and is
        // marked playing during the build, so Program's screen listing shows World1Song.
        musicMan.songs = new[] { new AudioClip { name = "World1Song" }, new AudioClip { name = "World2Song" }, new AudioClip { name = "World3Song" } };
        source.clip = musicMan.songs[0];
        source.Play();

        // These six are hidden last, after their children and fields are in place. ShopObjects is
        // not in the list, so the shop panel starts visible.
        foreach (GameObject hidden in new[] { menu.WorldObjects, menu.ItemObjects, menu.SettingsObjects, popup.gameObject, offline.gameObject, lootRoller })
        {
            hidden.SetActive(false);
        }
    }

    /// <summary>
    /// The GameObject constructor has already added a RectTransform, so GetComponent returns it. A
    /// null parent leaves the object at the root, as with the canvas. Position is set after
    /// parenting, so x and y are local to the parent. Width and height default to 0, giving
    /// containers an empty rectangle.
    /// </summary>
    static GameObject Make(string name, GameObject parent, float x = 0, float y = 0, float width = 0, float height = 0)
    {
        GameObject g = new GameObject(name);
        RectTransform rect = g.GetComponent<RectTransform>();
        if (parent != null)
        {
            rect.SetParent(parent.GetComponent<RectTransform>());
        }
        rect.localPosition = new Vector3(x, y, 0);
        rect.sizeDelta = new Vector2(width, height);
        return g;
    }

    static Text Label(string name, GameObject parent, string text = "", float x = 0, float y = 0)
    {
        Text label = Make(name, parent, x, y).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Adds an Image, then a Button, then an optional Text child named Text. A null text skips the
    /// label, as item slots do, while an empty string still makes an empty Text, as the world and
    /// helper buttons get.
    /// </summary>
    static GameObject ButtonObject(string name, GameObject parent, string text)
    {
        GameObject button = Make(name, parent);
        button.AddComponent<Image>();
        button.AddComponent<Button>();
        if (text != null)
        {
            Label("Text", button, text);
        }
        return button;
    }

    static Sprite Art(string name) => new Sprite { name = name };

    static GameObject Grid(string name, GameObject parent, RectTransform canvy, int x, int y, bool multX, bool multY, bool item)
    {
        GameObject grid = Make(name, parent);
        ContentScaleUpdater scale = grid.AddComponent<ContentScaleUpdater>();
        scale.canvy = canvy;
        scale.glg = grid.AddComponent<GridLayoutGroup>();
        scale.x = x;
        scale.y = y;
        scale.multX = multX;
        scale.multY = multY;
        scale.item = item;
        return grid;
    }

    static GameObject GrogPrefab(string name, GameObject prefabs, Grog.GrogType type, double damage, double cost, double upgradeCostMult)
    {
        GameObject g = Make(name, prefabs, 0, 0, 80, 80);
        g.AddComponent<Image>().sprite = Art(name);
        Grog grog = g.AddComponent<Grog>();
        grog.grogType = type;
        grog.Damage = damage;
        grog.cost = cost;
        grog.upgradeCostMult = upgradeCostMult;
        return g;
    }

    /// <summary>
    /// Returns the Loot component, so the caller's array holds components. The image field gets a
    /// sprite rather than an Image component.
    /// </summary>
    static Loot LootPrefab(string name, GameObject prefabs, Loot.LootType type, int index, int amount)
    {
        Loot loot = Make(name, prefabs).AddComponent<Loot>();
        loot.image = Art(name);
        loot.LT = type;
        loot.Index = index;
        loot.amount = amount;
        return loot;
    }

    /// An encounter or a transition screen: it moves in to the halfway event and out to its end.
    static GameObject Screen(string name, GameObject prefabs)
    {
        GameObject screen = Make(name, prefabs, 0, 0, 1080, 900);
        screen.AddComponent<Image>().sprite = Art(name);
        Animator animator = screen.AddComponent<Animator>();
        animator.AddClip("MoveIn", "HalfWay");
        animator.AddClip("MoveOut", "OnDelete");
        return screen;
    }

    static GameObject Enemy(string name, GameObject prefabs, bool boss, Loot[] loots, int[] lootChances)
    {
        // Enemies are built as Screens, so they get the same two clips as transitions, plus an
        // Encounter script.
        GameObject enemy = Screen(name, prefabs);
        Encounter encounter = enemy.AddComponent<Encounter>();
        encounter.Boss = boss;
        encounter.loots = boss ? loots : new Loot[0];
        encounter.lootChances = boss ? lootChances : new int[0];
        // The health bar sits 380 above the screen's centre, inside its 900-high rectangle. Its
        // HealthUpdater points at the enemy object itself.
        GameObject bar = Make("HealthBar", enemy, 0, 380, 800, 60);
        bar.AddComponent<Slider>();
        bar.AddComponent<HealthUpdater>().encounter = enemy;
        Label("Text", bar);
        return enemy;
    }

    static World MakeWorld(string name, GameObject parent, int index, double cost, double baseHealth, double worldMult, double moneyMult,
        string enemy, Loot[] loots, int[] lootChances, GameObject prefabs)
    {
        World world = Make(name, parent).AddComponent<World>();
        world.worldIndex = index;
        world.worldCost = cost;
        world.baseHealth = baseHealth;
        world.worldMult = worldMult;
        world.MoneyMult = moneyMult;
        // bossMult 3, RNGWeight {900, 1001} and enemiesKilled 1 are the same for every world, and
        // only the parameters differ.
        world.bossMult = 3;
        // Each world holds two encounter templates, the plain enemy and its King boss. Both are
        // built under the template holder, not under the world.
        world.encounters = new[] { Enemy(enemy, prefabs, false, loots, lootChances), Enemy(enemy + "King", prefabs, true, loots, lootChances) };
        world.RNGWeight = new double[] { 900, 1001 };
        world.enemiesKilled = 1;
        return world;
    }

    static GameObject Helper(string name, GameObject list, GameObject grog, string title, string description, bool found, Popup popup)
    {
        GameObject panel = Make(name, list);
        Image thumbnail = Make("Thumbnail", panel).AddComponent<Image>();
        thumbnail.sprite = Art(title);
        Text titleText = Label("Title", panel);
        Text descriptionText = Label("Description", panel);
        GrogDesc damage = Label("Damage", panel).gameObject.AddComponent<GrogDesc>();
        GameObject button = ButtonObject(name + "Button", panel, "");
        ButtonGrog buy = button.AddComponent<ButtonGrog>();
        // GrogDesc and ButtonGrog reference each other: thisButton is set here, and desc two lines
        // below.
        damage.thisButton = buy;
        buy.grog = grog;
        buy.ParentObject = panel;
        buy.desc = damage;
        buy.multiPlier = 1;
        buy.found = found;
        // Upcost is copied once at build time from the template Grog's cost as GrogPrefab set it,
        // for example 5 for ClickGrog.
        buy.Upcost = grog.GetComponent<Grog>().cost;
        buy.title = title;
        buy.Title = titleText;
        buy.description = description;
        buy.d = descriptionText;
        buy.p = popup;
        buy.thumbnail = thumbnail;
        return button;
    }

    static GameObject Item(string name, GameObject grid, GrogItem.ItemType type, float amount, string description, Popup popup)
    {
        // A null label means the slot button has no Text child. Its own Image becomes the item's
        // icon and gets the item's sprite.
        GameObject slot = ButtonObject(name, grid, null);
        GrogItem item = slot.AddComponent<GrogItem>();
        item.icon = slot.GetComponent<Image>();
        item.icon.sprite = Art(name);
        item.type = type;
        item.amount = amount;
        item.desc = description;
        item.p = popup;
        return slot;
    }
}
