/*
 * Freezes and unfreezes the moving parts of a level through a shared registry. Enemies, enemy move
 * actions, items, bullets, moving emitters and background buildings add and remove themselves
 * through the Regist and Remove methods. The two players, the background and the building each
 * occupy a single slot, and a new registration replaces the old one. PauseGame walks each registry
 * and sets pause or move flags, saving two fighting-UI flags it switches off, while ResumeGame
 * clears the flags and restores only the UI flags it saved. OnApplicationPause sends an app
 * suspension to the fighting UI's own PauseGame when none of its guards apply.
 */
using UnityEngine;
using System.Collections.Generic;

public class GamePauseManager : MonoBehaviour
{
    /// <summary>
    /// Each live entry also gets intervalStartTime stamped with real time whenever it is paused.
    /// </summary>
    List<AIController> pause_Enemies = new List<AIController>();
    List<ObjMove> pause_Enemies_ActionList = new List<ObjMove>();
    List<ObjMove> pause_Items = new List<ObjMove>();
    List<BulletMove> pause_Bullets = new List<BulletMove>();
    List<MovingEmitter> pause_MovingEmitters = new List<MovingEmitter>();
    List<BackGroundBuildingController> backGroundBuilding = new List<BackGroundBuildingController>();
    PlayerController singlePlayer;
    PlayerController multiPlayer;
    BackGroundController backGround;
    BuildingController building;


    /// <summary>
    /// Set only when PauseGame found the matching fighting-UI flag on and turned it off, so
    /// ResumeGame turns that UI flag back on only if it was on before the pause; each is cleared
    /// again on resume.
    /// </summary>
    bool _haveTogItemAplha;
    bool _haveTogItemAplha_1;


    public string platFormName;
    public int _win;
    /// <summary>
    /// When true, OnApplicationPause returns without pausing.
    /// </summary>
    public bool _dontPause;

    /// <summary>
    /// Unity calls this with true when the application is suspended and with false when it returns;
    /// only the true case acts, and each check below returns early, so the fighting UI is paused
    /// only when no guard applies.
    /// </summary>
    void OnApplicationPause(bool flag)
    {
        if (flag)
        {
            if (_dontPause) return;
            if (!LevelController.LevelStart) return;
            // The level-end guard applies only when the fighting UI is hidden or the
            // mission-complete UI is shown, and even then it blocks the pause only if
            // levelEndEffect exists and is active.
            if (!MainUI.fighting.fighting.activeSelf || MainUI.missionComplete.missionComplete.activeSelf)
            {
                if (Main.levelControl.levelEndEffect != null && Main.levelControl.levelEndEffect.activeSelf)
                {
                    return;
                }
            }
            // Any nonzero timeStartHeartBeat blocks the pause, as does an active ZhunBeiKaiShi
            // state or an active resurgence plane.
            if (Main.levelGen.timeStartHeartBeat != 0) return;
            if (MainUI.fighting.GetZhunBeiKaiShi() || MainUI.resur.GetResurgencePlane().activeSelf) return;
            MainUI.fighting.fighting.GetComponent<UIController>().PauseGame();
        }
    }

    /// <summary>
    /// 暂停怪物移动
    /// </summary>
    public void PauseEnemyMove()
    {
        // Freezes enemies only, leaving the time manager, bullets, emitters and players running;
        // LevelClear calls this before destroying enemies. The null checks also skip destroyed
        // Unity objects, which compare equal to null while they are still in the list.
        for (int i = 0; i < pause_Enemies.Count; i++)
        {
            if (pause_Enemies[i] != null)
            {
                pause_Enemies[i]._pauseGame = true;
                // Time.realtimeSinceStartup keeps advancing regardless of Time.timeScale, so this
                // stamp records when the freeze began in real time.
                pause_Enemies[i].intervalStartTime = Time.realtimeSinceStartup;
            }
        }
        for (int i = 0; i < pause_Enemies_ActionList.Count; i++)
        {
            if (pause_Enemies_ActionList[i] != null)
            {
                pause_Enemies_ActionList[i]._pauseGame = true;
            }
        }
    }

