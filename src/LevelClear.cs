/*
 * Tears down a running level. Start caches the LayerBuilding and LayerBg scene objects, which
 * ClearSence needs later. Unless the level is restarting, ClearSence destroys the children and
 * controllers of those layers. It then runs the helpers for items, enemies, bosses, bullets,
 * players, player bullets and effects, marks the level as not started, clears the data loader's
 * pools and unpauses the time manager. The list helpers follow one pattern over lists held by
 * Main.levelControl: handle element 0 once per original entry, remove null entries directly, then
 * Clear the list.
 */
using UnityEngine;

public class LevelClear : MonoBehaviour
{
    GameObject LayerBuilding;
    GameObject LayerBg;

	void Start () {

        // GameObject.Find returns only active objects, and null when none matches; ClearSence with
        // _reStart false dereferences both, so both must be found here.
        LayerBuilding = GameObject.Find("LayerBuilding");
        LayerBg = GameObject.Find("LayerBg");
	}

    /// <summary>
    /// _reStart true keeps the building and background layers in place; the method always returns
    /// true.
    /// </summary>
    public bool ClearSence(bool _reStart)
    {
        if (!_reStart)
        {
            // Destroy takes effect at the end of the frame, so childCount does not shrink inside
            // this loop and GetChild(i) reaches every child.
            for (int i = 0; i < LayerBuilding.transform.childCount; i++)
            {
                Destroy(LayerBuilding.transform.GetChild(i).gameObject);
            }
            // Only the controller component is destroyed; the layer object itself stays in the
            // scene.
            Destroy(LayerBuilding.GetComponent<BuildingController>());
            for (int i = 0; i < LayerBg.transform.childCount; i++)
            {
                Destroy(LayerBg.transform.GetChild(i).gameObject);
            }
            Destroy(LayerBg.GetComponent<BackGroundController>());
            // Searches every active descendant of LayerBg's parent and re-runs
            // GetComponentsInChildren on each pass. Because Destroy is deferred, the array keeps
            // the same length throughout the loop.
            for (int m = 0; m < LayerBg.transform.parent.GetComponentsInChildren<BackGroundBuildingController>().Length; m++)
            {
                Destroy(LayerBg.transform.parent.GetComponentsInChildren<BackGroundBuildingController>()[m].gameObject);
            }
        }
        DestroyItemInSence();
        DestroyEnemyInSence();
        DestroyBossInSence();
        DestroyBulletInSence();
        DestroyPlayerInSence();
        DestroyPlayerBulletInSence();
        DestroyThunderInSence();

        // These resets run after every object is gone, so a level torn down while paused does not
        // leave the time manager paused.
        LevelController.LevelStart = false;
        Main.dataLoader.ClearAllPool();
        Main.timeMgr._pauseGame = false;

        return true;
    }

    public void DestroyItemInSence()
    {
        // The loop always reads index 0, so it relies on Deading taking its item out of allItems.
        // For [a, null, b]: a.Deading removes a, the next pass removes the null, and the third
        // pass calls b.Deading; the final Clear drops anything left over.
        int tempCount = Main.levelControl.allItems.Count;
        for (int i = 0; i < tempCount; i++)
        {
            if (Main.levelControl.allItems[0] != null)
                Main.levelControl.allItems[0].Deading(false);
            else
                Main.levelControl.allItems.RemoveAt(0);
        }
        Main.levelControl.allItems.Clear();
    }

    public void DestroyEnemyInSence()
    {
        // Spawning stops and every registered enemy freezes before any enemy is destroyed.
        Main.levelGen._stopCreatingEnemy = true;
        Main.gamePauseMgr.PauseEnemyMove();
        //有敌人才进行下面的操作
        if (Main.levelControl.allEnemys.Count > 0)
        {
            int tempCount = Main.levelControl.allEnemys.Count;
            for (int i = 0; i < tempCount; i++)
            {
                if (Main.levelControl.allEnemys[0] != null)
                    Main.levelControl.allEnemys[0].Deading(true);
                else
                    Main.levelControl.allEnemys.RemoveAt(0);
            }
            Main.levelControl.allEnemys.Clear();
            // allBlockEnemys is cleared only when allEnemys had entries.
            Main.levelControl.allBlockEnemys.Clear();
        }
    }

    public void DestroyBossInSence()
    {
        Main.levelGen._stopCreatingEnemy = true;
        if (Main.levelControl.allBoss.Count > 0)
        {
            int tempCount = Main.levelControl.allBoss.Count;
            for (int i = 0; i < tempCount; i++)
            {
                if (Main.levelControl.allBoss[0] != null)
                    Main.levelControl.allBoss[0].Deading(true);
                else
                    Main.levelControl.allBoss.RemoveAt(0);
            }
            Main.levelControl.allBoss.Clear();
        }
    }

