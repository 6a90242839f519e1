/*
 * Plays items, pads, pause and the bonus stage. Keys go through StageTests, Pads reports
 * joysticks, and Button presses one pad button for a frame. Each check follows a Step or a Run and
 * reads UI objects, the player controller, Engine's sound log or the save. The save is often
 * reloaded with a new Boot on the same SaveDir to prove a value was written. BonusScreen opens the
 * bonus stage from the title, after an optional edit of the save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static StageTests;

/// <summary>
/// Drops and items, player 2, pause, quit and restart, and the bonus stage, driven with the
/// remote's keys and the pads' buttons as the host drives them.
/// </summary>
public class ItemsPauseTests
{
    const KeyCode OK = (KeyCode)10;
    /// <summary>
    /// Path prefix of player 1's item panel; the icon, count and Blank objects are under it.
    /// </summary>
    const string Item = "UI/Fighting/HideP1/P1_ItemIconBottom/";

    // The Android side reports n pads (slot 0 reads Button0, slot 1 Button0a), or no device at all.
    static void Pads(int n)
    {
        Input.SetJoystickNames(Enumerable.Range(1, n).Select(i => "pad" + i).ToArray());
        // The message lists the slots as "0-" for each pad, so two pads send "0-1-" and no pads
        // send an empty string.
        Main.inputControl.gameObject.SendMessage("AndroidUpdateJoy", string.Concat(Enumerable.Range(0, n).Select(i => i + "-")));
        Engine.Step();
    }

    static void Button(string b)
    {
        // The button is down for one step, then up, with 0.3 s before the next input.
        Input.SetButton(b, true); Engine.Step();
        Input.SetButton(b, false); Engine.Run(0.3f);
    }

    static PlayerController P1 => Main.levelControl.GetPlayerController();
    /// <summary>
    /// First throws if the save holds no item with that id.
    /// </summary>
    static ItemInfoArchive SavedItem(int id) => Main.archiveMgr.currArchive.itemArc.items.First(i => i.id == id);

    [Fact]
    public void GoldIsPickedUpAndTheItemButtonUsesTheChosenItem()
    {
        using var boot = Stage(1);
        Pads(1);
        Assert.Equal("bomb", GameObject.Find(Item + "P1_ItemIcon").GetComponent<RawImage>().texture.name);
        Button("Button5");
        Assert.Equal("shield", GameObject.Find(Item + "P1_ItemIcon").GetComponent<RawImage>().texture.name);
        Button("Button1");
        Assert.Equal("1", Label(Item + "P1_ItemCount"));
        // Button1 uses the item: the count reads 1 and the Blank fill is over half.
        Assert.True(GameObject.Find(Item + "Blank").GetComponent<Image>().fillAmount > 0.5f);
        Button("Button1");
        // The second press right after does not use another one: the save still holds 1, and still
        // does after the reload below.
        Assert.Equal(1, SavedItem(5).count);
        Until(() => Main.levelControl.gold > 0);
        Assert.Contains("GoldTakeUpAudio", Engine.SoundsPlayed);
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<SpriteRenderer>(), r => r.sprite != null && r.sprite.name.StartsWith("y"));
        new Boot(boot.SaveDir).Start();
        Assert.Equal(1, SavedItem(5).count);
    }

    [Fact]
    public void AThunderOfAFractionOfTheAttackTakesBackWhatItGave()
    {
        using var boot = Stage(1);
        Pads(1);
        ItemConfig thunder = Main.dataLoader.itemData.getItemConfigById(9);
        // Item 9 is set to add a fifth of the attack for 1 s.
        thunder.attack = 0.2f;
        thunder.attacktime = 1;
        int attack = P1.role.attack;
        Button("Button5"); Button("Button5");
        Button("Button1");
        // With attack 100 that is 100 + 100 / 5 = 120, and back to 100 one second later. The
        // division is integer division and truncates.
        Assert.Equal(attack + attack / 5, P1.role.attack);
        Engine.Run(1f);
        Assert.Equal(attack, P1.role.attack);
    }

    [Fact]
    public void TheChangeWeaponButtonGoesFromGunToLaserToMissileAndBack()
    {
        using var boot = Stage(1);
        Pads(1);
        Button("Button4");
        Assert.Equal("laser", GameObject.Find("UI/Fighting/HideP1/P1_WeaponIconBottom/P1_WeaponIcon").GetComponent<RawImage>().texture.name);
        Engine.SoundsPlayed.Clear();
        // Button0 stays held from here on, and half a second of fire plays only the laser sound.
        Input.SetButton("Button0", true); Engine.Run(0.5f);
        Assert.Contains("JiGuangAudio", Engine.SoundsPlayed);
        Assert.DoesNotContain("JiQiangAudio", Engine.SoundsPlayed);
        Button("Button4");
        Assert.Equal(3, P1.typeOfWeapon);
        Button("Button4");
        Assert.Equal(1, P1.typeOfWeapon);
        Assert.Equal("gun", GameObject.Find("UI/Fighting/HideP1/P1_WeaponIconBottom/P1_WeaponIcon").GetComponent<RawImage>().texture.name);
    }

    // Drops item id on player 1, as an enemy's death does, and lets the player take it.
    static void PickUp(int id)
    {
        // One unit of the item is dropped on the player, and 0.2 s is left for the pickup.
        Main.levelGen.ActualCreateItem(new List<DropItemInfo> { new DropItemInfo { nItemID = id, nNum = 1 } }, P1.transform.position);
        Engine.Run(0.2f);
    }

    static bool OnPlayer(string effect) => P1.GetComponentsInChildren<Transform>().Any(t => t.name.StartsWith(effect));

    [Fact]
    public void EachPickupKindActsOnThePlayer()
    {
        using var boot = Stage(1);
        RoleController role = P1.role;
        int score = Main.levelControl.score;
        PickUp(10);
        // Traced: item 10 adds 200 score, item 2 raises hp from 100 to 400, item 3 adds a buff and
        // item 4 a countdown. Item 6 sets weapon slot 2, item 7 sets reverse with a debuff, and
        // item 8 clears reverse and blinds.
        Assert.Equal(score + 200, Main.levelControl.score);
        role.hp = 100;
        PickUp(2);
        Assert.Equal(400, role.hp);
        PickUp(3);
        Assert.True(OnPlayer("Buff_E"));
        PickUp(4);
        Assert.True(P1.DaoJiShi.activeSelf);
        PickUp(6);
        Assert.Equal(2, P1.indexOfWeapon_1);
        PickUp(7);
        Assert.True(P1._reverse);
        Assert.True(OnPlayer("Debuff_1"));
        PickUp(8);
        Assert.False(P1._reverse);
        Assert.True(OnPlayer("Blind_E"));
        Assert.True(Shown("UI/Fighting/PlaneBlank"));
    }

    // Debuff icons cross-fade in their last 4 seconds; with _destroy set, an effect removes itself
    // after its fade (icons) or its lifetime (no icons), also when the pool hands it out again.
    [Fact]
    public void DebuffEffectsCrossFadeAndEndAgainWhenThePoolReusesThem()
    {
        using var boot = Stage(1);
        foreach (string name in new[] { "Debuff_E", "Buff_E" })
        {
            Transform e = Main.dataLoader.EmitEffect(name).transform;
            e.GetComponent<ParticleLifeController>()._destroy = true;
            for (int use = 0; use < 2; use++)
            {
                // Keeps taking effects from the pool until it hands back e, so the second pass
                // checks the reused instance.
                if (use > 0) while (Main.dataLoader.EmitEffect(name).transform != e) { }
                bool icons = name == "Debuff_E";
                if (icons) Assert.Equal(1f, e.FindChild("Debuff_1").GetComponent<SpriteRenderer>().material.color.a);
                // At 2.5 s the effect is still out with both icons on, mid cross-fade; by 5.5 s
                // the pool has it back.
                Engine.Run(2.5f);
                Assert.True(Main.dataLoader.effectPool.IsSpawned(e));
                if (icons) Assert.True(e.FindChild("Debuff_1").gameObject.activeSelf && e.FindChild("Debuff_2").gameObject.activeSelf);
                Engine.Run(3f);
                Assert.False(Main.dataLoader.effectPool.IsSpawned(e));
            }
        }
    }

    [Fact]
    public void ASecondPadJoinsAsPlayerTwo()
    {
        using var boot = Stage(1);
        Pads(1);
        // Going from one pad to two brings up player two's start prompt.
        Pads(2);
        Assert.True(Shown("UI/Fighting/P2/P2_Start"));
        // Button10a is read from slot 1. A second later player two plays on Joy2, and the stage is
        // not paused.
        Button("Button10a");
        Engine.Run(1f);
        PlayerController p2 = Main.levelControl.GetPlayer2Controller();
        Assert.Equal("Joy2", p2.paramJoy);
        Assert.True(Shown("UI/Fighting/P2/HideP2/Player2Blood"));
        Assert.False(Shown("UI/Fighting/StopPlane"));
        float y = p2.transform.position.y;
        // axisY01 at 1 for 0.3 s moves player two up by more than a unit, while player 1 stays at
        // x = -7.11.
        Input.SetAxis("axisY01", 1); Engine.Run(0.3f);
        Input.SetAxis("axisY01", 0); Engine.Step();
        Assert.True(p2.transform.position.y > y + 1);
        Assert.Equal(-7.11f, P1.transform.position.x, 1);
    }

    [Fact]
    public void PauseResumesAfterTheCountQuitAndRestartClearTheStage()
    {
        using var boot = Stage(1);
        // A BadEffect-tagged child with no DebuffController must not stop the pause from working.
        new GameObject("Mark") { tag = "BadEffect" }.transform.parent = P1.transform;   // without a DebuffController
        Key(KeyCode.Menu);
        Assert.True(Shown("UI/Fighting/StopPlane/Resume/selectedButton"));
        Assert.True(Main.timeMgr._pauseGame);
        Key(OK);
        // Resuming shows a 3 count, and after 3 s the game runs again.
        Assert.True(Shown("UI/Fighting/DaoShu/3"));
        Engine.Run(3f);
        Assert.False(Main.timeMgr._pauseGame);
        Key(KeyCode.Escape);
        Key(KeyCode.DownArrow);
        // Escape, DownArrow, OK restarts: after 5 s the stage runs with a player and a score of 0.
        Key(OK);
        Engine.Run(5f);
        Assert.True(LevelController.LevelStart);
        Assert.NotNull(Main.levelControl.GetPlayer());
        Assert.Equal("0", Label("UI/Fighting/P1_Score"));
        Key(KeyCode.Menu);
        Key(KeyCode.DownArrow);
        Assert.True(Shown("UI/Fighting/StopPlane/Quit/selectedButton"));
        Key(OK);
        Engine.Run(1f);
        Assert.True(Shown("UI/GameStart/ContinueGame"));
        Assert.False(Shown("UI/Fighting"));
        Assert.Null(Main.levelControl.GetPlayer());
    }

    [Fact]
    public void GoingToTheBackgroundOrLosingEveryDeviceFreezesTheStage()
    {
        using var boot = Stage(1);
        Until(() => Main.levelControl.allBullets.Count > 0);
        Transform bullet = Main.levelControl.allBullets[0].transform;
        // Going to the background freezes the stage: a live bullet stays put for 2 s under the
        // pause panel.
        Engine.ApplicationPause(true); Engine.Step();
        Vector3 at = bullet.position;
        Engine.Run(2f);
        Assert.Equal(at, bullet.position);
        Assert.True(Shown("UI/Fighting/StopPlane"));
        Key(OK);
        Engine.Run(3.2f);
        Assert.NotEqual(at, bullet.position);
        Pads(0);
        Assert.True(Shown("UI/Fighting/StopPlane"));
        Assert.True(Shown("UI/NoDevice"));
    }

    // Skips the course, then opens the bonus stage screen from the title.
    static Boot BonusScreen(Action<GameArchive> save = null)
    {
        var boot = new Boot().Start();
        // The save is edited before any key is sent, so the bonus screen opens on the edited
        // values.
        save?.Invoke(Main.archiveMgr.currArchive.gameArc);
        Key(OK); Key(KeyCode.DownArrow); Key(OK);
        Key(KeyCode.DownArrow); Key(OK);
        Engine.Run(1.5f);
        return boot;
    }

    [Fact]
    public void SwitchingItemsAroundTheEndKeepsTheChosenItemShown()
    {
        // The next start after the course was skipped: the bonus stage has no stage current,
        // and its item panel shows once an item is chosen.
        using var boot = new Boot().Start();
        Key(OK); Key(KeyCode.DownArrow); Key(OK);
        boot.Start();
        Pads(1);
        Input.SetAxis("axisY0", -1); Engine.Step();
        Input.SetAxis("axisY0", 0); Engine.Run(1f);
        Button("Button0");
        Engine.Run(1.5f);
        Button("Button0");
        Engine.Run(5f);
        for (int i = 0; i < 3; i++) Button("Button5");
        Assert.Equal("bomb", GameObject.Find(Item + "P1_ItemIcon").GetComponent<RawImage>().texture.name);
    }

    [Fact]
    public void TheBonusStageCountsGoldLightsTheChestsAndSaves()
    {
        using var boot = BonusScreen();
        Assert.Equal("1000", Label("UI/LevelEx/CoinBox/Gold/Count"));
        Assert.Equal("0", Label("UI/LevelEx/GoldBegin/Label_1/Count"));
        Key(OK);
        Engine.Run(5f);
        Transform chest1 = GameObject.Find("UI/Fighting/LevelExScore/ScoreBottom/chest1").transform;
        // Five seconds in, chest 1 sits at local x 0. Thirty-five seconds later it is lit and gold
        // has been counted.
        Assert.Equal(0f, chest1.localPosition.x, 2);
        Engine.Run(35f);
        Assert.True(chest1.FindChild("chest").gameObject.activeSelf);
        Assert.NotEqual("0", Label("UI/Fighting/LevelExGold/GoldCount"));
        Engine.Run(30f);
        Assert.True(Shown("UI/MissionComplete/Success"));
        Assert.True(Shown("UI/Fighting/LevelExScore/ScoreBottom/chest3/chest"));
        int gold = Main.levelControl.gold;
        new Boot(boot.SaveDir).Start();
        // After a reload the save holds the 1000 gold plus the stage's gold, and one entry used.
        Assert.Equal(1000 + gold, Main.archiveMgr.currArchive.gameArc.gold);
        Assert.Equal(1, Main.archiveMgr.currArchive.gameArc.exTime);
    }

    [Fact]
    public void FreeEntriesRunOutForTheDayAndComeBackTheNextDay()
    {
        // With two entries today and 4 diamonds, the hour label shows and OK is refused with the
        // error sound.
        using var boot = BonusScreen(arc => { arc.exTime = 2; arc.date = DateTime.Now.Date; arc.diamond = 4; });
        Assert.True(Shown("UI/LevelEx/GoldBegin/Label_2/Hour"));
        Key(OK);
        Assert.True(Shown("UI/LevelEx/GoldBegin"));
        Assert.Contains("ErrorAudio", Engine.SoundsPlayed);
        Key(KeyCode.DownArrow);
        Key(OK);
        Assert.True(Shown("UI/Charge/Message"));
        // Choosing the paid entry opens the charge message and costs no diamonds.
        Assert.Equal(4, Main.archiveMgr.currArchive.gameArc.diamond);
        Key(KeyCode.Escape);
        // Moving the saved date to yesterday brings the free entries back: the count reads 0 and
        // the hour label hides.
        Main.archiveMgr.currArchive.gameArc.date = DateTime.Now.Date.AddDays(-1);
        Key(OK);
        Engine.Run(1.5f);
        Assert.Equal("0", Label("UI/LevelEx/GoldBegin/Label_1/Count"));
        Assert.False(Shown("UI/LevelEx/GoldBegin/Label_2"));
    }

    [Fact]
    public void BeforeTheCourseIsPassedTheBonusStageTakesNoEntryAndItsScreenComesBack()
    {
        using var boot = new Boot().Start();
        Key(KeyCode.DownArrow); Key(OK);
        Key(OK);
        Engine.Run(2f);
        Key(OK);
        Engine.Run(1f);
        Assert.True(Shown("UI/Tutorial/107"));
        Assert.False(Shown("UI/LevelEx"));
        // Before the course is passed, entering shows tutorial 107 instead of the bonus screen and
        // uses no entry.
        Assert.Equal(0, Main.archiveMgr.currArchive.gameArc.exTime);
        Key(OK);
        Engine.Run(1.5f);
        Key(KeyCode.DownArrow);
        // Back on the screen, the diamond entry is selected and no stage has started.
        Assert.True(Shown("UI/LevelEx/DiamondBegin/selectedButton"));
        Assert.False(LevelController.LevelStart);
    }
}