    /// <summary>
    /// 恢复怪物移动
    /// </summary>
    public void ResumeEnemyMove()
    {
        for (int i = 0; i < pause_Enemies.Count; i++)
        {
            if (pause_Enemies[i] != null)
            {
                pause_Enemies[i]._pauseGame = false;
            }
        }
        for (int i = 0; i < pause_Enemies_ActionList.Count; i++)
        {
            if (pause_Enemies_ActionList[i] != null)
            {
                pause_Enemies_ActionList[i]._pauseGame = false;
            }
        }
    }

    /// <summary>
    /// _bgAndBuild decides only whether the background, building and background buildings freeze;
    /// passing false writes false to them, so they keep moving. Enemies, bullets, emitters and
    /// players are frozen in both cases. backGround and building are written without a null check,
    /// so both must be registered before this is called.
    /// </summary>
    public void PauseGame(bool _bgAndBuild)
    {
        // Stops the shared time manager and enemy spawning before the per-object flags are set.
        Main.timeMgr._pauseGame = true;
        backGround._pauseGame = _bgAndBuild;
        building._pauseGame = _bgAndBuild;
        Main.levelGen._stopCreatingEnemy=true;

        // Turn off each fighting-UI flag that is on and remember it; a flag that was already off
        // stays off and is not restored by ResumeGame.
        if (MainUI.fighting._toggleItemBlankAplha)
        {
            MainUI.fighting._toggleItemBlankAplha = false;
            _haveTogItemAplha = true;
        }
        if (MainUI.fighting._toggleItemBlankAplha_1)
        {
            MainUI.fighting._toggleItemBlankAplha_1 = false;
            _haveTogItemAplha_1 = true;
        }
        for (int i = 0; i < backGroundBuilding.Count; i++)
        {
            if (backGroundBuilding[i] != null) backGroundBuilding[i]._pauseGame = _bgAndBuild;
        }
        for (int i = 0; i < pause_Enemies.Count; i++)
        {
            if (pause_Enemies[i] != null)
            {
                pause_Enemies[i]._pauseGame = true;
                pause_Enemies[i].intervalStartTime = Time.realtimeSinceStartup;
            }
        }
        for (int i = 0; i < pause_Enemies_ActionList.Count; i++)
        {
            if (pause_Enemies_ActionList[i] != null)
            {
                pause_Enemies_ActionList[i]._pauseGame = true;
            }
        }
        for (int i = 0; i < pause_Items.Count; i++)
        {
        }
        // Bullets use canMove rather than a pause flag, so false here means frozen.
        for (int i = 0; i < pause_Bullets.Count; i++)
        {
            if (pause_Bullets[i] != null)
            {
                pause_Bullets[i].canMove = false;
            }
        }
        for (int i = 0; i < pause_MovingEmitters.Count; i++)
        {
            if (pause_MovingEmitters[i] != null)
            {
                pause_MovingEmitters[i]._pauseGame = true;
            }
        }
        if (singlePlayer != null)
        {
            singlePlayer.PauseAllAction(true);
        }
        if (multiPlayer != null)
        {
            multiPlayer.PauseAllAction(true);
        }
        // Paired with ResumePlayerBadEffect at the end of ResumeGame.
        Main.levelControl.PausePlayerBadEffect();
    }

