using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The role of a player, enemy, boss, item or bullet: its numbers (hp, attack, score), its
/// registration in the level lists, damage and death. Death of a pooled role sends it back to the
/// pool it came from; death of a player hides it, and when no player is left the revive screen
/// opens.
/// </summary>
public class RoleController : MonoBehaviour
{
    public int attack;
    public int hp;
    public int maxHp;
    public int roleId;
    public int score;
    public bool _safeFromAllDamage;
    public bool _movEmi;
    public string hitEff = string.Empty;
    // Effect shown where an enemy, boss or player dies.
    public string deadEff = string.Empty;
    public int dropId;

    public CollideController collideCtrl;
    public BulletController bulletCtrl;
    public LifeController lifeCtrl;

    bool _dead;

    void Awake()
    {
        GetControllers();
    }

    void GetControllers()
    {
        if (collideCtrl == null) collideCtrl = GetComponent<CollideController>();
        if (bulletCtrl == null) bulletCtrl = GetComponent<BulletController>();
        if (lifeCtrl == null) lifeCtrl = GetComponent<LifeController>();
        if (lifeCtrl != null) lifeCtrl.setRoleCtrl(this);
    }

    /// <summary>
    /// Called on every spawn: the role comes back alive, unshielded, at full health, with no score or
    /// drops until its config sets them.
    /// </summary>
    public void Reset()
    {
        GetControllers();
        _dead = false;
        _safeFromAllDamage = false;
        _movEmi = false;
        score = 0;
        dropId = 0;
        hp = maxHp;
        if (bulletCtrl != null)
        {
            bulletCtrl.Reset();
        }
    }

    public void InitBulletConfig(BulletConfig bc)
    {
        GetControllers();
        _dead = false;
        if (bulletCtrl != null)
        {
            bulletCtrl.init(bc);
            bulletCtrl.Reset();
        }
        hitEff = bc.effectHit;
        Regist();
    }

    public void InitItemConfig(ItemConfig ic)
    {
        GetControllers();
        _dead = false;
        roleId = ic.id;
        Regist();
    }

