/*
 * Builds and runs a level: it loads level data from an asset bundle, lays out the scrolling
 * background, buildings and players, then spawns enemies and items as heartbeats arrive. LoadLevel
 * must finish before anything reads currLevelData; it calls InitLevel, which builds the scene and
 * ends with InitialStartLevel to reset score and the tick origin. handleHeartBeat runs in one of
 * two modes chosen by timeStartHeartBeat. At zero it runs scripted play: the beats since
 * LevelController.LevelStartCount become a tick, and CreateEnmeyByTimeCount spawns that tick's
 * entries once. At any other value it runs timed play: random ticks are spawned every interval
 * until timeToEnd runs out, and CheckEnemyNear can pull the tick origin back to the earliest
 * remaining entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class LevelGenerator : MonoBehaviour, IHeartBeat
{
    public Camera mainCamera;
    GameObject ItemParent;
    public Transform Level;
    GameObject layerBuilding;
    public GameObject layerBg;
    /// <summary>
    /// Scratch value reused by InitialBackGround for each tile's position; afterwards it holds the
    /// last tile's position.
    /// </summary>
    Vector3 bgPos;
    LevelData currLevelData;

    /// <summary>
    /// Length of timed play, compared against beats elapsed since timeStartHeartBeat as timeToEnd *
    /// 10; the default 60 gives 600 beats.
    /// </summary>
    public int timeToEnd = 60;
    /// <summary>
    /// Gap between random spawns in timed play, in units of 10 beats; CreateEnmeyByTimeCount
    /// overwrites it with the attack value of each entry it spawns while timed.
    /// </summary>
    private int interval = 6;

    /// <summary>
    /// Tick at which the current block began, set whenever this class calls StartBlock.
    /// </summary>
    public int lastblockTick;

    /// <summary>
    /// Building controllers in creation order; positions line up with the bgbNum groups, and in
    /// ActualCreateEnemy bgbSpeed entry i+1 drives building i.
    /// </summary>
    private List<BackGroundBuildingController> bgbList = new List<BackGroundBuildingController>();
    /// <summary>
    /// Zero selects scripted play; any other value is the beat at which timed play starts and
    /// serves as the timed-mode flag everywhere below.
    /// </summary>
    public uint timeStartHeartBeat = 0;

    /// <summary>
    /// Looks up scene objects by name and joins the heartbeat so handleHeartBeat is called; Level
    /// must have LayerBuilding and LayerBg children.
    /// </summary>
    private void Start()
    {
        mainCamera = Camera.main;

        ItemParent = GameObject.Find("ItemParent");
        Level = GameObject.Find("Level").transform;
        layerBuilding = Level.FindChild("LayerBuilding").gameObject;
        layerBg = Level.FindChild("LayerBg").gameObject;

        Main.timeMgr.registComponent(this);
    }

    /// <summary>
    /// Coroutine. If both ids are zero or below it loads Level_EX, otherwise LevelX_Y, e.g. topid 2
    /// and levelid 3 give Level2_3.assetbundle. Unload(false) frees the bundle but keeps the
    /// LevelData already taken from it, so currLevelData stays usable.
    /// </summary>
    public IEnumerator LoadLevel(int topid, int levelid)
    {
        WWW leveldata = null;

        if (topid > 0 || levelid > 0)
        {
            leveldata = new WWW(GameUtils.BundleDataURL + "Level" + topid + "_" + levelid + ".assetbundle");
        }
        else
        {
            leveldata = new WWW(GameUtils.BundleDataURL + "Level_EX.assetbundle");
        }
        
        yield return leveldata;

        currLevelData = leveldata.assetBundle.mainAsset as LevelData;

        leveldata.assetBundle.Unload(false);
        leveldata.Dispose();

        Main.timeMgr._pauseGame = false;

        InitLevel(currLevelData, topid, levelid);
    }

    /// <summary>
    /// topid 0 is timed play and always rebuilds background and buildings from the last background
    /// entry. Other topids rebuild from the archive's updateLevelID unless _reStart is set; in that
    /// case the built scene is kept, only scroll speeds are reset, and the flag is cleared.
    /// </summary>
    public void InitLevel(LevelData data,int topid, int levelid)
    {
        timeStartHeartBeat = 0;

        if (topid == 0)
        {
            InitialBackGround(true);
            InitialBackGroundBuilding(true);
            InitialBuilding(topid);
        }
        else
        {
            if (!_reStart)
            {
                InitialBackGround(false);
                InitialBackGroundBuilding(false);
                InitialBuilding(topid);
            }
            else
            {
                _reStart = false;

                ResetBackGroundSpeed();
            }
        }
        _stopCreatingEnemy = false;
        if (topid == 0)
        {
            // Timed play starts 60 beats from now. lastTime starts here, so with the default
            // interval of 6 the first random spawn falls on the start beat: now 1000 gives start
            // 1060, and 1060 - 1000 >= 60.
            timeStartHeartBeat = Main.timeMgr.getHeartBeat() + 60;
            lastTime = Main.timeMgr.getHeartBeat();
            CreatePlayer();

            UIManager._instance.TransformFightTime(false);

            UIManager._instance.TransformP2(false, false);
        }
        else
        {
            UIManager._instance.TransformFightTime(true);

            CreatePlayer();

            if (Main.archiveMgr.currArchive.gameArc._passCourse)
            {
                UIManager._instance.TransformP2(true, false);
            }
            else
            {
                UIManager._instance.TransformP2(false, false);
            }

            // Spawns every tick-0 entry at once; later ticks come from handleHeartBeat.
            CreateEnmeyByTimeCount(0);
        }
        // Runs last, so LevelStartCount is taken after the scene and player exist and scripted
        // ticks count from 0 at this beat.
        InitialStartLevel();
    }

    /// <summary>
    /// Reapplies the configured speeds to the existing background and buildings without rebuilding
    /// them. Buildings are walked in bgbNum groups: with bgbNum [2,3] and bgbSpeed [a,b], buildings
    /// 0–1 get a and 2–4 get b. The method returns after the last building of the last group, so
    /// buildings past the sum of bgbNum keep their speed.
    /// </summary>
    public void ResetBackGroundSpeed()
    {
        layerBg.GetComponent<BackGroundController>().speed = Main.dataLoader.backGroundData.getBackGroundConfigById(Main.archiveMgr.currArchive.levelArc.updateLevelID).speed;

        BackGroundConfig bgconfig = Main.dataLoader.backGroundData.getBackGroundConfigById(Main.archiveMgr.currArchive.levelArc.updateLevelID);

        int index = 0;

        int groupEnd = bgconfig.bgbNum[index];

        for (int i = 0; i < bgbList.Count; i++)
        {
            if (i < groupEnd)
            {
                bgbList[i].speed = bgconfig.bgbSpeed[index];

                if (i == groupEnd - 1)
                {
                    if (index == bgconfig.bgbNum.Count - 1)
                    {
                        return;
                    }

                    index++;

                    groupEnd += bgconfig.bgbNum[index];
                }
            }
        }
    }

    /// <summary>
    /// Finds the earliest tick among entries not yet shown and spawns the showflag entries at that
    /// tick together. It also pulls LevelStartCount back, so the tick count continues from that
    /// tick instead of waiting. A non-showflag entry with a lower tick empties the gathered list
    /// without adding itself; its tick becomes the minimum, and only showflag entries sharing it
    /// are spawned.
    /// </summary>
    public void CheckEnemyNear()
    {
        if(!_stopCreatingEnemy)
        {
            List<LevelMonster> nearEnemylist = new List<LevelMonster>();

            // Starts above any real tick so the first unshown entry becomes the minimum.
            int tickMinCount = 999999999;

            for (int i = 0; i < currLevelData.fullLevelData.Count; i++)  
            {
                LevelMonster enemy = currLevelData.fullLevelData[i];
                if(!enemy.alreadyshow && enemy.showflag)
                {
                    if (enemy.tickcount < tickMinCount)
                    {
                        nearEnemylist = new List<LevelMonster>();
                        tickMinCount = enemy.tickcount;
                        nearEnemylist.Add(enemy);
                        if(i > 0)
                        {
                            // Moves the tick origin back so that beats since LevelStartCount equal
                            // tickMinCount * 10; e.g. tick 12 puts the origin 120 beats before
                            // now.
                            LevelController.LevelStartCount = Main.timeMgr.getHeartBeat() - (uint)(tickMinCount*10);
                        }                    
                    }
                    else if (enemy.tickcount == tickMinCount)
                    {
                        nearEnemylist.Add(enemy);
                    }
                }
                else if (!enemy.alreadyshow && !enemy.showflag)
                {
                    if (enemy.tickcount < tickMinCount)
                    {
                        nearEnemylist = new List<LevelMonster>();
                        tickMinCount = enemy.tickcount;
                        if (i > 0)
                        {
                            // When the entry before it has tick 0, the origin moves back only
                            // tickMinCount beats rather than tickMinCount * 10.
                            if (currLevelData.fullLevelData[i - 1].tickcount != 0)
                            {
                                LevelController.LevelStartCount = Main.timeMgr.getHeartBeat() - (uint)(tickMinCount * 10);
                            }
                            else
                            {
                                LevelController.LevelStartCount = Main.timeMgr.getHeartBeat() - (uint)(tickMinCount);
                            }
                        }   
                    }
                }                
            }

            for (int j = 0; j < nearEnemylist.Count; j++)
            {
                LevelMonster lm = nearEnemylist[j];
                ActualCreateEnemy(lm);

			    // Checked after every spawn, so a stay-flagged enemy added by ActualCreateEnemy in
			    // this loop can start the block; lastblockTick records the tick.
			    if (Main.levelControl.LevelBlocked() && Main.levelControl.startBlockTime == 0)
			    {
				    Main.levelControl.StartBlock();
                    lastblockTick = tickMinCount;
			    }
            }
        }
    }

    /// <summary>
    /// Spawns nNum copies of each drop at pos under ItemParent and skips entries whose item id has
    /// no config. When nRadius is above zero, each copy tweens out over 0.5 s to a point from
    /// CalPos; nRandom is passed as CalPos's _evenly flag, so true spreads the copies evenly and
    /// false scatters them.
    /// </summary>
    public void ActualCreateItem(List<DropItemInfo> items ,Vector3 pos)
    {
        for (int i = 0; i < items.Count; i++)  
        {
            DropItemInfo item = items[i];

            ItemConfig ic = Main.dataLoader.itemData.getItemConfigById(item.nItemID);
            if (ic == null) continue;
            
            for (int n = 0; n < item.nNum; n++)
            {
                GameObject itemObj = Main.dataLoader.CreateItem(ic.resource);

                itemObj.transform.parent = ItemParent.transform;

                itemObj.transform.position = pos;

                if(item.nRadius > 0)
                {
                    itemObj.transform.DOMove(CalPos(item.nNum,item.nRadius,n,pos,item.nRandom),0.5f).SetEase(Ease.InOutQuad);
                }                

                itemObj.name = ic.resource;
                itemObj.GetComponent<RoleController>().InitItemConfig(ic);

                if(ic.moveid > 0)
                {
                    MoveConfig mc = Main.dataLoader.moveData.getMoveConfigByID(ic.moveid);

                    ObjMove objMove = itemObj.GetComponent<ObjMove>();

                    objMove.InitialSpeed = mc.speed;

                    objMove.InitialAngle = mc.angular;

                    objMove.InitialDirection = mc.direction;

                    objMove.Acceleration = mc.acceleration;

                    // The acceleration vector is (-1,0,0) rotated by accAngle about z, normalised
                    // and scaled by acceleration; e.g. accAngle 90 and acceleration 2 give
                    // (0,-2,0).
                    objMove.accAngle = Quaternion.Euler(0f, 0f, mc.accAngle);

                    objMove.cathAcceleration = Vector3.Normalize(objMove.accAngle * new Vector3(-1f,0f,0f)) * mc.acceleration;

                    objMove.InFlyTime = mc.flyTime;

                    objMove.KeepStopTime = mc.stopTime;

                    // A positive noAngleMove is cast straight to ObjMove.Direction, so its values
                    // must match that enum.
                    if(mc.noAngleMove > 0)
                    {
                        objMove.NotAngleSpeed = true;

                        objMove.MoveOnDirection = (ObjMove.Direction)mc.noAngleMove;
                    }
                    objMove.BeginMove();

                    // Only items with a move config are registered with the pause manager.
                    Main.gamePauseMgr.RegistItems(objMove);
                }

                itemObj.GetComponent<ItemController>().GetItemConfig(ic);
            }       
        }
    }

    /// <summary>
    /// Angles are measured from the +y axis toward +x, because x uses sin and y uses cos, so index
    /// 0 sits directly above pos. For example, count 4, radius 2 and index 1 give pos + (2,0,0); z
    /// is unchanged.
    /// </summary>
    public Vector3 CalPos(int count,float radius,int index,Vector3 pos,bool _evenly)
    {
        // When _evenly is true, items are spread evenly around a circle. Example: count 4 gives
        // 0°, 90°, 180° and 270°. 360/count is integer division, so counts that do not divide 360
        // leave a gap.
        if(_evenly)
        {
            return new Vector3(pos.x + Mathf.Sin(Mathf.Deg2Rad * (360/count * index)) * radius,pos.y + Mathf.Cos(Mathf.Deg2Rad * (360/count * index)) * radius,pos.z);
        }
        else
        {
            // The int Range gives whole degrees from 0 to 359, and the float Range gives a
            // distance from 0 to radius, so points fall more densely near the centre.
            float _angle = Mathf.Deg2Rad * UnityEngine.Random.Range(0,360);
            float _radius = UnityEngine.Random.Range(0,radius);
            return new Vector3(pos.x + Mathf.Sin(_angle) * _radius,pos.y + Mathf.Cos(_angle) * _radius,pos.z);
        }
    }

    /// <summary>
    /// Applies the entry's scroll speeds, then spawns a monster when hp is above zero, or an item
    /// otherwise, and configures it.
    /// </summary>
    private void ActualCreateEnemy(LevelMonster lm)
    {
        if (!_stopCreatingEnemy)
        {
            // bgbSpeed[0] drives the background layer; entries from 1 on drive bgbList[i-1], and
            // an entry with no matching building is logged and skipped.
            if (lm.bgbSpeed.Count > 0)
            {
                layerBg.GetComponent<BackGroundController>().speed = lm.bgbSpeed[0];
            }

            if (lm.bgbSpeed.Count > 1)
            {
                for (int i = 1; i < lm.bgbSpeed.Count; i++)
                {
                    try
                    {
                        bgbList[i - 1].speed = lm.bgbSpeed[i];
                    }
                    catch
                    {
                        Debug.LogError("tian de shu liang bu gou jian zhu de duo");
                    }
                }
            }

            MonsterConfig mc = Main.dataLoader.monsterData.getMonsterConfigByID(lm.monsterid);

            if (mc != null)
            {
                Vector3 pos = Vector3.zero;
                // Monster id 1001 is not placed in the play area: it is parented under the
                // fighting UI's Warning transform at local (0,100,0) with zero rotation, and it
                // plays a sound.
                if (mc.id != 1001)
                {
                    pos = GameUtils.CameraViewToLayer(mainCamera, new Vector3(lm.posx, lm.posy, 0), lm.layer);
                }

                GameObject enemy = null;

                if (lm.hp > 0)
                {
                    enemy = Main.dataLoader.CreateEnemy(mc.res);
                }
                else
                {
                    enemy = Main.dataLoader.CreateItem(mc.res);
                    enemy.transform.parent = ItemParent.transform;                                        
                    enemy.name = mc.res;
                }

                if (mc.id != 1001)
                {
                    enemy.transform.position = pos;
                }
                else
                {
                    enemy.transform.parent = MainUI.fighting.Warning;

                    pos = new Vector3(0f, 100f, 0f);

                    enemy.transform.localPosition = pos;

                    enemy.transform.rotation = Quaternion.Euler(Vector3.zero);

                    Main.soundControl.PlaySound("BossYuJingAudio");
                }

                RoleController rc = enemy.GetComponent<RoleController>();           

                if (lm.hp > 0)
                {
                    // Scripted play uses the entry's own stats. Timed play ignores them and
                    // derives stats from the player's grades. With attack grade A, maxHp =
                    // (int)(1.2 * ceil(6A(1 - 0.0012A))), so A 100 gives 633. With hp grade H,
                    // attack = ceil(0.2H + 0.15H(1 - H/18500)), so H 1000 gives 342.
                    if(timeStartHeartBeat == 0)
                    {
                        rc.maxHp = lm.hp;

                        rc.attack = lm.attack;
                    }
                    else
                    {
                        rc.maxHp = (int)(1.2f * Mathf.CeilToInt(Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.attackId).attack * 6 * (1 - 0.6f * Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.attackId).attack *0.002f)));

                        rc.attack = Mathf.CeilToInt(0.2f * Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.hpId).hp + Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.hpId).hp *0.15f * (1 - Main.dataLoader.gradeData.getGradeConfigById(Main.archiveMgr.currArchive.playerArchive.hpId).hp / 18500f));
                    }

                    rc.score = lm.score;

                    rc.hp = rc.maxHp;
                }
                else if (lm.score > 0)
                {
                    // For items, lm.score is read as an item id.
                    ItemConfig ic = Main.dataLoader.itemData.getItemConfigById(lm.score);

                    enemy.GetComponent<ItemController>().GetItemConfig(ic);
                }

                // Only scripted play marks entries as shown, so timed play can spawn the same
                // entries again on later random ticks.
                if(timeStartHeartBeat == 0)
                {
                    lm.alreadyshow = true;
                }
                rc.InitEnemyConfig(mc, lm.initai, lm.dropid);

                if (lm.stayFlag)
                {
                    Main.levelControl.AddBlockEnemy(rc);
                }

                // Only in scripted play does an end-flagged entry set checkEnd.
                if (timeStartHeartBeat == 0 && lm.end)
                {
                    Main.levelControl.checkEnd = true;
                }
            }
        }
    }

    /// <summary>
    /// Spawns every unshown entry whose tickcount equals tick. In scripted play it spawns nothing
    /// while a block is active (blocked, with startBlockTime above zero), so ticks that arrive
    /// during the block produce no spawns here.
    /// </summary>
    public void CreateEnmeyByTimeCount(int tick)
    {
        if (!_stopCreatingEnemy)
        {
            if(Main.levelControl.LevelBlocked() && Main.levelControl.startBlockTime > 0 && timeStartHeartBeat == 0)
            {
                return;
            }

            for (int i = 0; i < currLevelData.fullLevelData.Count; i++)
            {
                LevelMonster lm = currLevelData.fullLevelData[i];
                if (lm.tickcount == tick && !lm.alreadyshow)
                {
                    if(timeStartHeartBeat == 0)
                    {
                        if (Main.levelControl.LevelBlocked() && Main.levelControl.startBlockTime == 0)
                        {
                            Main.levelControl.StartBlock();
                            lastblockTick = tick;
                        }   
                    }
                    else
                    {
                        // In timed play the spawned entry's attack value becomes the gap to the
                        // next random spawn; when several entries share a tick, the last one sets
                        // it.
                        interval = lm.attack;
                    }

                    ActualCreateEnemy(lm);

                    if(!Main.archiveMgr.currArchive.gameArc._passCourse)
                    {
                        if(MainUI.tutorial.CurLevGenTick < 101)
                        {
                            MainUI.tutorial.CurLevGenTick = tick;

                            if(tick == 23)
                            {
                                UIManager._instance.TransformP1_ItemFocus(false);
                            }
                        }
                    }
                }
            }

            // Timed play only: after this tick's entries, CheckEnemyNear also spawns the earliest
            // remaining group, unless a block is active.
            if(!Main.levelControl.LevelBlocked() && timeStartHeartBeat != 0)
            {
                CheckEnemyNear();
            }
        }
    }

    /// <summary>
    /// Resets score, gold, crystal and the fight UI, and sets LevelStartCount to now so that
    /// scripted ticks count from 0 at this beat.
    /// </summary>
    public void InitialStartLevel()
    {
        _stopCreatingEnemy = false;
        Main.levelControl.score = 0;
        Main.levelControl.gold = 0;
        Main.levelControl.crystal = 0;
        MainUI.fighting.GetRedBox().SetActive(false);
        MainUI.fighting.P1_Score();
        MainUI.fighting.UpdateLevelExGold();
        MainUI.fighting.ResetReadyTip();
        UIManager._instance.TransformBoss_HP(false);
        UIManager._instance.TransformBoss_1_HP(false);
        UIManager._instance.UpdateDownerAphlaDown(false);
        UIManager._instance.UpdateFightingTime(-1);

        LevelController.LevelStartCount = Main.timeMgr.getHeartBeat();

        MainUI.fighting.ResetPlayerBlood();

        UIManager._instance.TransformFightingPlane(true);
        UIManager._instance.FightingPlaneEvent(true);

        MainUI.fighting.UpdateScoreToGetTheChests();

        UIManager._instance.ResetItemBlank();
    }

    /// <summary>
    /// Resumes the game and allows pausing again; player emitters are switched on here only once
    /// the course is passed.
    /// </summary>
    public void StartLevel()
    {
        Main.gamePauseMgr.ResumeGame();

        MainUI.fighting.ReadyTip();

        Main.gamePauseMgr._dontPause = false;

        if(Main.archiveMgr.currArchive.gameArc._passCourse)
        {
            if(Main.levelControl.GetPlayerController() != null)
            {
                Main.levelControl.GetPlayerController().TogglePlayerEmitter(true);
            }

            if(Main.levelControl.GetPlayer2Controller() != null)
            {
                Main.levelControl.GetPlayer2Controller().TogglePlayerEmitter(true);
            }
        }
    }

    /// <summary>
    /// Input id given to player 1's PlayerController.paramJoy when player 1 is first created.
    /// </summary>
    public string firstJoy;

    /// <summary>
    /// On the first call this creates player 1 from player config 1; later calls revive the
    /// existing player. In both cases the player appears at the ori_ position on layer 8 and tweens
    /// to the des_ position over 1 s. A revived player is reconfigured from its own roleId,
    /// reactivated, given the item 5 effect and has its emitter switched on.
    /// </summary>
    public void CreatePlayer()
    {
        if (Main.levelControl.GetPlayer() == null)
        {
            MainUI.fighting.InitialP1_ItemIcon();
            MainUI.fighting.InitialP1_WeaponIcon();

            MainUI.fighting.ShowP1Dead(false);
            MainUI.fighting.ShowP2Dead(false);

            // The P2 join prompt shows with two or more joysticks, or with one when a remote is in
            // use.
            if (Main.inputControl.GetCurrJoyStick() >1 || (Main.inputControl.GetCurrJoyStick() == 1 && Main.inputControl.GetUsingRemote()))
                UIManager._instance.UpdateP2Join(true);
            else
                UIManager._instance.UpdateP2Join(false);

            UIManager._instance.UpdateP1Information(true);

            PlayerConfig pc = Main.dataLoader.playerData.getPlayerConfigById(1);
            if (pc != null)
            {
                UnityEngine.Object obj = Resources.Load(GameConst.resCharacterPath + pc.res, typeof(GameObject));
                GameObject player = Instantiate(obj) as GameObject;
                Vector3 pos = GameUtils.CameraViewToLayer(mainCamera, new Vector3(GameConst.ori_SinglePlayerX, GameConst.singlePlayerY, 0f), 8);

                player.transform.position = pos;

                player.name = pc.res;

                Vector3 desPos = GameUtils.CameraViewToLayer(mainCamera, new Vector3(GameConst.des_SinglePlayerX, GameConst.singlePlayerY, 0f), 8);

                player.transform.DOMove(desPos, 1f);

                Main.levelControl.InitPlayer(player);

                player.GetComponent<PlayerController>().paramJoy = firstJoy;
                RoleController rc = player.GetComponent<RoleController>();
                rc.InitPlayerConfig(pc);
            }
        }
        else
        {
            MainUI.fighting.ShowP1Dead(false);

            UIManager._instance.UpdateP1Information(true);

            RoleController rc = Main.levelControl.GetRoleController();

            PlayerConfig pc = Main.dataLoader.playerData.getPlayerConfigById(rc.roleId);

            rc.transform.position = GameUtils.CameraViewToLayer(mainCamera, new Vector3(GameConst.ori_SinglePlayerX, GameConst.singlePlayerY, 0f), 8);

            Vector3 desPos = GameUtils.CameraViewToLayer(mainCamera, new Vector3(GameConst.des_SinglePlayerX, GameConst.singlePlayerY, 0f), 8);

            rc.transform.DOMove(desPos, 1f);

            rc.InitPlayerConfig(pc);

            Main.levelControl.GetPlayer().SetActive(true);

            Main.itemControl.ic = Main.dataLoader.itemData.getItemConfigById(5);
            Main.itemControl.InitialItemEffect();
            Main.itemControl.ItemActPlayEffect(rc.roleId);

            Main.levelControl.GetPlayerController().TogglePlayerEmitter(true);
        }
    }

	/// <summary>
	/// Follows the same steps as CreatePlayer for player 2, using config 2 and the given joy id. A
	/// new player 2 gets the item 5 effect only if the level has already started. It is paused at
	/// once if the game clock is paused, so a late joiner matches the running game.
	/// </summary>
	public void CreatePlayer2(string joy)
	{
		if (Main.levelControl.GetPlayer2() == null)
		{
            UIManager._instance.UpdateP2Information(true);

            MainUI.fighting.InitialP2_ItemIcon();
            MainUI.fighting.InitialP2_WeaponIcon();

            MainUI.fighting.ShowP2Dead(false);

            UIManager._instance.UpdateP2Information(true);

            PlayerConfig pc = Main.dataLoader.playerData.getPlayerConfigById(2);
			if (pc != null)
			{
				UnityEngine.Object obj = Resources.Load(GameConst.resCharacterPath + pc.res, typeof(GameObject));
				GameObject player = Instantiate(obj) as GameObject;
				Vector3 pos = GameUtils.CameraViewToLayer(mainCamera, new Vector3(GameConst.ori_MultiplyPlayerX, GameConst.multiplyPlayerY, 0f), 8);

				player.transform.position = pos;

				player.name = pc.res;

                Vector3 desPos = GameUtils.CameraViewToLayer(mainCamera, new Vector3(GameConst.des_MultiplyPlayerX, GameConst.multiplyPlayerY, 0f), 8);

                player.transform.DOMove(desPos, 1f);

				Main.levelControl.InitPlayer2(player);

                player.GetComponent<PlayerController>().paramJoy = joy;
				RoleController rc = player.GetComponent<RoleController>();
				rc.InitPlayerConfig(pc);

                if(LevelController.LevelStart)
                {
                    Main.itemControl.ic = Main.dataLoader.itemData.getItemConfigById(5);
                    Main.itemControl.InitialItemEffect();
                    Main.itemControl.ItemActPlayEffect(rc.roleId);
                }

                if(Main.timeMgr._pauseGame)
                {
                    player.GetComponent<PlayerController>().PauseAllAction(true);
                }
			}

            Main.levelControl.GetPlayer2Controller().TogglePlayerEmitter(true);
        }
        else
        {
            MainUI.fighting.ShowP2Dead(false);

            UIManager._instance.UpdateP2Information(true);

            RoleController rc = Main.levelControl.GetRole2Controller();

            PlayerConfig pc =  Main.dataLoader.playerData.getPlayerConfigById(rc.roleId);

            rc.transform.position = GameUtils.CameraViewToLayer(mainCamera, new Vector3(GameConst.ori_MultiplyPlayerX, GameConst.multiplyPlayerY, 0f), 8);

            Vector3 desPos = GameUtils.CameraViewToLayer(mainCamera, new Vector3(GameConst.des_MultiplyPlayerX, GameConst.multiplyPlayerY, 0f), 8);

            rc.transform.DOMove(desPos, 1f);

            rc.InitPlayerConfig(pc);

            Main.levelControl.GetPlayer2().SetActive(true);

            Main.itemControl.ic = Main.dataLoader.itemData.getItemConfigById(5);
            Main.itemControl.InitialItemEffect();
            Main.itemControl.ItemActPlayEffect(rc.roleId);

            Main.levelControl.GetPlayer2Controller().TogglePlayerEmitter(true);
        }
	}

    /// <summary>
    /// Builds three side-by-side background tiles from the prefabs BackGround1 to BackGround3, with
    /// textures named bgname + bgid + "1" + tile number. Timed play (_ex) uses the last background
    /// entry; otherwise the archive's updateLevelID is used.
    /// </summary>
    public void InitialBackGround(bool _ex)
    {
        BackGroundConfig bgconfig;

        if(!_ex)
        {
            bgconfig = Main.dataLoader.backGroundData.getBackGroundConfigById(Main.archiveMgr.currArchive.levelArc.updateLevelID);                    
        }
        else
        {
            bgconfig = Main.dataLoader.backGroundData.getBackGroundConfigById(Main.dataLoader.backGroundData.fullBackGroundData[Main.dataLoader.backGroundData.fullBackGroundData.Count - 1].bgid);
        }

        for (int i = 0; i < 3; i++)
        {
            UnityEngine.Object obj = Resources.Load(GameConst.resBGobjectPath + "BackGround" + (i + 1), typeof(UnityEngine.Object));

            Texture2D bgtexture = Resources.Load(GameConst.resBGtexturePath + bgconfig.bgname + bgconfig.bgid + "1" + (i + 1)) as Texture2D;

            GameObject bgGameObject = Instantiate(obj) as GameObject;

            Sprite bgsprite = Sprite.Create(bgtexture, new Rect(0.0f, 0.0f, bgtexture.width, bgtexture.height), new Vector2(0.5f, 0.5f));

            bgGameObject.GetComponent<SpriteRenderer>().sprite = bgsprite;

            // Tiles sit at -w, 0 and +w, where w is the texture width times 0.01. This matches the
            // 100 pixels per unit that Sprite.Create uses by default, so the edges meet; e.g. a
            // 2048-pixel texture puts the side tiles at ±20.48.
            if (i == 0)
            {
                bgPos = new Vector3(-bgsprite.texture.width * 0.01f, 0, layerBg.transform.position.z);
            }
            else if (i == 1)
            {
                bgPos = new Vector3(0, 0, layerBg.transform.position.z);
            }
            else if (i == 2)
            {
                bgPos = new Vector3(bgsprite.texture.width * 0.01f, 0, layerBg.transform.position.z);
            }

            bgGameObject.transform.position = bgPos;

            bgGameObject.transform.localScale = Vector3.one;

            bgGameObject.transform.parent = layerBg.transform;
            
        }

        // The scroll controller is added at runtime, takes the layer's z as depth and the config
        // speed, and is registered for pausing.
        layerBg.AddComponent<BackGroundController>();
		layerBg.GetComponent<BackGroundController>().depth = layerBg.transform.position.z;
        layerBg.GetComponent<BackGroundController>().speed = bgconfig.speed;

        Main.gamePauseMgr.RegistBackGround(layerBg.GetComponent<BackGroundController>());
    }

    /// <summary>
    /// Creates one building sprite per bgbPosx entry, with textures named bgname + bgid + "2" +
    /// number, and names them "1", "2" and so on. Each building is parented beside LayerBg under
    /// its parent and appended to bgbList, so another call adds more. Consecutive buildings are
    /// grouped by bgbNum and take their group's size, speed, single flag and index. The method
    /// returns after the last group's last building, so positions beyond the sum of bgbNum are not
    /// created.
    /// </summary>
    public void InitialBackGroundBuilding(bool _ex)
    {
        BackGroundConfig bgconfig;

        if(!_ex)
            bgconfig = Main.dataLoader.backGroundData.getBackGroundConfigById(Main.archiveMgr.currArchive.levelArc.updateLevelID);                    
        else
            bgconfig = Main.dataLoader.backGroundData.getBackGroundConfigById(Main.dataLoader.backGroundData.fullBackGroundData[Main.dataLoader.backGroundData.fullBackGroundData.Count - 1].bgid);

        int index = 0;

        int groupEnd = bgconfig.bgbNum[index];

        for (int i = 0; i < bgconfig.bgbPosx.Count; i++)
        {
            UnityEngine.Object obj = Resources.Load(GameConst.resBGobjectPath + "BackGroundBuilding");

            GameObject bgBGameObject = Instantiate(obj) as GameObject;

            Texture2D bgtexture = Resources.Load(GameConst.resBGtexturePath + bgconfig.bgname + bgconfig.bgid + "2" + (i + 1)) as Texture2D;

            Sprite bgsprite = Sprite.Create(bgtexture, new Rect(0.0f, 0.0f, bgtexture.width, bgtexture.height), new Vector2(0.5f, 0.5f));

            bgBGameObject.GetComponent<SpriteRenderer>().sprite = bgsprite;

            bgBGameObject.name = (i + 1) + "";

            bgbList.Add(bgBGameObject.GetComponent<BackGroundBuildingController>());

            // Sorting order comes from bgbLayer only when bgbLayer has as many entries as bgbPosx;
            // otherwise an error is logged for each building and the prefab's order is kept.
            if (bgconfig.bgbLayer.Count != bgconfig.bgbPosx.Count)
            {
                Debug.LogError("layer != posx");
            }
            else
            {
                bgBGameObject.GetComponent<SpriteRenderer>().sortingOrder = bgconfig.bgbLayer[i];
            }

            bgBGameObject.transform.parent = layerBg.transform.parent.transform;

            bgBGameObject.transform.position = new Vector3(bgconfig.bgbPosx[i], bgconfig.bgbPosy[i], layerBg.transform.position.z);

            BackGroundBuildingController bgb = bgBGameObject.GetComponent<BackGroundBuildingController>();
            // bgbPosy and bgbDesPosx are indexed like bgbPosx, so each must have at least as many
            // entries.
            bgb.oriPos = new Vector3(bgconfig.bgbPosx[i], bgconfig.bgbPosy[i], layerBg.transform.position.z);

            bgb.desPosx = bgconfig.bgbDesPosx[i];

            if (i < groupEnd)
            {
                bgb.offset_Num = bgconfig.bgbNum[index];
                bgb.speed = bgconfig.bgbSpeed[index];
                bgb.single = bgconfig.single[index];
                bgb.index = index;

                if (i == groupEnd - 1)
                {
                    if (index == bgconfig.bgbNum.Count - 1)
                    {
                        return;
                    }

                    index++;

                    groupEnd += bgconfig.bgbNum[index];
                }
            }
        }
    }

    /// <summary>
    /// Index 0 (timed play) is replaced by the number of background entries, which pairs it with
    /// the last background entry. Three copies of the building prefab are placed at posx minus the
    /// x scale, at posx, and at posx plus the x scale; e.g. posx 0 and scale 10 give -10, 0 and 10.
    /// </summary>
    public void InitialBuilding(int index)
    {
        if(index == 0)
        {
           index = Main.dataLoader.backGroundData.fullBackGroundData.Count;
        }

        BuildingConfig bc = Main.dataLoader.buildingData.getBuildingConfigById(index);

        for (int i = 0; i < 3; i++)
        {
            UnityEngine.Object obj = Resources.Load(GameConst.resBuildingPath + bc.bulgname, typeof(GameObject));
            GameObject building = Instantiate(obj) as GameObject;

            building.transform.position = new Vector3(bc.posx + (i - 1) * building.transform.localScale.x, bc.posy, layerBuilding.transform.position.z);

            building.transform.parent = layerBuilding.transform;
        }

        layerBuilding.AddComponent<BuildingController>();

        // The config is stored in a static field on BuildingController, so every instance shares
        // it.
        BuildingController.BC = bc;

        Main.gamePauseMgr.RegistBuilding(layerBuilding.GetComponent<BuildingController>());
    }

    int initialTick = 0;
    /// <summary>
    /// Picks a random tick from 0 to the last entry's maxTickCount inclusive (the int Range
    /// excludes its upper bound, hence the +1) and spawns that tick.
    /// </summary>
    public void LevelExInitialCreatEnemy()
    {
        initialTick = UnityEngine.Random.Range(0, currLevelData.fullLevelData[currLevelData.fullLevelData.Count - 1].maxTickCount + 1);

        CreateEnmeyByTimeCount(initialTick);
    }

    /// <summary>
    /// Checked by every spawning method; it is set when timed play ends and for the duration of
    /// PauseFreshEnemyAndBossAI.
    /// </summary>
    public bool _stopCreatingEnemy = false;

    /// <summary>
    /// When set, the next InitLevel with a non-zero topid keeps the built scene, only resets
    /// speeds, and clears this flag.
    /// </summary>
    public bool _reStart = false;

    /// <summary>
    /// Beat of the last random spawn in timed play.
    /// </summary>
    uint lastTime = 0;

    /// <summary>
    /// In timed play, beats before timeStartHeartBeat are ignored. Once timeToEnd * 10 beats have
    /// passed, spawning stops, enemies and items are cleared and the end check runs, only once
    /// because _stopCreatingEnemy then blocks repeats. Before that, a random tick is spawned
    /// whenever interval * 10 beats have passed since lastTime, and the clock shows timeToEnd minus
    /// elapsed beats / 10; e.g. 250 beats in shows 35.
    /// </summary>
    public void handleHeartBeat(uint beat)
    {       
        if (timeStartHeartBeat != 0)
        {
            if (beat < timeStartHeartBeat)
            {
                return;
            }

            if (beat - timeStartHeartBeat >= timeToEnd * 10)
            {
                if (!_stopCreatingEnemy)
                {
                    _stopCreatingEnemy = true;

                    Main.levelClear.DestroyEnemyInSence();

                    Main.levelClear.DestroyItemInSence();

                    Main.levelControl.checkEnd = true;

                    Main.levelControl.CheckLevelEnd();

                    UIManager._instance.UpdateFightingTime(timeToEnd - (int)((beat - timeStartHeartBeat) * 0.1f));
                }
            }
            else
            {
                if(beat - lastTime >= interval * 10)
                {
                    int randomTick = UnityEngine.Random.Range(0, currLevelData.fullLevelData[currLevelData.fullLevelData.Count - 1].maxTickCount + 1);

                    CreateEnmeyByTimeCount(randomTick);

                    lastTime  = beat;
                }

                UIManager._instance.UpdateFightingTime(timeToEnd - (int)((beat - timeStartHeartBeat) * 0.1f));
            }

            return;
        }

        // Scripted play acts only every 5 beats from LevelStartCount and turns beats into ticks by
        // dividing by 10 and truncating. Beats 50 and 55 both give tick 5, and the second call
        // spawns nothing new because the entries are already marked shown.
        if (!LevelController.LevelStart)
        {
            return;
        }

        if ((beat - LevelController.LevelStartCount) % 5 != 0)
        {
            return;
        }

        int count = (int)((beat - LevelController.LevelStartCount) * 0.1f);

		CreateEnmeyByTimeCount(count);
	}

    /// <summary>
    /// Coroutine that stops spawning and removes every boss's bullet emitters from the heartbeat
    /// for time seconds. If the game is not paused when the wait ends, it restores both, clears
    /// each boss AI's pause flag and spawns the earliest remaining group. If the game is paused,
    /// spawning stays stopped and the emitters stay removed. The boss list is read again after the
    /// wait.
    /// </summary>
    public IEnumerator PauseFreshEnemyAndBossAI(float time)
    {
        _stopCreatingEnemy = true;

        for(int j = 0;j < Main.levelControl.allBoss.Count;j++)
        {
           BulletEmmiter[] allbe =  Main.levelControl.allBoss[j].GetComponentsInChildren<BulletEmmiter>();
            for(int x = 0;x < allbe.Length;x++)
            {
                Main.timeMgr.removeComponent(allbe[x]);
            }
        }

        yield return new WaitForSeconds(time);

        if(!Main.timeMgr._pauseGame)
        {
            _stopCreatingEnemy = false;

            for(int j = 0;j < Main.levelControl.allBoss.Count;j++)
            {
                Main.levelControl.allBoss[j].GetComponent<AIController>()._pauseGame = false;

                BulletEmmiter[] allbe =  Main.levelControl.allBoss[j].GetComponentsInChildren<BulletEmmiter>();
                for(int x = 0;x < allbe.Length;x++)
                {
                    Main.timeMgr.registComponent(allbe[x]);
                }
            }

            CheckEnemyNear();
        }
    }

    public void createLevel(int index)
    {

    }
}