    /// <summary>
    /// Unfreezes everything regardless of the _bgAndBuild value used to pause; unlike PauseGame, it
    /// tolerates an empty background or building slot.
    /// </summary>
    public void ResumeGame()
    {
        Main.timeMgr._pauseGame = false;
        Main.levelGen._stopCreatingEnemy = false;

        if (_haveTogItemAplha)
        {
            MainUI.fighting._toggleItemBlankAplha = true;
            _haveTogItemAplha = false;
        }
        if (_haveTogItemAplha_1)
        {
            MainUI.fighting._toggleItemBlankAplha_1 = true;
            _haveTogItemAplha_1 = false;
        }

        if (backGround != null)
        {
            backGround._pauseGame = false;
        }
        if (building != null)
        {
            building._pauseGame = false;
        }
        for (int i = 0; i < backGroundBuilding.Count; i++)
        {
            if (backGroundBuilding[i] != null) backGroundBuilding[i]._pauseGame = false;
        }
        for (int i = 0; i < pause_Enemies.Count; i++)
        {
            if (pause_Enemies[i] != null)
            {
                pause_Enemies[i]._pauseGame = false;
            }
        }
        for (int i = 0; i < pause_Enemies_ActionList.Count; i++)
        {
            if (pause_Enemies_ActionList[i] != null)
            {
                pause_Enemies_ActionList[i]._pauseGame = false;
            }
        }
        for (int i = 0; i < pause_Items.Count; i++)
        {
        }
        for (int i = 0; i < pause_Bullets.Count; i++)
        {
            if (pause_Bullets[i] != null)
            {
                pause_Bullets[i].canMove = true;
            }
        }
        for (int i = 0; i < pause_MovingEmitters.Count; i++)
        {
            if (pause_MovingEmitters[i] != null)
            {
                pause_MovingEmitters[i]._pauseGame = false;
            }
        }
        if (singlePlayer != null)
        {
            singlePlayer.PauseAllAction(false);
        }
        if (multiPlayer != null)
        {
            multiPlayer.PauseAllAction(false);
        }
        Main.levelControl.ResumePlayerBadEffect();
    }

    /// <summary>
    /// List.Add accepts duplicates, and the matching Remove takes out only the first occurrence, so
    /// an object registered twice stays in the list after one Remove.
    /// </summary>
    public void RegistEnemies(AIController ai)
    {
        pause_Enemies.Add(ai);
    }

    public void RegistEnemiesAction(ObjMove om)
    {
        pause_Enemies_ActionList.Add(om);
    }
    public void RegistItems(ObjMove om)
    {
        pause_Items.Add(om);
    }
    public void RegistBullets(BulletMove mb)
    {
        pause_Bullets.Add(mb);
    }
    /// <summary>
    /// Player, background and building slots hold one reference each; registering again replaces
    /// the previous one.
    /// </summary>
    public void RegistPlayer(PlayerController pc)
    {
        singlePlayer = pc;
    }
    public void RegistPlayer2(PlayerController pc)
    {
        multiPlayer = pc;
    }
    public void RegistMovingEmitters(MovingEmitter me)
    {
        pause_MovingEmitters.Add(me);
    }
    public void RegistBackGround(BackGroundController bgc)
    {
        backGround = bgc;
    }
    public void RegistBackGroundBuilding(BackGroundBuildingController bgbc)
    {
        backGroundBuilding.Add(bgbc);
    }
    public void RegistBuilding(BuildingController bc)
    {
        building = bc;
    }
    public void RemoveEnemies(AIController ai)
    {
        pause_Enemies.Remove(ai);
    }

    public void RemoveEnemiesAction(ObjMove om)
    {
        pause_Enemies_ActionList.Remove(om);
    }
    public void RemoveItems(ObjMove om)
    {
        pause_Items.Remove(om);
    }
    public void RemoveBullets(BulletMove mb)
    {
        pause_Bullets.Remove(mb);
    }
    /// <summary>
    /// Clears only the first-player slot; multiPlayer stays set.
    /// </summary>
    public void RemovePlayer()
    {
        singlePlayer = null;
    }
    public void RemoveMovingEmitters(MovingEmitter me)
    {
        pause_MovingEmitters.Remove(me);
    }
    public void RemoveBackGround()
    {
        backGround = null;
    }
    public void RemoveBackGroundBuilding(BackGroundBuildingController bgb)
    {
        backGroundBuilding.Remove(bgb);
    }
    public void RemoveBuilding()
    {
        building = null;
    }

}
