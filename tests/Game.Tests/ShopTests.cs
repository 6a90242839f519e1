/*
 * Reaches the shop on a pad from a fresh save and checks the prices, the currency counts, the item
 * stacks and the save after each buy. L1 and R1 step through the tabs, and the stick moves along
 * the carousel. Money packs go through the platform interface: a buy only records the bridge call,
 * and the grant comes from the success callback. The item information and game mode panels are
 * opened by calling their own methods, and the save file is read back to show a buy was written at
 * once.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The shop (tabs, carousel, upgrades, items, packs), money purchases through the platform
/// bridge, and the item information, Equipment and Game mode panels. Driven with a pad, whose
/// L1/R1 change the shop's tabs.
/// </summary>
public class ShopTests
{
    /// <summary>
    /// Path prefix of the shop panel. The description, coin box and carousel all sit under it.
    /// </summary>
    const string Bg = "UI/Items/ItemsListBG/";

    // A fresh save skips the course (which saves from then on), then opens the shop.
    static Boot Shop(Boot boot = null)
    {
        boot = (boot ?? new Boot()).Start();
        Input.SetJoystickNames("pad1");
        Main.inputControl.gameObject.SendMessage("AndroidUpdateJoy", "0-");
        // Start Game, Down to skip the course, back on the title with Continue Game. Two Downs
        // from there reach Shop, and Button0 opens it.
        Button("Button0");
        Stick("axisY0", -1);
        Button("Button0");
        Stick("axisY0", -1);
        Stick("axisY0", -1);
        Button("Button0");
        return boot;
    }

    /// <summary>
    /// Waits a full second, longer than in the menu tests, so the shop's panels have finished
    /// opening before the next input.
    /// </summary>
    static void Button(string b)
    {
        Input.SetButton(b, true); Engine.Step();
        Input.SetButton(b, false); Engine.Run(1f);
    }

    // axisX0 -1 is right on this pad, axisY0 -1 is down.
    static void Stick(string axis, float v)
    {
        Input.SetAxis(axis, v); Engine.Step();
        Input.SetAxis(axis, 0); Engine.Run(1f);
    }

    static string Label(string path) => GameObject.Find(path).GetComponent<Text>().text;
    static GameArchive Arc => Main.archiveMgr.currArchive.gameArc;
    /// <summary>
    /// First throws if the save has no item with that id, so a missing stack fails loudly.
    /// </summary>
    static int Count(int itemId) => Main.archiveMgr.currArchive.itemArc.items.First(i => i.id == itemId).count;

    [Fact]
    public void ShopUpgradesBuysWithEachCurrencyAndKeepsItAfterRestart()
    {
        using var boot = Shop();
        // The first tab's first entry is an upgrade: on a fresh save gold is 1000, and the level
        // up takes it to 800 and the level shown to 2.
        Button("Button0");
        Assert.Equal("2", Label(Bg + "ItemDescribeBG/Describe/CurLevel"));
        Assert.Equal("800", Label(Bg + "CoinBox/Gold/Count"));
        // R1 goes to the next tab. Its fourth carousel slot shows the shield sprite, and one step
        // right selects Shield.
        Button("Button5");
        Assert.Equal("shielda", GameObject.Find(Bg + "ItemsList/3").GetComponent<Image>().sprite.name);
        Stick("axisX0", -1);
        Assert.Equal("Shield", Label(Bg + "ItemDescribeBG/Title"));
        // Shield costs crystals: 20 becomes 15.
        Button("Button0");
        Assert.Equal("15", Label(Bg + "CoinBox/Crystal/Count"));
        Button("Button5");
        // The next tab, two steps right, is the Diamond Pack. It adds 3000 gold, so 800 becomes
        // 3800.
        Stick("axisX0", -1);
        Stick("axisX0", -1);
        Assert.Equal("Diamond Pack", Label(Bg + "ItemDescribeBG/Title"));
        Button("Button0");
        Assert.Equal("3800", Label(Bg + "CoinBox/Gold/Count"));

        // After the restart every buy is read back from the save, and the engine logged no errors.
        boot.Start();
        Assert.Equal(2, Main.archiveMgr.currArchive.playerArchive.attackId);
        Assert.Equal(new[] { 3800, 15, 5 }, new[] { Arc.gold, Arc.crystal, Arc.diamond });
        Assert.Equal(new[] { 6, 6, 2 }, new[] { Count(4), Count(5), Count(9) });
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void MoneyPackReachesThePlatformAndOnlyItsSuccessCallbackGrantsIt()
    {
        using var boot = Shop();
        // L1 from the first tab wraps to the last one. One step left (axisX0 +1) selects Super
        // Pack.
        Button("Button4");
        Stick("axisX0", 1);
        Assert.Equal("Super Pack", Label(Bg + "ItemDescribeBG/Title"));
        Button("Button0");
        // Buying only calls BuySuff on the bridge, so gold 1000, crystals 20 and three of item 4
        // are unchanged.
        Engine.Run(5f);
        Assert.Contains("BuySuff(4)", AndroidJavaObject.Calls);
        Assert.Equal(new[] { 1000, 20, 3 }, new[] { Arc.gold, Arc.crystal, Count(4) });

        // Starting the order passes the order id, the pack id, a price value and the pack's name
        // to the bridge.
        Main.dangbeiInterface.StartOrderPay("A1");
        Assert.Contains("StartPay(A1, 4, 6, Super Pack)", AndroidJavaObject.Calls);
        // The success callback with pack id 4 grants +5000 gold, +50 crystals and +5 of item 4,
        // refreshes the coin box, reports BuyGift and saves at once.
        Main.dangbeiInterface.cbOrderSeccess("4");
        Assert.Equal(new[] { 6000, 70, 8 }, new[] { Arc.gold, Arc.crystal, Count(4) });
        Assert.Equal("6000", Label(Bg + "CoinBox/Gold/Count"));
        Assert.Contains("BuyGift(4, 1)", AndroidJavaObject.Calls);
        boot.Start();
        Assert.Equal(6000, Arc.gold);
    }

    [Fact]
    public void MaxGradeSellsNothingAndEachShortCurrencyShowsTheChargePrompt()
    {
        using var boot = Shop();
        // Puts the attack at its last grade and empties all three currencies.
        Main.archiveMgr.currArchive.playerArchive.attackId = Main.dataLoader.gradeData.attackLevelCount;
        Arc.gold = Arc.crystal = Arc.diamond = 0;
        // R1 then L1 leaves and re-enters the first tab, so it redraws with the max grade: a Max
        // mark and no level up button.
        Button("Button5");
        Button("Button4");
        Assert.NotNull(GameObject.Find(Bg + "ItemDescribeBG/LevelMax/Max"));
        Assert.Null(GameObject.Find(Bg + "LevelUpButton_1"));
        // At max grade confirming changes nothing and plays no level up sound.
        Button("Button0");
        Assert.Equal(Main.dataLoader.gradeData.attackLevelCount, Main.archiveMgr.currArchive.playerArchive.attackId);
        Assert.DoesNotContain("ShengJiChengGongAudio", Engine.SoundsPlayed);

        // Each short currency opens the charge prompt with its own message and buys nothing: gold
        // for HP (hpId stays 1), crystals for the shield (two of item 5), then diamonds on the
        // last tab.
        Stick("axisX0", -1);
        Button("Button0");
        Assert.Equal("Not enough gold. Top up?", Label("UI/Charge/Message"));
        Assert.Equal(1, Main.archiveMgr.currArchive.playerArchive.hpId);
        Button("Button5");
        Stick("axisX0", -1);
        Button("Button0");
        Assert.Equal("Not enough crystals. Top up?", Label("UI/Charge/Message"));
        Assert.Equal(2, Count(5));
        Button("Button5");
        Stick("axisX0", 1);
        Stick("axisX0", 1);
        Button("Button0");
        Assert.Equal("Not enough diamonds. Top up?", Label("UI/Charge/Message"));
        // One message sound per prompt, three in all.
        Assert.Equal(3, Engine.SoundsPlayed.Count(s => s == "XiaoXiTiShiAudio"));
        Assert.Equal(3, Count(4));
    }

    [Fact]
    public void AFullStackCostsNothingHpOutgrowsAttackAndWeaponsSortByLevel()
    {
        using var boot = Shop();
        // With hpId at 5 the next HP level costs 750 gold: 1000 becomes 250 and hpId becomes 6.
        Main.archiveMgr.currArchive.playerArchive.hpId = 5;
        Stick("axisX0", -1);
        Button("Button0");
        Assert.Equal(new[] { 6, 250 }, new[] { Main.archiveMgr.currArchive.playerArchive.hpId, Arc.gold });
        Button("Button5");
        // A stack of 10000 takes no more. The buy is refused with a message and costs no gold.
        Main.archiveMgr.currArchive.itemArc.items[0].count = 10000;
        Button("Button0");
        Assert.Equal(new[] { 250, 10000 }, new[] { Arc.gold, Count(4) });
        Assert.Equal("You have too many items!", Label("UI/Items/BottomMessage/Message"));

        var weapons = Main.archiveMgr.currArchive.weaponArc.weapons;
        weapons.Clear();
        foreach (int id in new[] { 3, 5, 6, 7 }) weapons.Add(new WeaponInfoArchive { id = id });
        // Weapon order comes from each weapon's level, not its id: id 6 sorts ahead of 5 while 3
        // stays first and 7 last.
        MainUI.items.RealignWeapons();
        Assert.Equal(new[] { 3, 6, 5, 7 }, weapons.Select(w => w.id));
    }

    [Fact]
    public void ItemInformationEquipmentAndGameModeOpenThroughTheirOwnMethods()
    {
        using var boot = Shop();
        const string W = "UI/ItemInformation/WeaponInformation/";
        Assert.Null(GameObject.Find(W + "Name"));
        ItemInformationControl info = MainUI.itemInformation;
        // The shop is closed first, so the information panel gets the pad input alone.
        UIManager._instance.ItemPlaneEvent(false);
        // Index 0 of the "Trajectory" list is shown, and the coroutine hooks the panel's input
        // after its delay.
        info.InitialItemInformation(0, "Trajectory");
        info.ItemInformationPlane(true);
        info.StartCoroutine(info.ItemInformationEvent(true));
        Engine.Run(0.5f);
        Assert.Equal("Machine Gun", Label(W + "Name"));
        Assert.Equal("100", Label(W + "CurrentLevel/Damage/Count"));
        Assert.Equal("2", Label(W + "NextLevel/NextLevelLabel/Level"));
        // The level up costs 500 gold, so 1000 becomes 500.
        Button("Button0");
        Assert.Equal(new[] { 500, 2 }, new[] { Arc.gold, Main.archiveMgr.currArchive.playerArchive.hpId });
        // The level up is charged once, moves the weapon on, shows it and is saved at once.
        Assert.Equal(2, Main.archiveMgr.currArchive.weaponArc.weapons[0].id);
        Assert.Equal(new[] { "2", "500" }, new[] { Label(W + "CurrentLevel/Level"), Label("UI/ItemInformation/Gold_Icon/Count") });
        // Reads the save file straight from the boot's folder, to show the level up was written to
        // disk without a separate save.
        Archive saved = new BinarySaver().DeserializeObject(System.IO.Path.Combine(boot.SaveDir, "UserData.save"));
        Assert.Equal(new[] { 500, 2 }, new[] { saved.gameArc.gold, saved.weaponArc.weapons[0].id });
        // With 500 gold left the next level is refused with the gold prompt, and nothing changes.
        Button("Button0");
        Assert.Equal("Not enough gold. Top up?", Label("UI/Charge/Message"));
        Assert.Equal(new[] { 500, 2, 2 }, new[] { Arc.gold, Main.archiveMgr.currArchive.playerArchive.hpId, Main.archiveMgr.currArchive.weaponArc.weapons[0].id });
        // Button1 closes the panel, and the weapon keeps the level it bought.
        Button("Button1");
        Assert.Null(GameObject.Find(W + "Name"));
        Assert.Equal(2, Main.archiveMgr.currArchive.weaponArc.weapons[0].id);

        // An item is paid as the shop pays it (gold, else crystal) and its name is translated.
        UIManager._instance.ItemPlaneEvent(false);
        info.InitialItemInformation(0, "Thunder");
        info.ItemInformationPlane(true);
        info.StartCoroutine(info.ItemInformationEvent(true));
        Engine.Run(0.5f);
        Assert.Equal("Bomb", Label("UI/ItemInformation/ThunderInformation/Name"));
        Button("Button0");
        // The panel is pointed at entry 1 while it stays open. Entry 0 took 200 gold (500 to 300),
        // and entry 1 took 5 crystals (20 to 15).
        info.InitialItemInformation(1, "Thunder");
        Button("Button0");
        Assert.Equal(new[] { 300, 15, 4, 3 }, new[] { Arc.gold, Arc.crystal, Count(4), Count(5) });

        // A panel closed during its input delay takes no input, and opening it again hooks it once.
        var mode = Object.FindObjectOfType<GameModeControl>();
        // Opening and closing in the same frame leaves the panel closed, and the delayed open must
        // not hook it.
        mode.StartCoroutine(mode.GameModeEvent(true));
        mode.StartCoroutine(mode.GameModeEvent(false));
        Engine.Run(1f);
        mode.GameModePlane(true);
        mode.StartCoroutine(mode.GameModeEvent(true));
        Engine.Run(1f);
        // After one real open, one push down leaves curButtonID[0] at 2, so one push is taken
        // once.
        Stick("axisY0", -1);
        Assert.Equal(2, GameObject.Find("UI/GameMode").GetComponent<UIController>().curButtonID[0]);
    }
}
