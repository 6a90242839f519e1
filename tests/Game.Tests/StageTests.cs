/*
 * Reaches the stage select through the remote's menus, with the save's stage locks and scores set
 * beforehand, and plays stages by advancing the engine. The helpers are internal because the menu
 * tests reuse them to reach a stage. Key taps a key, Hold keeps it down for a span, and Until
 * steps frame by frame until a condition holds or a frame limit runs out. The stage tests then
 * read the level controller's lists of enemies, bullets and bosses and the boss's animator to
 * check timing, blocking, scoring and phase changes.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The stage select and a stage's play (player, enemies on their ticks, AI phases, the border),
/// driven with the remote's keys as the host drives them.
/// </summary>
public class StageTests
{
    /// <summary>
    /// The key that confirms in these menus, the one Key taps to choose.
    /// </summary>
    const KeyCode OK = (KeyCode)10;

    internal static void Key(KeyCode key)
    {
        Input.SetKey(key, true); Engine.Step();
        Input.SetKey(key, false); Engine.Run(0.5f);
    }

    internal static void Hold(KeyCode key, float seconds)
    {
        // Held through the whole span, then released with one step, so the release is seen before
        // the next assertion.
        Input.SetKey(key, true); Engine.Run(seconds);
        Input.SetKey(key, false); Engine.Step();
    }

    internal static void Until(Func<bool> done, float seconds = 30f)
    {
        // Runs at most seconds × 30 steps (900 for the default) and stops at the first step where
        // done holds. It does not fail on its own; the assertion after it does.
        for (int i = 0; i < seconds * 30 && !done(); i++) Engine.Step();
    }

    internal static string Label(string path) => GameObject.Find(path).GetComponent<Text>().text;
    internal static bool Shown(string path) => GameObject.Find(path) != null;

    // Start Game, Skip the course, Continue Game, chapter 1: the stage select (save edits first).
    internal static Boot Select(Action<LevelArchive> save = null)
    {
        var boot = new Boot().Start();
        // The edits go into the save after boot and before the stage select opens, so it draws
        // from the edited archive.
        save?.Invoke(Main.archiveMgr.currArchive.levelArc);
        // Start Game, Down to skip the course, confirm back to the title, Continue Game, chapter
        // 1, then time for the stage select to open.
        Key(OK); Key(KeyCode.DownArrow); Key(OK);
        Key(OK); Key(OK);
        Engine.Run(1.5f);
        return boot;
    }

    // Stage n of chapter 1 (unlocked in the save), past Ready and Go.
    internal static Boot Stage(int n)
    {
        // Unlocks stage indexes 0 to n−1. For n = 5 that is indexes 0 to 4, and four Downs reach
        // stage 5.
        var boot = Select(a => { for (int i = 0; i < n; i++) a.levelScores[0].stageScores[i].isLock = false; });
        for (int i = 1; i < n; i++) Key(KeyCode.DownArrow);
        Key(OK);
        // Covers the load and the Ready and Go, so play has started when the helper returns.
        Engine.Run(3.5f);
        return boot;
    }

    [Fact]
    public void StageSelectShowsLocksStarsAndTargetsAndStartsTheChosenStage()
    {
        // Only stage index 1 is unlocked, with a stored score of 900.
        using var boot = Select(a => { a.levelScores[0].stageScores[1].isLock = false; a.levelScores[0].stageScores[1].score = 900; });
        Transform tiles = GameObject.Find("UI/LevelInformation/LevelsPlane").transform;
        Assert.Equal(5, tiles.childCount);
        // The third tile still shows its lock, and the second shows its first Mission mark.
        Assert.True(tiles.GetChild(2).FindChild("StaticLock").gameObject.activeSelf);
        Assert.True(tiles.GetChild(1).FindChild("Mission/1").gameObject.activeSelf);
        Assert.Equal("500", Label("UI/LevelInformation/InformationDescribe/one/score"));
        // Down moves to stage 2, whose target scores 800 and 450 replace stage 1's 500.
        Key(KeyCode.DownArrow);
        Assert.Equal("800", Label("UI/LevelInformation/InformationDescribe/one/score"));
        Assert.Equal("450", Label("UI/LevelInformation/InformationDescribe/three/count"));
        Assert.True(Shown("UI/LevelInformation/InformationDescribe/one/through"));
        // Confirming starts stage 2 through the loading panel.
        Key(OK);
        Assert.True(Shown("UI/Loading"));
        Engine.Run(2f);
        Assert.True(Shown("UI/Fighting/P1_Score"));
        Assert.Equal(2, Main.levelControl.stageID);
    }

    [Fact]
    public void ALockedStageCannotBeChosen()
    {
        using var boot = Select();
        // Stage 2 is locked, so Down leaves stage 1 selected (its target 500 is still shown) and
        // confirm starts stage 1.
        Key(KeyCode.DownArrow);
        Assert.Equal("500", Label("UI/LevelInformation/InformationDescribe/one/score"));
        Key(OK);
        Engine.Run(2f);
        Assert.Equal(1, Main.levelControl.stageID);
    }

    [Fact]
    public void PlayerFliesInEnemiesComeOnTheirTicksAndTheRemoteSteers()
    {
        using var boot = Stage(1);
        Transform player = Main.levelControl.GetPlayer().transform;
        Transform bg = GameObject.Find("Level/LayerBg").transform.GetChild(0);
        float bgX = bg.position.x;
        Assert.True(LevelController.LevelStart);
        // The player starts at x ≈ -7.11 (one decimal) and no enemy exists until its tick.
        Assert.Equal(-7.11f, player.position.x, 1);
        Assert.Empty(Main.levelControl.allEnemys);
        Engine.Run(1.5f);
        Assert.Equal(2, Main.levelControl.allEnemys.Count);
        Transform enemy = Main.levelControl.allEnemys[0].transform;
        float x = enemy.position.x;
        // Half a second of Up brings the player to y ≈ 3. In the same time the enemy moves more
        // than one unit left, the background scrolls, and the player fires on its own.
        Hold(KeyCode.UpArrow, 0.5f);
        Assert.Equal(3f, player.position.y, 1);
        Assert.True(enemy.position.x < x - 1f);
        Assert.NotEqual(bgX, bg.position.x);
        Assert.NotEmpty(Main.levelControl.allPlayerBullets);
        Assert.Contains("JiQiangAudio", Engine.SoundsPlayed);
        Assert.Equal("0", Label("UI/Fighting/P1_Score"));
    }

    [Fact]
    public void ThePadStickSteersUpToTheBorderAndTheFireButtonIsHeldToFire()
    {
        using var boot = Stage(1);
        Input.SetJoystickNames("pad1");
        Main.inputControl.gameObject.SendMessage("AndroidUpdateJoy", "0-");
        Transform player = Main.levelControl.GetPlayer().transform;
        // axisX0 +1 steers left. After one second the player is stopped at the border, so a second
        // second does not move it.
        Input.SetAxis("axisX0", 1f);
        Engine.Run(1f);
        float x = player.position.x;
        Engine.Run(1f);
        Assert.Equal(x, player.position.x);
        Assert.InRange(x, -9f, -8.2f);
        // Steering right for half a second moves it more than two units.
        Input.SetAxis("axisX0", -1f);
        Engine.Run(0.5f);
        Assert.True(player.position.x > x + 2f);
        // A one step press released at once does not leave the player firing. Only a held button
        // does.
        Input.SetButton("Button0", true); Engine.Step();
        Input.SetButton("Button0", false); Engine.Step();
        Assert.False(Main.levelControl.GetPlayerController()._emittingBullet);
        Input.SetButton("Button0", true); Engine.Step();
        Assert.True(Main.levelControl.GetPlayerController()._emittingBullet);
    }

    [Fact]
    public void ABlockingEnemyHoldsTheScheduleUntilItIsGone()
    {
        using var boot = Stage(1);
        // The player's emitter is off so the blocking enemy stays alive until the test kills it.
        Main.levelControl.GetPlayerController().TogglePlayerEmitter(false);
        Until(() => Main.levelControl.allBlockEnemys.Count > 0);
        RoleController blocker = Main.levelControl.allBlockEnemys.Single();
        Assert.True(Main.levelControl.LevelBlocked());
        // While the blocker lives, the stage does not reach its end check.
        Engine.Run(2.5f);
        Assert.False(Main.levelControl.checkEnd);
        int score = Main.levelControl.score;
        // Killing it with damage equal to its hp adds 500 to the score. The schedule goes on, and
        // one second later checkEnd is set.
        blocker.getDamage(blocker.hp);
        Assert.Equal(score + 500, Main.levelControl.score);
        Engine.Run(1f);
        Assert.False(Main.levelControl.LevelBlocked());
        Assert.True(Main.levelControl.checkEnd);
    }

    [Fact]
    public void TheBossChangesPhaseByTimeAndByHealth()
    {
        using var boot = Stage(5);
        // The emitter is off and the player cannot be damaged, so only time and the test's own
        // damage change the boss.
        Main.levelControl.GetPlayerController().TogglePlayerEmitter(false);
        Main.levelControl.GetRoleController()._safeFromAllDamage = true;
        Until(() => Main.levelControl.allBoss.Count > 0);
        RoleController boss = Main.levelControl.allBoss.Single();
        Animator root = boss.transform.FindChild("root").GetComponent<Animator>();
        Assert.True(Shown("UI/Fighting/Boss_HP"));
        Assert.Equal(1, root.GetInteger("phase"));
        // Phase 2 follows by time alone, and it brings a MovingEmitter on the boss.
        Engine.Run(8.2f);
        Assert.Equal(2, root.GetInteger("phase"));
        Assert.NotNull(boss.GetComponentInChildren<MovingEmitter>());
        // Half of maxHp in damage moves it to phase 3 on the next step, and the red HP bar scales
        // to 0.5.
        boss.getDamage(boss.maxHp / 2);
        Engine.Step();
        Assert.Equal(3, root.GetInteger("phase"));
        Assert.Equal(0.5f, GameObject.Find("UI/Fighting/Boss_HP/Boss_Red_HP").transform.localScale.x, 2);
    }
}
