/*
 * Plays the game's scene under xUnit and checks its rules through play. Each test calls Load,
 * which sets the encounter weights and reloads the registered scene, then drives the game with
 * Program.Tap, Program.Wait and Program.Press. It reads the results from components found by name,
 * from the Program.Screen text and from the save file. The scene's build code reads the static
 * weights field on every load, so Load must set it before LoadScene. Each test object points
 * Application.persistentDataPath at its own temporary folder and deletes it in Dispose. The
 * assembly attribute turns off parallel runs because the scene, the weights and the data path are
 * shared statics.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The jobs, played through the example's scene with its own tap, wait and press; each test
/// saves to a fresh folder. Chance is set where it would decide: no bosses unless asked, the
/// loot a boss's slots show, and crits where damage is counted.
/// </summary>
public class GameTests : IDisposable
{
    /// <summary>
    /// The build delegate hands this array to every world's RNGWeight right after GameScene.Build,
    /// so the value set last decides each rebuild.
    /// </summary>
    static double[] weights;
    /// <summary>
    /// Registered once, when the class is first used, so every test reloads the same build index,
    /// and each LoadScene runs this delegate again.
    /// </summary>
    static readonly int scene = SceneManager.AddScene(() =>
    {
        GameScene.Build();
        foreach (string world in new[] { "World1", "World2", "World3" })
        {
            GameObject.Find(world).GetComponent<World>().RNGWeight = weights;
        }
    });
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets an empty folder for its save.
    /// </summary>
    readonly string folder = Directory.CreateTempSubdirectory().FullName;

    public GameTests()
    {
        // Must come before any Load, because the save is read and written under this path;
        // SavePath expects the file there as game.grog.
        Application.persistentDataPath = folder;
    }

    public void Dispose() => Directory.Delete(folder, true);

    static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
    static PlayerHandler Player => Find<PlayerHandler>("PlayerHandler");
    static EncounterHandler Encounters => Find<EncounterHandler>("EncounterHandler");
    /// <summary>
    /// Picks the first shop button of that name from PlayerHandler.GrogsButton; First throws if
    /// there is none.
    /// </summary>
    static ButtonGrog Helper(string name) => Player.GrogsButton.First(b => b.name == name).GetComponent<ButtonGrog>();
    /// <summary>
    /// Being a property, it takes a fresh snapshot of the screen text at each use, after the latest
    /// taps and waits.
    /// </summary>
    static string Screen => Program.Screen();
    string SavePath => Path.Combine(folder, "game.grog");

    static void Load(bool bosses = false)
    {
        // Bosses get {0, 1001} and plain play gets {1001, 1001}; RulesOfChanceCostAndCrits shows
        // how randomChooser treats such weights.
        weights = bosses ? new double[] { 0, 1001 } : new double[] { 1001, 1001 };
        SceneManager.LoadScene(scene);
        // Lets the freshly built scene run briefly, so its start-up has happened before a test
        // looks at it.
        Program.Wait(0.2f);
    }

    /// Taps the current enemy to death, then waits (by default until the next one can die).
    static void Kill(float wait = 1.1f)
    {
        GameObject enemy = Encounters.currentEncounter;
        // Stops when the encounter object changes or a boss's loot roller shows, and never runs
        // past 500 taps.
        for (int i = 0; i < 500 && Encounters.currentEncounter == enemy && !Encounters.LootRoller.activeInHierarchy; i++)
        {
            Program.Tap();
        }
        Program.Wait(wait);
    }

    /// Kills a boss; its roller's slots get the loot named here, the centre slot the other.
    static void KillBoss(string loot, string centreLoot = null)
    {
        // Read before the kill, while the current encounter is still the boss.
        Loot[] loots = Encounters.currentEncounter.GetComponent<Encounter>().loots;
        // Waits for nothing, so the slots are set before the roller finishes and hands out its
        // loot.
        Kill(0);
        GameObject[] slots = Encounters.LootRoller.GetComponentInChildren<LootScrollerAnim>().slots;
        foreach (GameObject slot in slots)
        {
            // Slot3 gets centreLoot, or loot when centreLoot is null, and every other slot gets
            // loot; a name missing from the boss's loot list makes First throw.
            slot.GetComponent<SlotImageHolder>().loot = loots.First(l => l.gameObject.name == (slot.name == "Slot3" ? centreLoot ?? loot : loot));
        }
        // Long enough for the roller to finish: the boss test then finds the roller hidden and the
        // next encounter in place.
        Program.Wait(2.2f);
    }

    static void Earn(double gold)
    {
        // Kills with the default wait until gold reaches the target, so the number of rounds
        // follows each kill's pay.
        while (Player.gold < gold)
        {
            Kill();
        }
    }

    /// <summary>
    /// Reads the file back through SaveSystem, so the checks see what was written rather than the
    /// live PlayerHandler.
    /// </summary>
    static SaveData Saved() => SaveSystem.LoadSave();

    [Fact]
    public void FightTapsAndDpsKillTheEnemyWhichPaysCountsAndSaves()
    {
        Load();
        // No crits, so each tap takes exactly ClickDamage off.
        Player.CritChance = 0;
        World world = Encounters.currentWorld;
        GameObject first = Encounters.currentEncounter;
        // With a kill count of 1, health is 10 + 5 × √1 = 15, as the health bar text shows.
        Assert.Equal(10 + 5 * Math.Sqrt(1), Encounters.MaxHealth, 4);
        Assert.Contains("Slime(Clone)/HealthBar/Text: 15 / 15", Screen);
        // A tap far below the enemy misses, so health stays 15.
        Program.Tap(0, -800);
        Assert.Equal(15, Encounters.Health, 1);
        Program.Tap();
        Assert.Equal(14, Encounters.Health, 1);

        Kill();
        // 1 starting gold plus 15 × MoneyMult; the saved "16" shows that MoneyMult is 1 here.
        Assert.Equal(1 + 15 * world.MoneyMult, Player.gold, 4);
        // The counter starts at 1, so one kill makes it 2.
        Assert.Equal(2, world.enemiesKilled);
        Assert.NotSame(first, Encounters.currentEncounter);
        Assert.Equal("16", Saved().Gold);
        Assert.Contains("Canvas/GoldHandler: 16", Screen);

        Program.Press("DpsHelperButton", "onClick");
        double health = Encounters.Health;
        Program.Wait(1);
        // After the DPS helper is bought, it takes 2 health in one second of waiting.
        Assert.Equal(health - 2, Encounters.Health, 1);
    }

    [Fact]
    public void BossLootGivesTheCentreSlotsLootThenTheNextEncounter()
    {
        Load(bosses: true);
        GameObject boss = Encounters.currentEncounter;
        // Boss health is 10 + 5 × 1 × 3 = 25.
        Assert.Equal(10 + 5 * 1 * 3, Encounters.MaxHealth, 4);
        // the loot comes while another tab hides the shop
        Program.Press("Menu", "ItemButtonHit");
        // The centre slot gets SpecialGrogLoot and the rest get SpeedLoot; the checks below show
        // that only the centre slot's loot is given.
        KillBoss("SpeedLoot", "SpecialGrogLoot");
        Assert.False(Encounters.LootRoller.activeInHierarchy);
        Assert.True(Helper("SpecialHelperButton").found);
        Assert.Equal(1, Helper("SpecialHelperButton").currentLevel);
        Assert.Equal(25, Player.DPS);
        Assert.False(Player.ItemSlots[0].GetComponent<GrogItem>().found);
        Assert.NotSame(boss, Encounters.currentEncounter);
        // Returns to the shop tab so the helper's damage line appears on Screen.
        Program.Press("Menu", "ShopButtonHit");
        Assert.Contains("SpecialHelper/Damage: 25 DPS", Screen);
    }

    [Fact]
    public void HelpersAreFoundAtTheirPriceAndABuySpawnsAndAddsDamage()
    {
        Load();
        Assert.Contains("ClickHelper/Title: ???", Screen);
        // A helper that is not yet discovered opens no popup.
        Program.Press("ClickHelperButton", "popupMenu");
        Assert.Null(GameObject.Find("Popup"));
        // With 1 gold the buy does nothing, and the level stays 0.
        Program.Press("ClickHelperButton", "onClick");
        Assert.Equal(1, Player.gold);
        Assert.Equal(0, Helper("ClickHelperButton").currentLevel);

        Kill();
        Assert.Contains("ClickHelper/Title: Click grog", Screen);
        Program.Press("ClickHelperButton", "onClick");
        // 16 gold after the kill, minus the price of 5.
        Assert.Equal(16 - 5, Player.gold, 4);
        Assert.Equal(2, Player.ClickDamage);
        Assert.NotNull(GameObject.Find("ClickGrog(Clone)"));
        // The price grows by a factor of 1.07 per level: 5 × 1.07 = 5.35.
        Assert.Equal(5 * 1.07, Helper("ClickHelperButton").Upcost, 4);
        Assert.Contains("ClickHelper/Damage: 1 Click Damage", Screen);
        Program.Press("ClickHelperButton", "popupMenu");
        Assert.Equal("Hits the enemy with every tap.", Find<Popup>("Popup").MainText.text);
    }

    [Fact]
    public void MultiBuyBuysTenLevelsAndMaxIsWorkedOutAgainAfterASpend()
    {
        Load();
        ButtonGrog click = Helper("ClickHelperButton");
        // Ten levels from level 0 cost 5 × (1.07⁰ + … + 1.07⁹) ≈ 69.08, so 70 gold is enough.
        Earn(70);
        Program.Press("MultiBuy", "X10ButtonHit");
        double ten = Enumerable.Range(0, 10).Sum(i => 5 * Math.Pow(1.07, i));
        Assert.Equal(ten, click.Upcost, 4);
        double gold = Player.gold;
        Program.Press("ClickHelperButton", "onClick");
        Assert.Equal(10, click.currentLevel);
        // 1 base damage plus 10 levels.
        Assert.Equal(11, Player.ClickDamage);
        Assert.Equal(gold - ten, Player.gold, 4);

        Earn(80);
        // Buying the DPS helper after choosing max spends gold, so the click helper's max count
        // must be worked out again.
        Program.Press("MultiBuy", "XMaxButtonHit");
        Program.Press("DpsHelperButton", "onClick");
        Program.Wait(0.1f);
        double next = 5 * Math.Pow(1.07, click.currentLevel + click.multiPlier);
        // The gold covers the max price but not one more level: Upcost ≤ gold ≤ Upcost plus the
        // next level's price.
        Assert.InRange(Player.gold, click.Upcost, click.Upcost + next);
        Assert.Equal(Player.gold.ToString(), Saved().Gold);
    }

    [Fact]
    public void WorldsAreBoughtAndSwappedThroughTheTransitionScreens()
    {
        Load();
        Earn(50);
        double gold = Player.gold;
        Program.Press("Menu", "WorldButtonHit");
        Program.Wait(0.1f);
        // World3 is priced at 2 K, so this press takes no gold; only World2's 50 is spent.
        Program.Press("World3Button", "OnClick");
        Program.Press("World2Button", "OnClick");
        Assert.Equal(gold - 50, Player.gold, 4);
        Program.Wait(0.1f);
        Assert.Contains("World2Button/Text: Swap", Screen);
        Assert.Contains("World3Button/Text: 2 K", Screen);

        // A second press on a bought world swaps to it and starts the transition.
        Program.Press("World2Button", "OnClick");
        Program.Wait(0.1f);
        // During the transition the other world buttons refuse presses, and Press reports that
        // with this message.
        Assert.Equal("World1Button is not interactable: nothing happens", Program.Press("World1Button", "OnClick"));
        Assert.NotNull(GameObject.Find("Transition1(Clone)"));
        Program.Wait(2.5f);
        // worldIndex counts from zero, so World2 is 1.
        Assert.Equal(1, Encounters.currentWorld.worldIndex);
        // World2's health at kill count 1 is 200 + 20 × 1 = 220.
        Assert.Equal(200 + 20 * 1, Encounters.MaxHealth, 4);
        Assert.Contains("World2Button/Text: Selected", Screen);

        Program.Press("World1Button", "OnClick");
        Program.Wait(0.1f);
        // Going back to World1 plays the same transition mirrored.
        Assert.Equal(-1, Find<RectTransform>("Transition1(Clone)").localScale.x);
    }

    [Fact]
    public void ASecondLoadRestoresTheSavedGame()
    {
        // The two boss kills give speed and crit loot and leave the kill count at 3.
        Load(bosses: true);
        KillBoss("SpeedLoot");
        KillBoss("CritChanceLoot");
        Program.Press("Menu", "WorldButtonHit");
        Program.Wait(0.1f);
        // A single press only buys World2, so World1 stays current; that is why the count checked
        // below is World1's 3.
        Program.Press("World2Button", "OnClick");
        Program.Press("Menu", "ShopButtonHit");
        Program.Press("ClickHelperButton", "onClick");
        double gold = Player.gold;
        Program.Wait(0.1f);

        // Rebuilds without bosses, so everything checked below must come back from the save.
        Load();
        Assert.Equal(gold, Player.gold, 4);
        Assert.True(Player.WorldsButton[1].GetComponent<WorldButtonBuy>().bought);
        Assert.Equal(3, Encounters.currentWorld.enemiesKilled);
        Assert.Equal(1, Helper("ClickHelperButton").currentLevel);
        Assert.Equal(2, Player.ClickDamage);
        Assert.True(Helper("ClickHelperButton").discovered);
        Assert.True(Player.ItemSlots[0].GetComponent<GrogItem>().found);
        Assert.Equal(1.5f, Player.speed);
        Assert.Equal(100, Player.CritChance);
    }

    [Fact]
    public void OfflineEarningsAreOfferedCappedAndClaimed()
    {
        Load();
        Kill();
        Program.Press("DpsHelperButton", "onClick");
        // Each pair is the seconds away and the expected offline gold: with 2 DPS it is away ÷ 4 ×
        // 2, so 1000 s gives 500, while 7200 s is held to 3600 s and gives 900.
        foreach ((int away, double earned) in new[] { (1000, 2 * 1000 / 4.0), (7200, 2 * 3600 / 4.0) })
        {
            // Writes a save in the game's own form, with its time moved back by away seconds,
            // straight over the real save.
            SaveData data = new SaveData(Player);
            data.currentTime = DateTime.Now.AddSeconds(-away).ToBinary().ToString();
            using (FileStream stream = File.Create(SavePath))
            {
                new BinaryFormatter().Serialize(stream, data);
            }
            // Loads the scene directly, so it keeps the weights from the first Load.
            SceneManager.LoadScene(scene);
            Program.Wait(1.1f);
            Assert.Equal(earned, Find<OfflineCalculate>("OfflinePanel").gold, 0);
            double gold = Player.gold;
            // The claim returns an empty message, adds the rounded amount and closes the panel.
            Assert.Equal("", Program.Press("OfflinePanel", "claim"));
            Assert.Equal(gold + Math.Round(earned), Player.gold, 0);
            Assert.Null(GameObject.Find("OfflinePanel"));
        }
    }

    [Fact]
    public void DeleteDataStartsFresh()
    {
        Load();
        Kill();
        // Deleting removes the save file at once; after a short wait the game stands as on a first
        // start and has written a fresh save of 1 gold.
        Program.Press("PlayerHandler", "DeleteData");
        Assert.False(File.Exists(SavePath));
        Program.Wait(0.2f);
        Assert.Equal(1, Player.gold);
        Assert.Equal(1, Encounters.currentWorld.enemiesKilled);
        Assert.Equal("1", Saved().Gold);
    }

    [Fact]
    public void FoundItemsRaiseTheirStatAndShowTheirPopup()
    {
        Load(bosses: true);
        KillBoss("SpeedLoot");
        KillBoss("CritChanceLoot");
        Assert.Equal(1.5f, Player.speed);
        // The speed item also sets the current encounter's Animator speed.
        Assert.Equal(1.5f, Encounters.currentEncounter.GetComponent<Animator>().speed);
        Assert.Equal(100, Player.CritChance);
        Program.Press("Menu", "ItemButtonHit");
        Program.Wait(0.1f);
        // Found items show white and unfound ones black, and only found items open a popup.
        Assert.Contains("ItemGrid/SpeedItem: white", Screen);
        Assert.Contains("ItemGrid/CritDamageItem: black", Screen);
        Program.Press("CritDamageItem", "popupMenu");
        Assert.Null(GameObject.Find("Popup"));
        Program.Press("SpeedItem", "popupMenu");
        Assert.Equal("Boots: encounters move faster.", Find<Popup>("Popup").MainText.text);
    }

    [Fact]
    public void EachTabShowsItsPanelAloneAndGreysItsButton()
    {
        Load();
        string[] panels = { "ShopPanel", "WorldPanel", "ItemPanel", "SettingsPanel" };
        string[] hits = { "ShopButtonHit", "WorldButtonHit", "ItemButtonHit", "SettingsButtonHit" };
        // Going from the last tab to the first makes each press a change from the tab shown before
        // it.
        for (int i = 3; i >= 0; i--)
        {
            Program.Press("Menu", hits[i]);
            for (int j = 0; j < 4; j++)
            {
                Assert.Equal(i == j, GameObject.Find(panels[j]) != null);
                // The chosen tab's button turns grey and every other button white.
                Assert.Equal(i == j ? Color.gray : Color.white, Find<MenuButtonManager>("Menu").buttons[j].GetComponent<Image>().color);
            }
        }
    }

    [Fact]
    public void AWorldChangePlaysThatWorldsSong()
    {
        Load();
        Assert.Contains("Music: plays World1Song", Screen);
        Earn(50);
        Program.Press("Menu", "WorldButtonHit");
        Program.Wait(0.1f);
        Program.Press("World2Button", "OnClick");
        Program.Press("World2Button", "OnClick");
        // Four seconds covers the transition before the new song is checked.
        Program.Wait(4);
        Assert.Contains("Music: plays World2Song", Screen);
    }

    [Fact]
    public void GridsSizeTheirCellsFromTheCanvas()
    {
        Load(bosses: true);
        // Cell sizes are worked out from the canvas for the shop list, for the item grid with its
        // left padding, and for the loot roller.
        Assert.Contains("ShopPanel/GrogList: cells 1040 x 240", Screen);
        Program.Press("Menu", "ItemButtonHit");
        Program.Wait(0.1f);
        Assert.Contains("ItemPanel/ItemGrid: cells 270 x 192", Screen);
        Assert.Equal(43, Find<GridLayoutGroup>("ItemGrid").padding.left);
        // With bosses on, this kill opens the loot roller, whose grid is checked next.
        Kill(0.1f);
        Assert.Contains("LootContent: cells 192 x 192", Screen);
    }

    [Fact]
    public void GoldIsFormattedByBands()
    {
        Load();
        GoldUpdater format = Find<GoldUpdater>("GoldHandler");
        // Below 1000 the amount is cut down to a whole number; above that it gets one decimal at
        // most and a K, M or B suffix, with no trailing .0.
        Assert.Equal("0", format.formatGold(0.5));
        Assert.Equal("999", format.formatGold(999.9));
        Assert.Equal("12.3 K", format.formatGold(12345));
        Assert.Equal("2.5 M", format.formatGold(2500000));
        Assert.Equal("3 B", format.formatGold(3e9));
    }

    [Fact]
    public void RulesOfChanceCostAndCrits()
    {
        Load();
        World world = Encounters.currentWorld;
        // With {1, 1001} the second encounter is chosen, and with {1} none at all.
        world.RNGWeight = new double[] { 1, 1001 };
        Assert.Same(world.encounters[1], world.randomChooser());
        world.RNGWeight = new double[] { 1 };
        Assert.Null(world.randomChooser());

        ButtonGrog dps = Helper("DpsHelperButton");
        dps.currentLevel = 2;
        dps.multiPlier = 2;
        dps.UpdateCost();
        // The DPS helper from level 2, buying two levels: 10 × 1.1² + 10 × 1.1³ = 12.1 + 13.31 =
        // 25.41.
        Assert.Equal(10 * 1.21 + 10 * 1.331, dps.Upcost, 4);

        // A chance of 1001 makes this tap a crit, which deals ClickDamage × CritDamage.
        Player.CritChance = 1001;
        double health = Encounters.Health;
        Program.Tap();
        Assert.Equal(health - Player.ClickDamage * Player.CritDamage, Encounters.Health, 4);
    }

    [Fact]
    public void ASaveOfOtherTypesIsRefusedAndAnEmptyOneStartsFresh()
    {
        // A valid BinaryFormatter stream of another type makes LoadSave throw
        // SerializationException instead of returning it.
        using (FileStream stream = File.Create(SavePath))
        {
            new BinaryFormatter().Serialize(stream, new System.Collections.ArrayList { 1 });
        }
        Assert.Throws<SerializationException>(() => SaveSystem.LoadSave());
        // An empty file, by contrast, lets the scene start fresh with 1 gold and a kill count of
        // 1.
        File.WriteAllBytes(SavePath, new byte[0]);
        Load();
        Assert.Equal(1, Player.gold);
        Assert.Equal(1, Encounters.currentWorld.enemiesKilled);
    }
}
