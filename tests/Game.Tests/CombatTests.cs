/*
 * Plays combat on stage 1, or on a bare Boot for the chapter-end case, and checks the result on
 * the level controller, named UI objects, Engine's sound and error logs and the save. Time moves
 * only through Engine.Step, Engine.Run or StageTests.Until, so each spawn, key or config change is
 * followed by one of them before its effect is asserted. Shot, Spawn and Die set up a bullet, a
 * monster or a death on the current player.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Barrages and weapons, hits and damage, death and revive, and the stage clear, played with the
/// remote's keys as the host plays them.
/// </summary>
public class CombatTests
{
    const KeyCode OK = (KeyCode)10;

    /// <summary>
    /// Looked up on every use, so after a revive or a restart it gives whatever role the level
    /// controller holds then.
    /// </summary>
    static RoleController Player => Main.levelControl.GetRoleController();

    // A bullet of the given row with the given attack, spawned from the pool onto a role.
    static GameObject Shot(int bulletId, int attack, RoleController at)
    {
        BulletConfig bc = Main.dataLoader.bulletData.getBulletConfigById(bulletId);
        GameObject b = Main.dataLoader.CreateBullet(bc.resource);
        b.GetComponent<RoleController>().attack = attack;
        b.GetComponent<RoleController>().InitBulletConfig(bc);
        // Placed on the target's centre, so the very next step can register the hit.
        b.transform.position = at.transform.position;
        return b;
    }

    // A monster row spawned from the enemy pool onto the player, as the level file spawns one.
    static RoleController Spawn(int monsterId, int hp, int attack)
    {
        MonsterConfig mc = Main.dataLoader.monsterData.getMonsterConfigByID(monsterId);
        RoleController rc = Main.dataLoader.CreateEnemy(mc.res).GetComponent<RoleController>();
        // Both come from hp, so the monster starts at full health.
        rc.maxHp = rc.hp = hp;
        rc.attack = attack;
        rc.InitEnemyConfig(mc, 0, 0);
        rc.transform.position = Player.transform.position;
        return rc;
    }

    static void Die()
    {
        // Damage equal to the current hp takes it to zero, and the half second after it lets the
        // death bring up the revive offer.
        Player.getDamage(Player.hp);
        Engine.Run(0.5f);
    }

    [Fact]
    public void EnemiesAimTheirShotsAndTheWeaponFiresByItsType()
    {
        using var boot = StageTests.Stage(1);
        StageTests.Until(() => Main.levelControl.allBullets.Count > 0);
        RoleController shot = Main.levelControl.allBullets[0];
        Assert.Equal(20, shot.attack);
        float d = Vector3.Distance(shot.transform.position, Player.transform.position);
        // Half a second must close the gap to the player by more than a unit, so the shot is aimed
        // at the player.
        Engine.Run(0.5f);
        Assert.True(Vector3.Distance(shot.transform.position, Player.transform.position) < d - 1f);
        Assert.Contains(Main.levelControl.allPlayerBullets, b => b.name.StartsWith("PlayerBullet01") && b.attack == 100);
        Assert.Contains("JiQiangAudio", Engine.SoundsPlayed);

        // Drop row 10 falls a unit to the right of the player. Within 1.5 s it must be taken and
        // must switch the weapon to type 2, the laser.
        Main.levelGen.ActualCreateItem(Main.dataLoader.dropData.getDropConfigById(10).items, Player.transform.position + Vector3.right);
        Engine.Run(1.5f);
        Assert.Equal(2, Main.levelControl.GetPlayerController().typeOfWeapon);
        Assert.Contains("JiGuangAudio", Engine.SoundsPlayed);
        Assert.Contains(Main.levelControl.allPlayerBullets, b => b.name.StartsWith("PlayerLaser01"));
        Assert.Equal("laser", GameObject.Find("UI/Fighting/HideP1/P1_WeaponIconBottom/P1_WeaponIcon").GetComponent<RawImage>().texture.name);
    }

    [Fact]
    public void TheGunKillsForScoreAndDropsEnemyShotsCostHpAndLeaversAreRemoved()
    {
        using var boot = StageTests.Stage(1);
        StageTests.Until(() => Main.levelControl.allEnemys.Count > 0);
        RoleController first = Main.levelControl.allEnemys[0];
        StageTests.Until(() => Main.levelControl.score > 0);
        Assert.Equal("100", StageTests.Label("UI/Fighting/P1_Score"));
        Assert.NotEmpty(Main.levelControl.allItems);
        StageTests.Until(() => Player.hp < Player.maxHp);
        Assert.True(GameObject.Find("UI/Fighting/HideP1/PlayerBlood/Blood").GetComponent<Image>().fillAmount < 1f);
        // Once inactive, the first enemy must be past x = -8.9 and out of allEnemys.
        StageTests.Until(() => !first.gameObject.activeSelf);
        Assert.True(first.transform.position.x < -8.9f);
        Assert.DoesNotContain(first, Main.levelControl.allEnemys);
    }

    [Fact]
    public void ANormalBulletHitsOnceAndDiesAMultiBulletHitsOncePerPass()
    {
        using var boot = StageTests.Stage(1);
        // With the player's emitter off, only the test's shots change the enemy's hp.
        Main.levelControl.GetPlayerController().TogglePlayerEmitter(false);
        StageTests.Until(() => Main.levelControl.allEnemys.Count > 0);
        RoleController enemy = Main.levelControl.allEnemys[0];
        GameObject normal = Shot(11, 30, enemy);
        Engine.Step();
        Assert.Equal(enemy.maxHp - 30, enemy.hp);
        Assert.False(normal.activeSelf);
        GameObject laser = Shot(12, 30, enemy);
        // Held on the enemy for three steps, row 12 hits only once: hp falls to maxHp - 60.
        for (int i = 0; i < 3; i++) { laser.transform.position = enemy.transform.position; Engine.Step(); }
        Assert.Equal(enemy.maxHp - 60, enemy.hp);
        // A step three units away ends the pass, and coming back starts a new one, so hp reaches
        // maxHp - 90.
        laser.transform.position += Vector3.up * 3f;
        Engine.Step();
        laser.transform.position = enemy.transform.position;
        Engine.Step();
        Assert.Equal(enemy.maxHp - 90, enemy.hp);
        Assert.True(laser.activeSelf);
        // Points 1.5 apart within 2 collide, and points 0.6 apart within 0.5 do not.
        Assert.True(GameUtils.ObjCollideObj(Vector3.zero, new Vector3(1.5f, 0, 0), 2f));   // the distance is a range
        Assert.False(GameUtils.ObjCollideObj(Vector3.zero, new Vector3(0.6f, 0, 0), 0.5f));
    }

    [Fact]
    public void AFreshBossTakesItsPhaseAnimationAPhaseWithoutConfigStopsAndBuildingsLoopInTheirGroup()
    {
        using var boot = StageTests.Stage(1);
        MonsterConfig mc = Main.dataLoader.monsterData.getMonsterConfigByID(3);
        RoleController boss = Main.dataLoader.CreateEnemy(mc.res).GetComponent<RoleController>();
        boss.maxHp = boss.hp = 5000;
        boss.transform.position = new Vector3(5, 0, 0);
        boss.InitEnemyConfig(mc, 6, 0);                 // before the boss's Start
        // The first step runs the boss's Start, which must set the Animator state to 1.
        Engine.Step();
        Assert.Equal(1, boss.GetComponent<Animator>().GetInteger("state"));
        // Phase 99 has no AI config, and the half second after it must log no AIController error.
        boss.GetComponent<AIController>().InitAI(99);
        Engine.Run(0.5f);
        Assert.DoesNotContain(Engine.Errors, e => e.Contains("AIController"));

        // bgbNum [3, 1]: buildings 1-3 loop together, building 4 alone
        string Last(string name)
        {
            var b = GameObject.Find("Level/" + name).GetComponent<BackGroundBuildingController>();
            b.GetLastBgb();
            return b.lastBgbc.name;
        }
        // Traced: 1 gives 3, 2 gives 1 and 3 gives 2, wrapping round the group of three, and 4
        // gives itself.
        Assert.Equal(new[] { "3", "1", "2", "4" }, new[] { "1", "2", "3", "4" }.Select(Last));
    }

    [Fact]
    public void OrbitsStartWhereTheBulletStandsAReusedOrbiterFliesStraightAndAMovingEmitterTakesItsEmittersBullet()
    {
        using var boot = StageTests.Stage(1);
        Vector3 p = new Vector3(0, 3, 0);
        BulletMove Bullet()
        {
            GameObject b = Main.dataLoader.CreateBullet("EnemyBullet02");
            b.transform.position = p;
            return b.GetComponent<BulletMove>();
        }
        BulletMove late = Bullet();
        // At 0.3 s, with startTime 0.2, the bullet is still within 0.3 of p, so the orbit starts
        // where the bullet stands and not a radius away.
        late.Init(0f, 90f, new BulletMoveConfig { angle = 999, radius = 1, rotateSpeed = 90, startTime = 0.2f });
        Engine.Run(0.3f);
        Assert.True(Vector3.Distance(late.transform.position, p) < 0.3f);

        BulletMove orbit = Bullet();
        orbit.Init(0f, 180f, Main.dataLoader.bulletMoveData.getBMCbyId(4));
        Engine.Run(0.2f);
        orbit.Reset();                                  // as CreateBullet does when the pool hands it out again
        orbit.transform.position = p;
        // Init(3, 180) with no config flies straight: 3 units per second for 0.5 s toward 180
        // degrees ends 1.5 left of p, so no orbit from row 4 survived.
        orbit.Init(3f, 180f, null);
        Engine.Run(0.5f);
        Assert.True(Vector3.Distance(orbit.transform.position, p + Vector3.left * 1.5f) < 0.1f);

        // A moving emitter with no bullet of its own is carried by the generic MovingEmitter.
        var carrier = new GameObject("MovingEmitter");
        carrier.AddComponent<RoleController>();
        carrier.AddComponent<MovingEmitter>();
        // The inactive template goes into bulletPool, which gives the pool an object named
        // MovingEmitter to hand out.
        carrier.SetActive(false);
        Main.dataLoader.bulletPool.CreatePrefabPool(new PathologicalGames.PrefabPool(carrier.transform));
        Main.dataLoader.movingEmitterData.GetMovingEmitterDataById(1).bulletId = 0;
        MonsterConfig mc = Main.dataLoader.monsterData.getMonsterConfigByID(1);
        RoleController enemy = Main.dataLoader.CreateEnemy(mc.res).GetComponent<RoleController>();
        enemy.attack = 20;
        enemy.InitEnemyConfig(mc, 0, 0);
        enemy.transform.position = new Vector3(5, 2, 0);
        // Emitter row 6 is placed on the enemy's EmitPoint1, and one step must spawn a
        // MovingEmitter under it.
        BulletEmmiter be = enemy.transform.FindChild("EmitPoint1").gameObject.AddComponent<BulletEmmiter>();
        be.Init(Main.dataLoader.emmiterData.getEmmiterConfigById(6), true);
        be.StartEmmit();
        Engine.Step();
        Assert.Equal(16, be.GetComponentInChildren<MovingEmitter>().GetComponent<RoleController>().attack);   // 20 x bullet 2's 0.8
    }

    [Fact]
    public void TheShieldTakesTheShotsMeantForThePlayer()
    {
        using var boot = StageTests.Stage(1);
        Shot(1, 40, Player);
        Engine.Step();
        Assert.Equal(Player.maxHp - 40, Player.hp);
        Main.itemControl.ic = Main.dataLoader.itemData.getItemConfigById(5);
        Main.itemControl.InitialItemEffect();
        Main.itemControl.ItemActPlayEffect(1);
        Engine.Step();
        GameObject shot = Shot(1, 40, Player);
        Engine.Step();
        // The shielded shot vanishes, and hp stays at maxHp - 40 from the first shot.
        Assert.False(shot.activeSelf);
        Assert.Equal(Player.maxHp - 40, Player.hp);
    }

    [Fact]
    public void TouchingAnEnemyKillsItAndCostsHpTouchingABossKillsThePlayer()
    {
        using var boot = StageTests.Stage(1);
        RoleController enemy = Spawn(1, 150, 40);
        // One step of contact removes the 150-hp monster and costs the player its attack of 40.
        Engine.Step();
        Assert.DoesNotContain(enemy, Main.levelControl.allEnemys);
        Assert.Equal(Player.maxHp - 40, Player.hp);
        Spawn(3, 5000, 200);
        Assert.True(StageTests.Shown("UI/Fighting/Boss_HP"));
        Engine.Step();
        Assert.False(Player.gameObject.activeSelf);
    }

    [Fact]
    public void DeathOffersAReviveForCrystalsAndGivingUpFailsTheStage()
    {
        using var boot = StageTests.Stage(1);
        GameArchive arc = Main.archiveMgr.currArchive.gameArc;
        Die();
        Assert.True(StageTests.Shown("UI/Resurgence/CrystalBottom"));
        StageTests.Key(OK);
        // The crystal revive leaves 15 crystals and brings the player back at full hp with the
        // protect object active.
        Assert.Equal(15, arc.crystal);
        Assert.True(Player.gameObject.activeSelf);
        Assert.Equal(Player.maxHp, Player.hp);
        Assert.True(Main.levelControl.protectObject.activeSelf);
        Die();
        StageTests.Key(KeyCode.Escape);
        Assert.True(StageTests.Shown("UI/MissionComplete/Fail"));
    }

    [Fact]
    public void ReviveFallsBackFromCrystalsToDiamondsToPayment()
    {
        using var boot = StageTests.Stage(1);
        GameArchive arc = Main.archiveMgr.currArchive.gameArc;
        // 4 crystals are too few and 5 diamonds are enough, so the crystal offer passes on to the
        // diamond offer.
        arc.crystal = 4;
        arc.diamond = 5;
        Die();
        StageTests.Key(OK);
        Assert.True(StageTests.Shown("UI/Resurgence/DiamondBottom"));
        Engine.Run(1f);
        StageTests.Key(OK);
        // The diamond revive takes all 5 diamonds and leaves the 4 crystals.
        Assert.Equal(0, arc.diamond);
        Assert.Equal(4, arc.crystal);
        Assert.True(Player.gameObject.activeSelf);
        Die();
        Assert.True(StageTests.Shown("UI/Resurgence/CrystalBottom"));
        StageTests.Key(OK);
        // With crystals short and diamonds at 0, the offer falls through to payment.
        Assert.True(StageTests.Shown("UI/Resurgence/RMBBottom"));
        Engine.Run(1f);
        StageTests.Key(OK);
        // Payment calls BuySuff(9999) on the Android side, and the player object is still inactive
        // after it.
        Assert.Contains("BuySuff(9999)", AndroidJavaObject.Calls);
        Assert.False(Player.gameObject.activeSelf);
    }

    [Fact]
    public void ClearingAStageShowsMissionCompleteAndUnlocksTheNextStageInTheSave()
    {
        using var boot = StageTests.Stage(1);
        // The player gets enough hp to reach the end, and Until may wait up to 60 s for the
        // success screen.
        Player.maxHp = Player.hp = 100000;
        StageTests.Until(() => StageTests.Shown("UI/MissionComplete/Success"), 60f);
        int score = Main.levelControl.score;
        Assert.Equal(score + "", StageTests.Label("UI/MissionComplete/Score"));
        // The boot is started again before the save is read, so the score and locks below must
        // survive the restart.
        boot.Start();
        List<StageInfoArchive> stages = Main.archiveMgr.currArchive.levelArc.levelScores[0].stageScores;
        Assert.Equal(score, stages[0].score);
        Assert.False(stages[1].isLock);
        Assert.True(stages[2].isLock);
    }

    [Fact]
    public void ClearingTheLastStageOfAChapterOpensTheNextChapterAndTheLastChapterKeepsItsScore()
    {
        using var boot = new Boot().Start();
        LevelArchive arc = Main.archiveMgr.currArchive.levelArc;
        Main.archiveMgr.currArchive.gameArc._passCourse = true;
        Main.levelControl.stageID = 5;
        Main.levelControl.score = 1600;
        // No stage is played: stage 5, a score of 1600 and the course flag are set, and then
        // success is reported.
        UIManager._instance.UpdateSuccessOrFail(true);
        Assert.Equal(1600, arc.levelScores[0].stageScores[4].score);
        // Stage 5 of chapter 1 keeps 1600. updateLevelID becomes 2, chapter 2 and its first stage
        // unlock, and stageID goes back to 1.
        Assert.Equal(2, arc.updateLevelID);
        Assert.False(arc.levelScores[1].isLock);
        Assert.False(arc.levelScores[1].stageScores[0].isLock);
        Assert.Equal(1, Main.levelControl.stageID);
        Main.levelControl.stageID = 5;
        Main.levelControl.score = 2000;
        // This clear is stage 5 of chapter 2, and after a restart its 2000 must be in that
        // chapter's fifth stage.
        UIManager._instance.UpdateSuccessOrFail(true);
        boot.Start();
        Assert.Equal(2000, Main.archiveMgr.currArchive.levelArc.levelScores[1].stageScores[4].score);
    }
}