    public void DestroyBulletInSence()
    {
        // Null entries are removed first, and an empty list ends the method early.
        if (!ClearEmptyBullet())
        {
            return;
        }
        if (Main.levelControl.allBullets.Count > 0)
        {
            int tempCount = Main.levelControl.allBullets.Count;
            for (int i = 0; i < tempCount; i++)
            {
                if (Main.levelControl.allBullets[0] != null)
                    Main.levelControl.allBullets[0].Deading(false);
                else
                    Main.levelControl.allBullets.RemoveAt(0);
            }
            Main.levelControl.allBullets.Clear();
        }
    }

    /// <summary>
    /// Removes null bullets in place and reports whether any remain. The i-- keeps the index on the
    /// element that shifted down: for [null, null, x], index 0 is checked twice and removed both
    /// times, leaving [x] and returning true.
    /// </summary>
    public bool ClearEmptyBullet()
    {
        for (int i = 0; i < Main.levelControl.allBullets.Count; i++)
        {
            if (Main.levelControl.allBullets[i] == null)
            {
                Main.levelControl.allBullets.RemoveAt(i);
                i--;
            }
        }
        if (Main.levelControl.allBullets.Count == 0) return false;
        return true;
    }

    public void DestroyPlayerBulletInSence()
    {

        if (Main.levelControl.allPlayerBullets.Count > 0)
        {
            int tempCount = Main.levelControl.allPlayerBullets.Count;
            for (int i = 0; i < tempCount; i++)
            {
                if (Main.levelControl.allPlayerBullets[0] != null)
                    Main.levelControl.allPlayerBullets[0].Deading(false);
                else
                    Main.levelControl.allPlayerBullets.RemoveAt(0);
            }
            Main.levelControl.allPlayerBullets.Clear();
        }
    }

    public void DestroyPlayerInSence()
    {
        // For each present player: detach its controller, stop its coroutines and switch its
        // emitter off. Then unregister every child BulletEmmiter from the time manager, despawn
        // that emitter's effect to effectPool if the effect is active, and finally destroy the
        // player object.
        if (Main.levelControl.GetPlayer() != null)
        {
                PlayerController pc = Main.levelControl.GetPlayerController();
                pc.RemoveController();
                pc.StopAllCoroutines();
                pc.TogglePlayerEmitter(false);
                BulletEmmiter[] emitters = Main.levelControl.GetPlayer().GetComponentsInChildren<BulletEmmiter>();
                for (int i = 0; i < emitters.Length; i++)
                {
                    Main.timeMgr.removeComponent(emitters[i]);
                    if (emitters[i].effect != null && emitters[i].effect.activeSelf)
                    {
                        Main.dataLoader.effectPool.Despawn(emitters[i].effect.transform);
                    }
                }
                // The player is checked again before Destroy, after the teardown above has run.
                if (Main.levelControl.GetPlayer() != null)
                    Destroy(Main.levelControl.GetPlayer());
        }
        // Same teardown for the second player.
        if (Main.levelControl.GetPlayer2() != null)
        {
                PlayerController pc = Main.levelControl.GetPlayer2Controller();
                pc.RemoveController();
                pc.StopAllCoroutines();
                pc.TogglePlayerEmitter(false);
                BulletEmmiter[] emitters = Main.levelControl.GetPlayer2().GetComponentsInChildren<BulletEmmiter>();
                for (int i = 0; i < emitters.Length; i++)
                {
                    Main.timeMgr.removeComponent(emitters[i]);
                    if (emitters[i].effect != null && emitters[i].effect.activeSelf)
                    {
                        Main.dataLoader.effectPool.Despawn(emitters[i].effect.transform);
                    }
                }
                if (Main.levelControl.GetPlayer2() != null)
                    Destroy(Main.levelControl.GetPlayer2());
        }
    }

    public void DestroyThunderInSence()
    {
        // Each of the six effect objects is despawned only if it exists and is active; inactive
        // ones are skipped.
        if (Main.levelControl.thunderObject != null && Main.levelControl.thunderObject.activeSelf)
        {
            Main.dataLoader.effectPool.Despawn(Main.levelControl.thunderObject.transform);
        }
        if (Main.levelControl.protectObject != null && Main.levelControl.protectObject.activeSelf)
        {
            Main.dataLoader.effectPool.Despawn(Main.levelControl.protectObject.transform);
        }
        if (Main.levelControl.levelupObject != null && Main.levelControl.levelupObject.activeSelf)
        {
            Main.dataLoader.effectPool.Despawn(Main.levelControl.levelupObject.transform);
        }
        if (Main.levelControl.thunderObject_1 != null && Main.levelControl.thunderObject_1.activeSelf)
        {
            Main.dataLoader.effectPool.Despawn(Main.levelControl.thunderObject_1.transform);
        }
        if (Main.levelControl.protectObject_1 != null && Main.levelControl.protectObject_1.activeSelf)
        {
            Main.dataLoader.effectPool.Despawn(Main.levelControl.protectObject_1.transform);
        }
        if (Main.levelControl.levelupObject_1 != null && Main.levelControl.levelupObject_1.activeSelf)
        {
            Main.dataLoader.effectPool.Despawn(Main.levelControl.levelupObject_1.transform);
        }
    }


}
