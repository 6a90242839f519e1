/*
 * Keeps the live actors of one level in per-type lists and decides from them when the level is
 * blocked and when it has ended. RoleControllers enter through RegistRoleController and leave
 * through RemoveRoleController. Removing an enemy or boss also updates the block list, may ask
 * Main.levelGen to check for the next enemies, and can lead to CheckLevelEnd. CheckLevelEnd stops
 * and unloads the players, then either shows a tutorial or story dialog or runs the DealLevelEnd
 * coroutine, which adds the gold to the archive. The player and debuff methods work on the objects
 * cached by InitPlayer and InitPlayer2, and a null player is skipped throughout.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// Implements IHeartBeat so that Start can register the component with Main.timeMgr, although
/// handleHeartBeat has an empty body.
/// </summary>
public class LevelController : MonoBehaviour, IHeartBeat
{
        public Transform bulletParent;
        public Transform audioParent;
        /// <summary>
        /// Static, so it is shared by every instance and kept across levels. RemoveBlockEnemy adds
        /// each finished block interval here as well as to blockTime.
        /// </summary>
        public static uint LevelStartCount = 0;
        /// <summary>
        /// Static flag that Start resets to false. While it is false, CheckLevelEnd only clears
        /// checkEnd and returns.
        /// </summary>
        public static bool LevelStart;

        /// <summary>
        /// The first player's object and components are cached by InitPlayer and the second
        /// player's by InitPlayer2. A null object means that player is absent, and every player
        /// method checks for this.
        /// </summary>
        GameObject singlePlayer;
        PlayerController sin_PC;
        RoleController sin_RC;
        GameObject multiPlayer;
        PlayerController mul_PC;
        RoleController mul_RC;

        public GameObject thunderObject, protectObject, levelupObject;
        public GameObject thunderObject_1, protectObject_1, levelupObject_1;
        public GameObject levelEndEffect;

        /// <summary>
        /// All six lists are created in Start, so registering or removing actors relies on Start
        /// having run first.
        /// </summary>
        public List<RoleController> allEnemys;
        public List<RoleController> allBoss;
        public List<RoleController> allItems;
        public List<RoleController> allBullets;
        public List<RoleController> allPlayerBullets;
        /// <summary>
        /// Holds the enemies that block the level: while it is non-empty, LevelBlocked returns
        /// true. Entries may also sit in allEnemys or allBoss, because removing an enemy or boss
        /// also calls RemoveBlockEnemy.
        /// </summary>
        public List<RoleController> allBlockEnemys;
        /// <summary>
        /// Pickup counts for this run, indexed the same way as the archive item list. AddItem only
        /// increments entries that already exist, and RecoverItemArchiveCount subtracts them from
        /// the archive again.
        /// </summary>
        public List<int> items = new List<int>();

        /// <summary>
        /// blockTime is the total number of heartbeats spent blocked. A startBlockTime of 0 means
        /// no block interval is open.
        /// </summary>
        public uint blockTime;
        public uint startBlockTime;
        /// <summary>
        /// Gate for the level-end check. CheckLevelEnd clears it either when the level ends or when
        /// LevelStart is false.
        /// </summary>
        public bool checkEnd;
        public int score, gold, crystal;
        public bool _goldPlus, _scorePlus;
        public float goldProfit, scoreProfit;
        public int stageID;
        
        void Awake()
        {
                // Needs scene objects named exactly BulletParent and AudioParent. If either is
                // missing, reading .transform on the null result throws.
                this.bulletParent = GameObject.Find("BulletParent").transform;
                this.audioParent = GameObject.Find("AudioParent").transform;
        }

        void Start()
        {
                this.allEnemys = new List<RoleController>();
                this.allBoss = new List<RoleController>();
                this.allItems = new List<RoleController>();
                this.allBullets = new List<RoleController>();
                this.allPlayerBullets = new List<RoleController>();
                this.allBlockEnemys = new List<RoleController>();

                Main.timeMgr.registComponent(this);

                // Resets the static start flag and the per-run pickup counts each time a new
                // controller starts.
                LevelStart = false;
                items.Clear();
        }

        public void AddBlockEnemy(RoleController rc)
        {
                // The Contains check keeps the list free of duplicates, so a single
                // RemoveBlockEnemy call fully takes an enemy out of it.
                if (!this.allBlockEnemys.Contains(rc))
                {
                        this.allBlockEnemys.Add(rc);
                }
        }

        public void StartBlock()
        {
                // Since the field is a uint, <= 0 means == 0. Only the first call opens an
                // interval, and later calls keep the original start tick until the interval is
                // closed.
                if (this.startBlockTime <= 0)
                {
                        this.startBlockTime = Main.timeMgr.getHeartBeat();
                }
        }

        public void RemoveBlockEnemy(RoleController rc)
        {
                if (this.allBlockEnemys.Contains(rc))
                {
                        this.allBlockEnemys.Remove(rc);

                        // The interval closes only when the last blocking enemy leaves while an
                        // interval is open. For example, a start of 100 and a removal at beat 160
                        // give blocked = 60, so blockTime and LevelStartCount each grow by 60 and
                        // startBlockTime returns to 0.
                        if (this.allBlockEnemys.Count <= 0 && this.startBlockTime > 0)
                        {
                                uint blocked = Main.timeMgr.getHeartBeat() - startBlockTime;
                                this.startBlockTime = 0;
                                this.blockTime += blocked;
                                LevelStartCount += blocked;

                                // A nonzero lastblockTick is passed to CreateEnmeyByTimeCount and
                                // then zeroed, so the tick is used once per unblock.
                                if (Main.levelGen.lastblockTick > 0)
                                {
                                        Main.levelGen.CreateEnmeyByTimeCount(Main.levelGen.lastblockTick);
                                        Main.levelGen.lastblockTick = 0;
                                }
                        }
                }
        }

        public bool LevelBlocked()
        {
                if (this.allBlockEnemys.Count > 0)
                {
                        return true;
                }

                return false;
        }

        public void RegistRoleController(RoleController rc)
        {
                // Sorts the actor by its collider type. Any type not listed here is not tracked.
                switch (rc.collideCtrl.type)
                {
                        case ColliderType.Boss:
                                this.allBoss.Add(rc);
                                // The first boss in the list uses the main boss HP bar and every
                                // later one uses the second bar. With two bosses, the first shows
                                // TransformBoss_HP and the second shows TransformBoss_1_HP.
                                if (rc == this.allBoss[0])
                                {
                                    UIManager._instance.TransformBoss_HP(true);
                                }
                                else
                                {
                                    UIManager._instance.TransformBoss_1_HP(true);
                                }
                                break;
                        case ColliderType.Item:
                                this.allItems.Add(rc);
                                break;
                        case ColliderType.Bullet:
                                this.allBullets.Add(rc);
                                break;
                        case ColliderType.Enemy:
                                this.allEnemys.Add(rc);
                                break;
                        case ColliderType.playerBullet:
                                this.allPlayerBullets.Add(rc);
                                break;
                }
        }

        public void RemoveRoleController(RoleController rc)
        {
                switch (rc.collideCtrl.type)
                {
                        case ColliderType.Boss:
                                // The first boss hides its bar only if it is the last boss left,
                                // and then hides whichever bar the fighting UI reports as shown.
                                // Any other boss hides the second bar.
                                if (rc == this.allBoss[0])
                                {
                                    if (this.allBoss.Count == 1)
                                    {
                                        if (MainUI.fighting.GetBossHP())
                                        {
                                            UIManager._instance.TransformBoss_HP(false);
                                        }
                                        else if (MainUI.fighting.GetBoss_1HP())
                                        {
                                            UIManager._instance.TransformBoss_1_HP(false);
                                        }
                                    }
                                }
                                else
                                {
                                    UIManager._instance.TransformBoss_1_HP(false);
                                }
                                // The boss is removed from allBoss before CheckNextEnemyDone runs,
                                // so that check sees the updated count.
                                allBoss.Remove(rc);
                                RemoveBlockEnemy(rc);
                                CheckNextEnemyDone();
                                break;
                        case ColliderType.Item:
                                this.allItems.Remove(rc);
                                break;
                        case ColliderType.Bullet:
                                this.allBullets.Remove(rc);
                                break;
                        case ColliderType.Enemy:
                                allEnemys.Remove(rc);
                                RemoveBlockEnemy(rc);
                                CheckNextEnemyDone();
                                break;
                        case ColliderType.playerBullet:
                                this.allPlayerBullets.Remove(rc);
                                break;
                }

                // Every removal of any type can finish the level, but only while checkEnd is armed
                // and Main.levelGen.timeStartHeartBeat is 0.
                if (Main.levelGen.timeStartHeartBeat == 0 && this.checkEnd)
                {
                        this.CheckLevelEnd();
                }
        }

        public void CheckLevelEnd()
        {
                // The level ends only when there are no bosses, no enemies and no blocking enemies
                // left.
                if (this.checkEnd)
                {
                        if (LevelStart == false)
                        {
                                this.checkEnd = false;
                                return;
                        }
                        if (this.allBoss.Count <= 0 && this.allEnemys.Count <= 0 && this.allBlockEnemys.Count <= 0)
                        {
                                // When timeStartHeartBeat is 0, the end is also held back while
                                // ClearEmptyBullet returns true, when no first player is set, or
                                // when every present player is inactive. checkEnd stays set, so a
                                // later call retries.
                                if (Main.levelGen.timeStartHeartBeat == 0)
                                {
                                        if (Main.levelClear.ClearEmptyBullet())
                                                return;

                                        if (this.singlePlayer == null)
                                                return;

                                        if (multiPlayer != null)
                                        {
                                                if (!singlePlayer.activeSelf && !multiPlayer.activeSelf)
                                                        return;
                                        }
                                        else
                                        {
                                                if (!singlePlayer.activeSelf)
                                                        return;
                                        }
                                }

                                // Clearing the gate first makes sure the teardown below runs only
                                // once per armed check.
                                this.checkEnd = false;
                                Main.levelClear.DestroyItemInSence();
                                this.ClearPlayerBadEffect(1);
                                this.ClearPlayerBadEffect(2);

                                this.StopPlayerController();

                                // Turns off each present player's emitter and sets that
                                // controller's _pauseGame so the player stops acting during the
                                // end sequence.
                                if (this.singlePlayer != null)
                                {
                                        sin_PC.TogglePlayerEmitter(false);
                                        sin_PC._pauseGame = true;
                                }
                                if (this.multiPlayer != null)
                                {
                                        mul_PC.TogglePlayerEmitter(false);
                                        mul_PC._pauseGame = true;
                                }

                                this.StopPlayerController();

                                Main.levelClear.DestroyBulletInSence();
                                Main.levelClear.DestroyPlayerBulletInSence();

                                // The same timeStartHeartBeat test chooses the ending. With 0,
                                // dialog 9999 is shown if _passCourse is false and
                                // FindStory(false) otherwise; with any other value, the
                                // effect-and-reward coroutine runs.
                                if (Main.levelGen.timeStartHeartBeat == 0)
                                {
                                    if (!Main.archiveMgr.currArchive.gameArc._passCourse)
                                    {
                                        UIManager._instance.TutorialAppearDialoge(9999);
                                    }
                                    else 
                                    {
                                        UIManager._instance.FindStory(false);
                                    }
                                }
                                else
                                {
                                        StartCoroutine(DealLevelEnd());
                                }
                        }
                }
        }

        /// <summary>
        /// Unpauses the time manager, hides the fighting panel and plays the end effect at the
        /// camera's view centre (0.5, 0.5), passing 8 to CameraViewToLayer. It then waits for the
        /// effect's lifeTime in seconds before paying out gold and showing the result.
        /// </summary>
        public IEnumerator DealLevelEnd()
        {
                Main.timeMgr._pauseGame = false;

                UIManager._instance.FightingPlaneEvent(false);
                this.levelEndEffect = Main.dataLoader.EmitEffect("item_07_E");
                this.levelEndEffect.transform.position = GameUtils.CameraViewToLayer(Main.levelGen.mainCamera, new Vector3(0.5f, 0.5f, 0), 8);
                this.levelEndEffect.transform.localRotation = Quaternion.identity;

                Main.soundControl.PlaySound("BossDestroyAudio");

                yield return new WaitForSeconds(this.levelEndEffect.GetComponent<ParticleLifeController>().lifeTime);

                this.levelEndEffect = null;

                if (MainUI.missionComplete._diamondLevelEx)
                {
                    // For example, 150 gold collected with _diamondLevelEx set becomes 300 before
                    // it is added to the archive.
                    gold *= 2;
                }
                Main.archiveMgr.currArchive.gameArc.gold += gold;

                UIManager._instance.TransformMissionCompletePlane(true);
                UIManager._instance.UpdateSuccessOrFail(true);

                // The archive is saved here only when _passCourse is true. Otherwise the added
                // gold stays in memory only.
                if (Main.archiveMgr.currArchive.gameArc._passCourse)
                {
                    Main.archiveMgr.SaveArchive();
                }
        }

        public void ClearPlayerBadEffect(int roleId)
        {
            // The blank plane is hidden only when it is active and belongs to the given role. A
            // roleId other than 1 or 2 affects nothing else.
            if (MainUI.fighting.GetPlaneBlank().activeSelf && roleId == MainUI.fighting.GetPlaneBlankRoleId())
            {
                UIManager._instance.TransformPlaneBlank(false, 0);
            }
            if (roleId == 1)
            {
                if (this.singlePlayer != null)
                {
                    // Resets the reversed controls and speed, calls UpdateDaoJiShi(-1) and removes
                    // the DaoJiShi particle's heartbeat. The loop then deactivates every direct
                    // child tagged BadEffect.
                    this.GetPlayerController()._reverse = false;
                    this.GetPlayerController().RecoverPlayerSpeed();
                    this.GetPlayerController().UpdateDaoJiShi(-1);
                    this.GetPlayerController().DaoJiShi.GetComponent<ParticleLifeController>().RemoveHeartBeat();

                    for (int i = 0; i < this.singlePlayer.transform.childCount; i++)
                    {
                        if (singlePlayer.transform.GetChild(i).tag == "BadEffect")
                        {
                            singlePlayer.transform.GetChild(i).gameObject.SetActive(false);
                        }
                    }
                }
            }
            else if (roleId == 2)
            {
                if (this.multiPlayer != null)
                {
                    this.GetPlayer2Controller()._reverse = false;
                    this.GetPlayer2Controller().RecoverPlayerSpeed();
                    this.GetPlayer2Controller().UpdateDaoJiShi(-1);
                    this.GetPlayer2Controller().DaoJiShi.GetComponent<ParticleLifeController>().RemoveHeartBeat();

                    for (int i = 0; i < this.multiPlayer.transform.childCount; i++)
                    {
                        if (multiPlayer.transform.GetChild(i).tag == "BadEffect")
                        {
                            multiPlayer.transform.GetChild(i).gameObject.SetActive(false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 暂停时候的debuff 停止方向控制脚本的变化，暂停速度控制脚本的变化
        /// 防止出现暂停时候有player debuff时候出现问题
        /// </summary>
        public void PausePlayerBadEffect()
        {
            // Must be paired with ResumePlayerBadEffect, which undoes each step in the same order.
            // Only children tagged BadEffect that have a DebuffController are disabled, and other
            // children are left running.
            if (MainUI.fighting.GetPlaneBlank().activeSelf)
            {
                MainUI.fighting.PausePlaneBlankTween();
            }
            if (this.singlePlayer != null)
            {
                this.GetPlayerController().PauseDirectionChange();
                this.GetPlayerController().PauseSpeedChange();

                for (int i = 0; i < this.singlePlayer.transform.childCount; i++)
                {
                    if (singlePlayer.transform.GetChild(i).tag == "BadEffect" && this.singlePlayer.transform.GetChild(i).GetComponent<DebuffController>() != null)
                    {
                        this.singlePlayer.transform.GetChild(i).GetComponent<DebuffController>().enabled = false;
                    }
                }
            }
            if (this.multiPlayer != null)
            {
                this.GetPlayer2Controller().PauseDirectionChange();
                this.GetPlayer2Controller().PauseSpeedChange();

                for (int i = 0; i < this.multiPlayer.transform.childCount; i++)
                {
                    if (multiPlayer.transform.GetChild(i).tag == "BadEffect" && this.multiPlayer.transform.GetChild(i).GetComponent<DebuffController>() != null)
                    {
                        this.multiPlayer.transform.GetChild(i).GetComponent<DebuffController>().enabled = false;
                    }
                }
            }
        }
        /// <summary>
        /// 暂停时候的debuff
        /// </summary>
        public void ResumePlayerBadEffect()
        {
            // Mirror of PausePlayerBadEffect: it resumes the blank-plane tween and the direction
            // and speed changes, then re-enables the same DebuffControllers.
            if (MainUI.fighting.GetPlaneBlank().activeSelf)
            {
                MainUI.fighting.ResumePlaneBlankTween();
            }
            if (this.singlePlayer != null)
            {
                this.GetPlayerController().ResumeDirectionChange();
                this.GetPlayerController().ResumeSpeedChange();

                for (int i = 0; i < this.singlePlayer.transform.childCount; i++)
                {
                    if (singlePlayer.transform.GetChild(i).tag == "BadEffect" && this.singlePlayer.transform.GetChild(i).GetComponent<DebuffController>() != null)
                    {
                        this.singlePlayer.transform.GetChild(i).GetComponent<DebuffController>().enabled = true;
                    }
                }
            }
            if (this.multiPlayer != null)
            {
                this.GetPlayer2Controller().ResumeDirectionChange();
                this.GetPlayer2Controller().ResumeSpeedChange();

                for (int i = 0; i < this.multiPlayer.transform.childCount; i++)
                {
                    if (multiPlayer.transform.GetChild(i).tag == "BadEffect" && this.multiPlayer.transform.GetChild(i).GetComponent<DebuffController>() != null)
                    {
                        this.multiPlayer.transform.GetChild(i).GetComponent<DebuffController>().enabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// 暂停关卡内所有敌人的子弹发射
        /// </summary>
        public void StopAllEnemyEmitBullet()
        {
                // Sets the global time-manager pause and then each enemy's AIController flag.
                // Bosses are not touched, and every entry in allEnemys is expected to have an
                // AIController.
                Main.timeMgr._pauseGame = true;
                for (int i = 0; i < this.allEnemys.Count; i++)
                {
                        this.allEnemys[i].GetComponent<AIController>()._pauseGame = true;
                }
        }

        /// <summary>
        /// 重新关卡内所有敌人的子弹发射
        /// </summary>
        public void StartAllEnemyEmitBullet()
        {
                // Mirror of StopAllEnemyEmitBullet: it clears the same global and per-enemy pause
                // flags.
                Main.timeMgr._pauseGame = false;
                for (int i = 0; i < this.allEnemys.Count; i++)
                {
                        this.allEnemys[i].GetComponent<AIController>()._pauseGame = false;
                }
        }

        /// <summary>
        /// 暂停关卡内Player控制
        /// </summary>
        public void StopPlayerController()
        {
                // Removes control from each present player by calling RemoveController on its
                // PlayerController.
                if (this.singlePlayer != null)
                {
                        this.singlePlayer.GetComponent<PlayerController>().RemoveController();
                }
                if (this.multiPlayer != null)
                {
                        this.multiPlayer.GetComponent<PlayerController>().RemoveController();
                }
        }

        private void CheckNextEnemyDone()
        {
                // Asks the level generator to check for the next enemies only when no blocking
                // enemies and no bosses remain. Ordinary enemies may still be alive at that point.
                if (this.allBlockEnemys.Count <= 0 && this.allBoss.Count <= 0)
                {
                        Main.levelGen.CheckEnemyNear();
                }
        }

        /// <summary>
        /// Required by IHeartBeat. The registered component does no work per beat.
        /// </summary>
        public void handleHeartBeat(uint beat)
        {
        }

        public void InitPlayer(GameObject player)
        {
                // Caches the components read by GetPlayerController and GetRoleController. Until
                // this runs, those getters return null.
                this.singlePlayer = player;
                this.sin_PC = player.GetComponent<PlayerController>();
                this.sin_RC = player.GetComponent<RoleController>();
        }

        public void InitPlayer2(GameObject player)
        {
                this.multiPlayer = player;
                this.mul_PC = player.GetComponent<PlayerController>();
                this.mul_RC = player.GetComponent<RoleController>();
        }

        /// <summary>
        /// Returns the cached first player, or null when it has not been set or the object has been
        /// destroyed.
        /// </summary>
        public GameObject GetPlayer()
        {
                if (this.singlePlayer != null)
                {
                        return this.singlePlayer;
                }

                return null;
        }

        public GameObject GetPlayer2()
        {
                if (this.multiPlayer != null)
                {
                        return this.multiPlayer;
                }

                return null;
        }

        public PlayerController GetPlayerController()
        {
                // The null check makes this return null both before InitPlayer and after the
                // component has been destroyed.
                if (this.sin_PC != null)
                {
                        return this.sin_PC;
                }

                return null;
        }

        public PlayerController GetPlayer2Controller()
        {
                if (this.mul_PC != null)
                {
                        return this.mul_PC;
                }

                return null;
        }

        public RoleController GetRoleController()
        {
                if (this.sin_RC != null)
                {
                        return this.sin_RC;
                }

                return null;
        }

        public RoleController GetRole2Controller()
        {
                if (this.mul_RC != null)
                {
                        return this.mul_RC;
                }

                return null;
        }

        public void StartLevel()
        {
        }

        public void AddScore(int count)
        {
                // Adds to the run score and then refreshes the player-one score display.
                score += count;

                MainUI.fighting.P1_Score();
        }

        public void AddGold(int count)
        {
                // Adds to the run gold. DealLevelEnd later adds this total, doubled if
                // _diamondLevelEx is set, to the archive.
                this.gold += count;

                MainUI.fighting.UpdateLevelExGold();
        }

        public void AddCrystal(int count)
        {
                // The crystal count only accumulates here, and no UI is refreshed.
                this.crystal += count;
        }

        /// <summary>
        /// 拿到道具
        /// </summary>
        public void AddItem(ItemConfig ic)
        {
            // Looks for archive items with the same id and type, and the loop does not stop at the
            // first match. A match at index i counts only if items already has more than i
            // entries. For example, a match at index 2 with three entries raises both items[2] and
            // the archive count at index 2 by one.
            for (int i = 0; i < Main.archiveMgr.currArchive.itemArc.items.Count; i++)
            {
                if (ic.id == Main.archiveMgr.currArchive.itemArc.items[i].id && ic.type == Main.archiveMgr.currArchive.itemArc.items[i].type)
                {
                    if (this.items.Count > i)
                    {
                        this.items[i]++;
                        Main.archiveMgr.currArchive.itemArc.items[i].count++;

                        UIManager._instance.UpdateP1_ItemCount();
                    }
                }
            }
        }

        public void RecoverItemArchiveCount()
        {
                // Subtracts each run pickup from the archive count at the same index, undoing what
                // AddItem added, and then saves. For example, an archive count of 5 with items[i]
                // = 2 becomes 3. The items list itself is left unchanged.
                for (int i = 0; i < this.items.Count; i++)
                {
                    if (Main.archiveMgr.currArchive.itemArc.items.Count > i)
                    {
                        Main.archiveMgr.currArchive.itemArc.items[i].count -= this.items[i];
                    }
                }

                Main.archiveMgr.SaveArchive();
        }
}
