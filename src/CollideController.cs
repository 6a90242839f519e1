/*
 * Detects contact between game objects each frame and hands each result to the bullet, damage,
 * item or death code. Every object carries a kind in type and the kinds it reacts to in oppType.
 * Start gathers the object's CollideModel shapes, and Update branches on type. Only bullets,
 * player bullets and players actively test for contact; any other kind only waits to be tested.
 * Targets come from the level controller's players and its lists of enemies, bosses, bullets and
 * items. Most branches test a target only if that target's own oppType accepts the tester's kind,
 * so contact needs both sides to agree.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[RequireComponent(typeof(RoleController))]
public class CollideController : MonoBehaviour
{
    /// <summary>
    /// Chooses the Update branch. The Boss, Drop, Enemy and Item kinds do nothing here and are only
    /// found by other objects through the level lists.
    /// </summary>
    public ColliderType type;
    /// <summary>
    /// Filled in Start from this object and its children. Each pair across two lists is passed to
    /// GameUtils.CollideDetect.
    /// </summary>
    public List<CollideModel> collideModels;
    /// <summary>
    /// Works two ways: Update uses it to pick target groups, and other controllers call
    /// CanCollideType on it to ask whether this object accepts their kind.
    /// </summary>
    public List<ColliderType> oppType;
    /// <summary>
    /// Its bulletCtrl receives hit reports for bullets, and it takes damage or dies for players.
    /// </summary>
    public RoleController roleCtrl;
    private int optCounter;

    void Start()
    {
        CollideModel[] _cms = gameObject.GetComponentsInChildren<CollideModel>();
        if (_cms != null)
        {
            collideModels = new List<CollideModel>();
            for (int i = 0; i < _cms.Length; i++)
            {
                // A child tagged ItemEffect is kept only when this object has the same tag. This
                // keeps item effect shapes attached to other roles out of their collision set.
                if (_cms[i].tag != "ItemEffect")
                {
                    collideModels.Add(_cms[i]);
                }
                else
                {
                    if (tag == "ItemEffect")
                    {
                        collideModels.Add(_cms[i]);
                    }
                }
                
            }
        }
        // Set in Start, so Update must not run before Start has filled this field and
        // collideModels.
        roleCtrl = gameObject.GetComponent<RoleController>();
        optCounter = 0;
    }

    /// <summary>
    /// Linear scan. A duplicate entry in oppType changes nothing, and an empty list rejects every
    /// kind.
    /// </summary>
    private bool CanCollideType(ColliderType type)
    {
        for (int i = 0; i < oppType.Count; i++)
        {
            if (oppType[i] == type)
            {
                return true;
            }
        }
        return false;
    }

    //容器的碰撞，如果出现碰撞，返回真，否则返回假
    private bool CheckCollide(List<CollideModel> ori, List<CollideModel> des)
    {
        // A missing list means no contact. This covers a target whose Start has not run yet.
        if (ori == null || des == null) 
        {
            return false;
        }
        // Stops at the first touching pair, so the result says whether contact exists but not
        // which shapes touch. With 3 and 4 models, it makes up to 12 tests.
        for (int i = 0; i < ori.Count; i++)
        {
            for (int j = 0; j < des.Count; j++)
            {
                if (GameUtils.CollideDetect(ori[i], des[j]))
                {
                    return true;
                }                 
            }          
        }
        return false;
    }


    void Update()
    {
        switch (type)
        {
            case ColliderType.Boss:
                break;
            case ColliderType.Bullet:
                //子弹和玩家的碰撞检测
                for (int i = 0; i < oppType.Count; i++)
                {
                    // The first player is tested first. A Normal bullet returns on its first hit,
                    // so it can hit at most one player per frame. Bullets of other types go on and
                    // may hit both players.
                    switch (oppType[i])
                    {
                        case ColliderType.Player:
                            if ( Main.levelControl.GetPlayer() != null && Main.levelControl.GetPlayer().activeSelf)
                            {
                                CollideController player = Main.levelControl.GetRoleController().collideCtrl;
                                // While a player is safe from all damage and a protect object
                                // exists, the bullet is tested against the protect object's shapes
                                // instead. The hit is reported to that object's role controller.
                                if (player.roleCtrl._safeFromAllDamage && Main.levelControl.protectObject != null)
                                {
                                    player = Main.levelControl.protectObject.GetComponent<CollideController>();
                                }


                                if (CheckCollide(collideModels, player.collideModels))
                                {
                                    roleCtrl.bulletCtrl.HitSomething(player.roleCtrl);
                                    if(roleCtrl.bulletCtrl.type == BulletTypeClass.Normal)
                                    {
                                        return;
                                    }
                                }
                                else
                                {
                                    // Each player that the bullet misses gets notHitSomething,
                                    // called every frame for as long as the miss lasts.
                                    roleCtrl.bulletCtrl.notHitSomething(player.roleCtrl);
                                }
                            }

                            if (Main.levelControl.GetPlayer2() != null && Main.levelControl.GetPlayer2().activeSelf)
                            {
                                CollideController player = Main.levelControl.GetRole2Controller().collideCtrl;
                                // The second player uses its own protect object, protectObject_1,
                                // in the same way.
                                if (player.roleCtrl._safeFromAllDamage && Main.levelControl.protectObject_1 != null)
                                {
                                    player = Main.levelControl.protectObject_1.GetComponent<CollideController>();
                                }

                                if (CheckCollide(collideModels, player.collideModels))
                                {
                                    roleCtrl.bulletCtrl.HitSomething(player.roleCtrl);
                                    if (roleCtrl.bulletCtrl.type == BulletTypeClass.Normal)
                                    {
                                        return;
                                    }
                                }
                                else
                                {
                                    roleCtrl.bulletCtrl.notHitSomething(player.roleCtrl);
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
                break;
            case ColliderType.playerBullet:
                //子弹和敌机的碰撞检测
                for (int i = 0; i < oppType.Count; i++)
                {
                    switch (oppType[i])
                    {
                        case ColliderType.Enemy:
                        // Enemies are not filtered by CanCollideType here. Every enemy in the list
                        // is tested, and every one that is missed gets notHitSomething.
                        for (int j = 0; j < Main.levelControl.allEnemys.Count; j++)
                            {
                                RoleController enemy = Main.levelControl.allEnemys[j];
                                
                                if (CheckCollide(collideModels, enemy.collideCtrl.collideModels))
                                {
                                    roleCtrl.bulletCtrl.HitSomething(enemy);
                                    if (roleCtrl.bulletCtrl.type == BulletTypeClass.Normal)
                                    {
                                        return;
                                    }
                                }
                                else
                                {
                                    roleCtrl.bulletCtrl.notHitSomething(enemy);
                                }
                            }
                            break;
                        case ColliderType.Boss:
                            // Bosses that are missed get no notHitSomething call. Only hits are
                            // reported.
                            for (int j = 0; j < Main.levelControl.allBoss.Count; j++)
                            {
                                RoleController boss = Main.levelControl.allBoss[j];
                                if (CheckCollide(collideModels, boss.collideCtrl.collideModels))
                                {
                                    roleCtrl.bulletCtrl.HitSomething(boss);
                                    if (roleCtrl.bulletCtrl.type == BulletTypeClass.Normal)
                                    {
                                        return;
                                    }
                                }
                            }
                            break;
                        case ColliderType.Bullet:
                            for (int j = 0; j < Main.levelControl.allBullets.Count; j++)
                            {
                                
                                RoleController bullet = Main.levelControl.allBullets[j];
                                // Only enemy bullets whose own oppType includes playerBullet can
                                // be shot down.
                                if (!bullet.collideCtrl.CanCollideType(ColliderType.playerBullet))
                                {
                                    continue;
                                }
                                
                                if (CheckCollide(collideModels, bullet.collideCtrl.collideModels))
                                {
                                    // Normal and Multi bullets both stop all checks after
                                    // destroying or damaging one enemy bullet. For any other
                                    // bullet type, the contact goes to notHitSomething and the
                                    // scan continues.
                                    if (roleCtrl.bulletCtrl.type == BulletTypeClass.Normal || roleCtrl.bulletCtrl.type == BulletTypeClass.Multi)
                                    {
                                        // A bullet with no hit points dies at once. Otherwise it
                                        // loses this bullet's attack value. For example, with
                                        // maxHp 5 and attack 2, it is left with 3.
                                        if (bullet.maxHp <= 0)
                                        {
                                            bullet.Deading(true);
                                        }
                                        else
                                        {
                                            bullet.getDamage(roleCtrl.attack);
                                        }
						                
                                        roleCtrl.bulletCtrl.HitSomething(bullet);
                                        return;
                                    }
                                    else
                                    {
                                        roleCtrl.bulletCtrl.notHitSomething(bullet);
                                    }
                                }
                                
                            }
                            break;
                        case ColliderType.Item:
                            for (int j = 0; j < Main.levelControl.allItems.Count; j++)
                            {
                                RoleController item = Main.levelControl.allItems[j];
                                if (!item.collideCtrl.CanCollideType(ColliderType.playerBullet))
                                {
                                    continue;
                                }

                                if (CheckCollide(collideModels, item.collideCtrl.collideModels))
                                {
                                    // Touching an item reports no hit. It only ends this frame's
                                    // checks for a Normal bullet, so the item blocks that bullet
                                    // from hitting anything later in oppType.
                                    if (roleCtrl.bulletCtrl.type == BulletTypeClass.Normal)
                                    {
                                        return;
                                    }
                                }

                            }
                            break;
                        default:
                            break;
                    }
                }
                break;
            case ColliderType.Drop:
                break;
            case ColliderType.Enemy:
                break;
            case ColliderType.Item:
                break;
            case ColliderType.Player:
                // Enemies are tested first, then items, then bosses. All three groups are checked
                // in the same frame with no early return.
                if (oppType.Contains(ColliderType.Enemy))
                {
                    for (int i = 0; i < Main.levelControl.allEnemys.Count; i++)
                    {
                        RoleController enemy = Main.levelControl.allEnemys[i];
                        if (!enemy.collideCtrl.CanCollideType(ColliderType.Player))
                        {
                            continue;
                        }

                        if (CheckCollide(collideModels, enemy.collideCtrl.collideModels))
                        {
                            // An enemy that carries an ItemController is treated as an item. Its
                            // config is looked up by its id and its effect is played for this
                            // player's roleId before the enemy is removed.
                            if (roleCtrl != null && enemy.GetComponent<ItemController>() != null)
                            {
                                ItemController ic = enemy.GetComponent<ItemController>();
                                ic.GetItemConfig(Main.dataLoader.itemData.getItemConfigById(ic.ic.id));
                                ic.ItemActPlayEffect(roleCtrl.roleId);
                            }
                            // Damage equal to the enemy's own maxHp is meant to destroy it on
                            // contact.
                            enemy.getDamage(enemy.maxHp);

                            // A role that is not protected takes the enemy's attack value itself.
                            if (!roleCtrl._safeFromAllDamage)
                            {
                                roleCtrl.getDamage(enemy.attack);
                            }
                            else
                            {
                                // A protected role passes the damage to a player chosen by roleId:
                                // 1 selects the first player, and any other id selects the second.
                                // The damage lands only if that player's object is active.
                                if (roleCtrl.roleId == 1)
                                {
                                    if (Main.levelControl.GetPlayer() != null && Main.levelControl.GetPlayer().activeSelf)
                                    {
                                        Main.levelControl.GetRoleController().getDamage(enemy.attack);
                                    }
                                }
                                else
                                {
                                    if (Main.levelControl.GetPlayer2() != null && Main.levelControl.GetPlayer2().activeSelf)
                                    {
                                        Main.levelControl.GetRole2Controller().getDamage(enemy.attack);
                                    }
                                }
                            }

                            
                        }

                    }
                }
                if (oppType.Contains(ColliderType.Item))
                {
                    for (int i = 0; i < Main.levelControl.allItems.Count; i++)
                    {
                        RoleController item = Main.levelControl.allItems[i];
                        if (!item.collideCtrl.CanCollideType(ColliderType.Player))
                        {
                            continue;
                        }

                        // The item's position is stored before Deading(false) is called, so the
                        // item effect can start from where the item was. The item controller is
                        // then given the item's config, set up and played for this role's id, in
                        // that order.
                        if (CheckCollide(collideModels, item.collideCtrl.collideModels))
                        {
                            ItemController ic = item.GetComponent<ItemController>();
                            Main.itemControl.oriPosition = ic.transform.position;
                            item.Deading(false);
                            int PlayerId = roleCtrl.roleId;
                            Main.itemControl.ic = ic.ic;
                            Main.itemControl.InitialItemEffect();
							Main.itemControl.ItemActPlayEffect(PlayerId);
                        }

                    }
                }
                
                //和Boss的碰撞检测
                for (int i = 0; i < Main.levelControl.allBoss.Count; i++)
                {
                    RoleController boss = Main.levelControl.allBoss[i];
                    // Only bosses whose oppType includes Player are checked.
                    if (!boss.collideCtrl.CanCollideType(ColliderType.Player))
                    {
                        continue;
                    }

                    // Touching a boss kills the role outright through Deading(true), with no
                    // damage step and no protect check.
                    if (CheckCollide(collideModels, boss.collideCtrl.collideModels))
                    {
                        roleCtrl.Deading(true);
                    }
                    
                }
                break;
            default:
                break;

        }
    }
}