    public void InitPlayerConfig(PlayerConfig pc)
    {
        GetControllers();
        _dead = false;
        roleId = pc.id;
        GradeConfig attackGrade = Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.attackId);
        GradeConfig hpGrade = Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.hpId);
        if (attackGrade != null) attack = (int)attackGrade.attack;
        if (hpGrade != null) maxHp = (int)hpGrade.hp;
        hp = maxHp;
        ShowPlayerBlood();

        PlayerController playerCtrl = GetComponent<PlayerController>();
        if (playerCtrl != null)
        {
            playerCtrl.InitPlayer(pc);
        }
    }

    /// <summary>
    /// An enemy (or a pickup spawned as one) joins the level lists and starts its first AI phase;
    /// dropid names what it drops when killed.
    /// </summary>
    public void InitEnemyConfig(MonsterConfig mc, int initai, int dropid)
    {
        GetControllers();
        _dead = false;
        roleId = mc.id;
        dropId = dropid;
        Regist();

        AIController ai = GetComponent<AIController>();
        if (ai != null)
        {
            ai._pauseGame = false;
            Main.gamePauseMgr.RegistEnemies(ai);
            if (initai > 0)
            {
                ai.InitAI(initai);
            }
        }
    }

    void Regist()
    {
        if (collideCtrl != null && Main.levelControl != null && !InLevelList())
        {
            Main.levelControl.RegistRoleController(this);
        }
    }

    bool InLevelList()
    {
        List<RoleController> list = LevelList();
        return list != null && list.Contains(this);
    }

    List<RoleController> LevelList()
    {
        if (collideCtrl == null || Main.levelControl == null) return null;
        switch (collideCtrl.type)
        {
            case ColliderType.Boss: return Main.levelControl.allBoss;
            case ColliderType.Enemy: return Main.levelControl.allEnemys;
            case ColliderType.Item: return Main.levelControl.allItems;
            case ColliderType.Bullet: return Main.levelControl.allBullets;
            case ColliderType.playerBullet: return Main.levelControl.allPlayerBullets;
        }
        return null;
    }

    bool IsPlayer()
    {
        return collideCtrl != null && collideCtrl.type == ColliderType.Player;
    }

    // The host's screen text: the hp of players, enemies and bosses.
    public override string Describe()
    {
        return collideCtrl != null && (IsPlayer() || collideCtrl.type == ColliderType.Enemy || collideCtrl.type == ColliderType.Boss) ? "hp " + hp + "/" + maxHp : null;
    }

    public void getDamage(int damage)
    {
        if (_dead)
        {
            return;
        }
        hp -= damage;
        if (hp < 0) hp = 0;

        if (IsPlayer())
        {
            ShowPlayerBlood();
            if (hp <= 0)
            {
                Deading(true);
            }
            return;
        }

        if (collideCtrl != null && collideCtrl.type == ColliderType.Boss && MainUI.fighting != null)
        {
            if (Main.levelControl.allBoss.Count > 0 && Main.levelControl.allBoss[0] == this)
                MainUI.fighting.Boss_HP();
            else
                MainUI.fighting.Boss_1_HP();
        }

        if (hp <= 0)
        {
            Killed();
            Deading(true);
        }
    }

    /// <summary>
    /// Score (raised while the score bonus runs) and drops of a killed enemy.
    /// </summary>
    void Killed()
    {
        if (score > 0 && Main.levelControl != null)
        {
            int s = score;
            if (Main.levelControl._scorePlus && Main.levelControl.scoreProfit > 0)
            {
                s = (int)(score * Main.levelControl.scoreProfit);
            }
            Main.levelControl.AddScore(s);
        }
        if (dropId > 0)
        {
            List<DropItemInfo> drops = GetDrops(dropId);
            if (drops != null && drops.Count > 0)
            {
                Main.levelGen.ActualCreateItem(drops, transform.position);
            }
        }
    }

    List<DropItemInfo> GetDrops(int id)
    {
        DropConfig dc = Main.dataLoader.dropData.getDropConfigById(id);
        return dc != null ? dc.items : null;
    }

    void ShowPlayerBlood()
    {
        if (MainUI.fighting == null || maxHp <= 0) return;
        float rate = (float)hp / maxHp;
        if (roleId == 1)
            MainUI.fighting.P1_Blood(rate);
        else
            MainUI.fighting.P2_Blood(rate);
    }

    /// <summary>
    /// Takes the role off the level lists and out of the scene; _effect shows its death (or a
    /// bullet's destroy) effect. A second call does nothing.
    /// </summary>
    public void Deading(bool _effect)
    {
        if (_dead)
        {
            return;
        }
        _dead = true;

        if (IsPlayer())
        {
            PlayerDead(_effect);
            return;
        }

        if (InLevelList())
        {
            Main.levelControl.RemoveRoleController(this);
        }

        if (_effect)
        {
            string eff = (bulletCtrl != null) ? bulletCtrl.effectDestroy : deadEff;
            GameObject go = (eff != null && Main.dataLoader != null) ? Main.dataLoader.EmitEffect(eff) : null;
            if (go != null)
            {
                go.transform.position = transform.position;
            }
        }

        ClearChildren();
        Despawn();
    }

    /// <summary>
    /// Emitters stop firing, and the bullets and moving emitters that ride on this role die with it.
    /// </summary>
    void ClearChildren()
    {
        ClearEmitters(false);
        RoleController[] riders = GetComponentsInChildren<RoleController>();
        for (int i = 0; i < riders.Length; i++)
        {
            if (riders[i] != this && !riders[i].IsPlayer())
            {
                riders[i].Deading(false);
            }
        }
    }

    /// <summary>
    /// Takes the emitters on this role (and, with includeInactive, on its hidden children) off.
    /// </summary>
    public void ClearEmitters(bool includeInactive)
    {
        BulletEmmiter[] emitters = GetComponentsInChildren<BulletEmmiter>(includeInactive);
        for (int i = 0; i < emitters.Length; i++)
        {
            Main.timeMgr.removeComponent(emitters[i]);
            if (emitters[i].effect != null)
            {
                if (Main.dataLoader.effectPool.IsSpawned(emitters[i].effect.transform))
                    Main.dataLoader.effectPool.Despawn(emitters[i].effect.transform);
                emitters[i].effect = null;
            }
            Destroy(emitters[i]);
        }
    }

    void Despawn()
    {
        if (Main.dataLoader != null)
        {
            PathologicalGames.SpawnPool[] pools = { Main.dataLoader.bulletPool, Main.dataLoader.enemyPool, Main.dataLoader.itemPool, Main.dataLoader.effectPool };
            for (int i = 0; i < pools.Length; i++)
            {
                if (pools[i] != null && pools[i].IsSpawned(transform))
                {
                    pools[i].Despawn(transform);
                    return;
                }
            }
        }
        Destroy(gameObject);
    }

    /// <summary>
    /// The player is hidden with its weapon off; when every player is down, the stage pauses and
    /// the revive screen opens.
    /// </summary>
    void PlayerDead(bool _effect)
    {
        hp = 0;
        ShowPlayerBlood();
        PlayerController playerCtrl = GetComponent<PlayerController>();
        if (playerCtrl != null)
        {
            playerCtrl.TogglePlayerEmitter(false);
        }
        Main.levelControl.ClearPlayerBadEffect(roleId);
        if (_effect)
        {
            GameObject go = Main.dataLoader.EmitEffect(deadEff);
            if (go != null)
            {
                go.transform.position = transform.position;
            }
        }
        gameObject.SetActive(false);

        GameObject p1 = Main.levelControl.GetPlayer();
        GameObject p2 = Main.levelControl.GetPlayer2();
        bool alive = (p1 != null && p1.activeSelf) || (p2 != null && p2.activeSelf);
        if (!alive)
        {
            Main.levelControl.StopAllEnemyEmitBullet();
            Main.gamePauseMgr.PauseGame(false);
            UIManager._instance.FightingPlaneEvent(false);
            UIManager._instance.TransformResurgencePlane(true);
            // Every revive offer starts on the crystal page.
            MainUI.resur.UseCrystalToResurgence();
            UIManager._instance.ResurgencePlaneEvent(true);
        }
    }
}
