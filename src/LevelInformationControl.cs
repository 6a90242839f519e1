/*
 * Drives the stage-select panel for one chapter. It builds one tile per stage, slides the tiles in
 * and paints each from the current save: lock state, number images and stars. It also fills the
 * side panel with the chosen stage's score goals and rewards. InitialLevelInformation creates the
 * tiles and starts UpdateLevels, which animates them, plays any pending unlock effect, hooks up
 * controller input and places the selection frame. UnlockStage records a finished stage's score,
 * opens the next stage or chapter and raises the flag that the tile code reads. Tile i stands for
 * stage i+1 and lines up with stageScores[i] of the chapter at updateLevelID, so most indexes
 * subtract one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class LevelInformationControl : MonoBehaviour
{
	public float oddLineSpace;		//横向关卡间父对象空间
	public float evenLineSpace;		//横向关卡间父对象空间
	/// <summary>
	/// Vertical step between tiles, chosen on each build in InitialLevelInformation from the two
	/// spaces above.
	/// </summary>
	private float lineSpace;

	/// <summary>
	/// Seconds each tile takes to slide to its x position in UpdateLevels.
	/// </summary>
	public float levelTransformTime;
	/// <summary>
	/// Pause between one tile's slide and the next, and also the extra pause before the selection
	/// frame appears.
	/// </summary>
	public float levelTransformSpaceTime;
	public float selectedButtonTransformTime;	//层数框移动时间

	
	private GameObject levelInformation;			//关卡选择父对象
	private GameObject InformationPicture;
	private GameObject InformationDescribe;
	private GameObject LevelsPlane;					//关卡集合面板
	private GameObject LevelGenerator;				//关卡生成器
	private Text Complete;
	
	private GameObject selectedButton;				//选择框

	
	/// <summary>
	/// Set when input handlers are requested. The check before the 0.3 s wait keeps handlers from
	/// being added twice, and the re-check after it lets a disable that arrives during the wait
	/// cancel the subscription.
	/// </summary>
	private bool _event;							//是否需要监听事件

	public int stageId = 1;
	/// <summary>
	/// Set by UnlockStage when a stage or chapter has just opened. UpdateInformation uses it to put
	/// a lock back on the new tile, and UpdateLevels plays the unlock effect and then clears it.
	/// </summary>
	private bool _showUnLockAnimation;
	
	/// <summary>
	/// Filled by InitialLevelInformation in stage order and emptied by DestoryLevels.
	/// </summary>
	private List<GameObject> Levels = new List<GameObject>();		//关卡集合
	
	void Start() 
	{
		// Every panel part is looked up once here by name, so the other methods need Start to have
		// run and these child names to exist.
		levelInformation = UIManager._instance.UI.FindChild("LevelInformation").gameObject;
		LevelGenerator = levelInformation.transform.FindChild("LevelGenerator").gameObject;
		LevelsPlane = levelInformation.transform.FindChild("LevelsPlane").gameObject;
		InformationPicture = levelInformation.transform.FindChild("InformationPicture").gameObject;
		InformationDescribe = levelInformation.transform.FindChild("InformationDescribe").gameObject;
		Complete = InformationPicture.transform.FindChild("Complete").GetComponent<Text>();
		selectedButton = levelInformation.transform.FindChild("selectedButton").gameObject;
	}
	
	//获取界面对象
	public GameObject GetLevelInforamtionPlane()
	{
		return levelInformation;
	}
	
	//控制面板显示
	public IEnumerator LevelInformationPlane(bool _isActive, int id, bool delay)
	{
		// The tiles are torn down on every path; only a delayed hide waits for the loading
		// screen's close time first.
		if(!_isActive)
		{
			if(delay)
			{
				yield return new WaitForSeconds(MainUI.loading.closeTime);
				DestoryLevels();
			}
			else
			{
				DestoryLevels();
			}
		}
		else
		{
			DestoryLevels();
		}
		// Runs after the optional wait, so a delayed hide keeps the panel active until then.
		levelInformation.SetActive(_isActive);
	}

	//设置事件执行
	public IEnumerator LevelInformationEvent(bool _eve)
	{
		if(_eve)
		{
			// Subscribing needs the selection frame to be active, which UpdateLevels does only
			// after the last tile has slid in; earlier calls do nothing.
			if(!_event && selectedButton.activeSelf)
			{
				_event = true;
				yield return new WaitForSeconds(0.3f);
				if (!_event) yield break;
				// Each handler comes from the UIController on the panel root, and the same five
				// are removed below.
				GameInputController.On_JoystickButtonDown += levelInformation.GetComponent<UIController>().HandleButtonDown;
				GameInputController.On_JoystickButtonUp += levelInformation.GetComponent<UIController>().HandleButtonUp;
				GameInputController.On_JoystickPad += levelInformation.GetComponent<UIController>().HandlePad;
				GameInputController.On_RemoteButtonDown += levelInformation.GetComponent<UIController>().RemotePad_ButtonDown;
				GameInputController.On_RemoteButtonUp += levelInformation.GetComponent<UIController>().RemotePad_ButtonUp;
			}
		}
		else
		{
			// The removals run even if nothing was added; removing a delegate that is not in an
			// event's list leaves the list unchanged.
			_event = false;
			GameInputController.On_JoystickButtonDown -= levelInformation.GetComponent<UIController>().HandleButtonDown;
			GameInputController.On_JoystickButtonUp -= levelInformation.GetComponent<UIController>().HandleButtonUp;
			GameInputController.On_JoystickPad -= levelInformation.GetComponent<UIController>().HandlePad;
			GameInputController.On_RemoteButtonDown -= levelInformation.GetComponent<UIController>().RemotePad_ButtonDown;
			GameInputController.On_RemoteButtonUp -= levelInformation.GetComponent<UIController>().RemotePad_ButtonUp;

		}
	}

	//初始化关卡选择
	public void InitialLevelInformation(int levelId)
	{
		int num = Main.levelMgr.getStageCount(levelId);		//获取关卡数量
		GameObject _level = null;					//关卡应用
		// Three tiles use twice oddLineSpace and two tiles use three times evenLineSpace. Any
		// other odd count uses oddLineSpace and any other even count uses evenLineSpace. With 3
		// tiles and oddLineSpace 50 the step is 100, so the tiles sit at y offsets 0, -100 and
		// -200.
		if(num == 3) lineSpace = oddLineSpace*2;
		else if(num == 2) lineSpace = evenLineSpace*3;
		else if(num % 2 != 0) lineSpace = oddLineSpace;
		else lineSpace = evenLineSpace;
		for(int i = 0; i < num; i ++) 						//生成关卡
		{
			// Every tile starts at the generator's world position. Setting parent keeps that world
			// position, so the local y read below is relative to LevelsPlane.
			_level = (GameObject)Instantiate(Resources.Load(GameConst.resSpritePath + "LevelInformation"), LevelGenerator.transform.position, Quaternion.identity);		//实例化关卡图标
			_level.transform.parent = LevelsPlane.transform;			//设置是关卡父对象
			// ButtonID[0] is the 1-based stage number, the tile's index plus one.
			_level.GetComponent<ButtonData>().ButtonID[0] = i + 1;

            // Both branches move tile i down by lineSpace times i from where it was placed.
            if (num % 2 != 0)
            {
				_level.transform.localPosition = new Vector3(_level.transform.localPosition.x, _level.transform.localPosition.y - lineSpace * i, 0);
            }
			else
			{
				_level.transform.localPosition = new Vector3(_level.transform.localPosition.x, (_level.transform.localPosition.y - lineSpace * i), 0);
            }
			
			// Re-parenting keeps world scale and can leave a local scale other than one, so it is
			// reset here.
			_level.transform.localScale = Vector3.one;					//设置缩放
			Levels.Add(_level);											//将关卡添加到集合中				
		}
		// The coroutine runs up to its first yield right away, so the first tile starts moving
		// before this method returns.
		StartCoroutine(UpdateLevels());
	}
	
	//动态生成关卡
	public IEnumerator UpdateLevels() 
	{
		// Only x is tweened, so the y spacing stays. With 4 tiles and a 0.1 s spacing, the slides
		// start at 0, 0.1, 0.2 and 0.3 s and the frame appears at 0.5 s.
		for(int i = 0; i < Levels.Count; )									//初始化关卡
		{
			Levels[i].transform.DOLocalMoveX(-15, levelTransformTime);
			yield return new WaitForSeconds(levelTransformSpaceTime);
			if (i == Levels.Count - 1)								
            {
				yield return new WaitForSeconds(levelTransformSpaceTime);
				// Activating the frame here is what later lets LevelInformationEvent subscribe
				// input.
				selectedButton.transform.parent = Levels[0].transform.FindChild("Box");
				selectedButton.SetActive(true);
            }
			i++;
		}
		
		// Only the first tile whose static lock is still active is animated; UpdateInformation
		// turns that lock on for the tile at stageID when the flag is set. The static lock swaps
		// to the moving one for one second, then the lock and the name plate are hidden.
		if (_showUnLockAnimation)                                            //动态显示解锁关卡
		{
			Main.soundControl.PlaySound("UnlockStageAudio");
			for (int i = 0; i < Levels.Count; )
			{
				if (Levels[i].transform.FindChild("StaticLock").gameObject.activeSelf)
				{
                    Levels[i].transform.FindChild("StaticLock").gameObject.SetActive(false);
					Levels[i].transform.FindChild("DynamicLock").gameObject.SetActive(true);
					yield return new WaitForSeconds(1);
					Levels[i].transform.FindChild("DynamicLock").gameObject.SetActive(false);
					Levels[i].transform.FindChild("Lock_Name").gameObject.SetActive(false);
					break;
				}
				i++;
			}
			_showUnLockAnimation = false;
        }
		
		//开启事件监听
		StartCoroutine(LevelInformationEvent(true));
		UIController uic = levelInformation.GetComponent<UIController>();
		uic.curButtonID[0] = 1;
		// A stageID of 0, which UnlockStage can set, falls back to stage 1.
		if (Main.levelControl.stageID > 0)                                        //判断当前是否有已通关的关卡(非通关)
		{
			uic.curButtonID[0] = Main.levelControl.stageID;
			LevelInformationDescribe(Main.levelControl.stageID);
		}
		else
		{
			uic.curButtonID[0] = 1;
			LevelInformationDescribe(1);
		}
		uic.GetButtonDataList();
		uic.GetMaxButtonData();
		uic.selectedButton = selectedButton.transform;
		// If the remembered stage is locked in the save, the frame goes to stage 1. Otherwise the
		// frame is parented to that tile's Box and moved onto the tile. curButtonID[0] is 1-based,
		// hence the minus one.
		if (Main.archiveMgr.currArchive.levelArc.levelScores[Main.archiveMgr.currArchive.levelArc.updateLevelID - 1].stageScores[uic.curButtonID[0] - 1].isLock)         //判断当前关卡是否仍未解锁
		{
			uic.curButtonID[0] = 1;
			uic.selectedButton.parent = Levels[0].transform.FindChild("Box");
			uic.selectedButton.position = Levels[0].transform.position;
			LevelInformationDescribe(1);
		}
		else
		{
			uic.selectedButton.parent = Levels[uic.curButtonID[0] - 1].transform.FindChild("Box");
			uic.selectedButton.position = Levels[uic.curButtonID[0] - 1].transform.position;
		}
		
	}
	
	//更新界面信息
	public void UpdateInformation(int id)
	{
		// Images and config come from id, while lock state and scores come from the save's
		// updateLevelID chapter. The two describe the same chapter only when id equals
		// updateLevelID.
		RawImage LevelName = InformationPicture.transform.FindChild("levelName").GetComponent<RawImage>();
		RawImage LevelPicture = InformationPicture.transform.FindChild("informationPicture").GetComponent<RawImage>();
		LevelPicture.texture = Resources.Load(GameConst.resUITexturePath + "Levels/Level" + id) as Texture;
		LevelName.texture = Resources.Load(GameConst.resUITexturePath + "Levels/Level" + id + "b") as Texture;
		Complete.text = MainUI.levels.GetComplete();
		for(int i = 0; i < Levels.Count; i ++)
		{
			StageConfig config = Main.levelMgr.getStageConfig(id, i + 1);
			// A locked tile loses its info panels and selection Box and shows the chapter and
			// stage as number images. Its ButtonData is also removed, so the tile no longer
			// carries the stage ID given in InitialLevelInformation.
			if (Main.archiveMgr.currArchive.levelArc.levelScores[Main.archiveMgr.currArchive.levelArc.updateLevelID - 1].stageScores[i].isLock)                   //判断是否开启该关卡
			{
				
				Levels[i].transform.FindChild("StageInformationWhite").gameObject.SetActive(false);
				Levels[i].transform.FindChild("StageInformationBlack").gameObject.SetActive(false);

				Levels[i].transform.FindChild("Box").gameObject.SetActive(false);
				Levels[i].transform.FindChild("Lock_Name").gameObject.SetActive(true);

				Levels[i].transform.FindChild("Lock_Name").FindChild("levelId").GetComponent<RawImage>().texture = Resources.Load(GameConst.resUITexturePath + "LevelInformation/NormalNumber/" + id) as Texture2D;
				Levels[i].transform.FindChild("Lock_Name").FindChild("stageId").GetComponent<RawImage>().texture = Resources.Load(GameConst.resUITexturePath + "LevelInformation/NormalNumber/" + config.stageid) as Texture2D;
				// Destroy takes effect at the end of the frame.
				Destroy(Levels[i].GetComponent<ButtonData>());
			}
			else
			{
				Levels[i].transform.FindChild("StaticLock").gameObject.SetActive(false);                 //关闭解锁封面
				Levels[i].transform.FindChild("Lock_Name").gameObject.SetActive(false);
				// Stage 3 gets the Elite marker and stage 5 the Boss marker; other stages are left
				// as the prefab has them.
				if(config.stageid == 3)
				{
                    Levels[i].transform.FindChild("Elite").gameObject.SetActive(true);
                }
				else if(config.stageid == 5) 
				{
                    Levels[i].transform.FindChild("Boss").gameObject.SetActive(true);
                }
				Levels[i].transform.FindChild("StageInformationWhite").FindChild("Name").FindChild("levelId").GetComponent<RawImage>().texture = Resources.Load(GameConst.resUITexturePath + "LevelInformation/WhiteNumber/" + id) as Texture2D;
				Levels[i].transform.FindChild("StageInformationWhite").FindChild("Name").FindChild("stageId").GetComponent<RawImage>().texture = Resources.Load(GameConst.resUITexturePath + "LevelInformation/WhiteNumber/" + config.stageid) as Texture2D;

				Levels[i].transform.FindChild("StageInformationBlack").FindChild("Name").FindChild("levelId").GetComponent<RawImage>().texture = Resources.Load(GameConst.resUITexturePath + "LevelInformation/BlackNumber/" + id) as Texture2D;
				Levels[i].transform.FindChild("StageInformationBlack").FindChild("Name").FindChild("stageId").GetComponent<RawImage>().texture = Resources.Load(GameConst.resUITexturePath + "LevelInformation/BlackNumber/" + config.stageid) as Texture2D;
			}

			// Stars are only switched on here, on tiles freshly built for this view. With goals
			// 100, 200 and 300 and a best score of 250, stars 1 and 2 turn on.
			if (Main.archiveMgr.currArchive.levelArc.levelScores[Main.archiveMgr.currArchive.levelArc.updateLevelID - 1].stageScores[i].score >= config.score[0])                             //显示获取星星
			{
				if (Main.archiveMgr.currArchive.levelArc.levelScores[Main.archiveMgr.currArchive.levelArc.updateLevelID - 1].stageScores[i].score >= config.score[1])
				{
					if (Main.archiveMgr.currArchive.levelArc.levelScores[Main.archiveMgr.currArchive.levelArc.updateLevelID - 1].stageScores[i].score >= config.score[2])
					{
						Levels[i].transform.FindChild("Mission").FindChild("1").gameObject.SetActive(true);
					Levels[i].transform.FindChild("Mission").FindChild("2").gameObject.SetActive(true);
					Levels[i].transform.FindChild("Mission").FindChild("3").gameObject.SetActive(true);

					}
					else
					{
					Levels[i].transform.FindChild("Mission").FindChild("1").gameObject.SetActive(true);
					Levels[i].transform.FindChild("Mission").FindChild("2").gameObject.SetActive(true);

					}
				}
				else
				{
					Levels[i].transform.FindChild("Mission").FindChild("1").gameObject.SetActive(true);
				}
				
			}
		}

		if (_showUnLockAnimation)                                                      //是否需要播放解锁动画
		{
			// After UnlockStage, stageID points at the newly opened stage, so this tile gets its
			// lock back for UpdateLevels to animate open. Finishing stage 2 opens stageScores[2],
			// sets stageID to 3 and re-locks Levels[2]; a new chapter sets stageID to 1 and
			// re-locks Levels[0].
			Levels[Main.levelControl.stageID - 1].transform.FindChild("StaticLock").gameObject.SetActive(true);            //显示当前关卡的锁
		}
		// The side panel starts on stage 1 here; UpdateLevels later switches it to the remembered
		// stage.
		LevelInformationDescribe(1);                                                   //设置关卡信息描述栏
	}

	//更新关卡信息描述
	public void LevelInformationDescribe(int stageid)
	{
		// stageid is 1-based and must be within the tile count, because it indexes both
		// stageScores and Levels.
		StageConfig config = Main.levelMgr.getStageConfig(Main.archiveMgr.currArchive.levelArc.updateLevelID, stageid);

		//显示关卡信息
		InformationDescribe.transform.FindChild("one").FindChild("score").GetComponent<Text>().text = config.score[0] + "";
		InformationDescribe.transform.FindChild("two").FindChild("score").GetComponent<Text>().text = config.score[1] + "";
		InformationDescribe.transform.FindChild("three").FindChild("score").GetComponent<Text>().text = config.score[2] + "";
		InformationDescribe.transform.FindChild("one").FindChild("count").GetComponent<Text>().text = config.reward[0] + "";
		InformationDescribe.transform.FindChild("two").FindChild("count").GetComponent<Text>().text = config.reward[1] + "";
		InformationDescribe.transform.FindChild("three").FindChild("count").GetComponent<Text>().text = config.reward[2] + "";
		//判断该关卡达成的分数目标
		if (Main.archiveMgr.currArchive.levelArc.levelScores[Main.archiveMgr.currArchive.levelArc.updateLevelID - 1].stageScores[stageid - 1].score >= config.score[0])
		{
			if (Main.archiveMgr.currArchive.levelArc.levelScores[Main.archiveMgr.currArchive.levelArc.updateLevelID - 1].stageScores[stageid - 1].score >= config.score[1])
			{
				if (Main.archiveMgr.currArchive.levelArc.levelScores[Main.archiveMgr.currArchive.levelArc.updateLevelID - 1].stageScores[stageid - 1].score >= config.score[2])
				{
					InformationDescribe.transform.FindChild("one").FindChild("through").gameObject.SetActive(true);
					InformationDescribe.transform.FindChild("two").FindChild("through").gameObject.SetActive(true);
					InformationDescribe.transform.FindChild("three").FindChild("through").gameObject.SetActive(true);
				}
				else
				{
					InformationDescribe.transform.FindChild("one").FindChild("through").gameObject.SetActive(true);
					InformationDescribe.transform.FindChild("two").FindChild("through").gameObject.SetActive(true);
					InformationDescribe.transform.FindChild("three").FindChild("through").gameObject.SetActive(false);
				}
			}
			else
			{
				InformationDescribe.transform.FindChild("one").FindChild("through").gameObject.SetActive(true);
				InformationDescribe.transform.FindChild("two").FindChild("through").gameObject.SetActive(false);
				InformationDescribe.transform.FindChild("three").FindChild("through").gameObject.SetActive(false);
			}
		}
		else
		{
			InformationDescribe.transform.FindChild("one").FindChild("through").gameObject.SetActive(false);
			InformationDescribe.transform.FindChild("two").FindChild("through").gameObject.SetActive(false);
			InformationDescribe.transform.FindChild("three").FindChild("through").gameObject.SetActive(false);
		}
		//更新关卡界面显示
		for (int i = 0; i < Levels.Count; i++)
		{
			Levels[i].transform.FindChild("StageInformationWhite").gameObject.SetActive(!Main.archiveMgr.currArchive.levelArc.levelScores[Main.archiveMgr.currArchive.levelArc.updateLevelID - 1].stageScores[i].isLock);
			Levels[i].transform.FindChild("StageInformationBlack").gameObject.SetActive(false);
		}
		Levels[stageid - 1].transform.FindChild("StageInformationBlack").gameObject.SetActive(true);
		Levels[stageid - 1].transform.FindChild("StageInformationWhite").gameObject.SetActive(false);
	}
	
	//解锁关卡
	public void UnlockStage()
	{
		// This branch is for any stage but the chapter's last. stageID is 1-based, so
		// stageScores[stageID] is the next stage.
		if (Main.levelControl.stageID < Main.archiveMgr.currArchive.levelArc.levelScores[Main.archiveMgr.currArchive.levelArc.updateLevelID - 1].stageScores.Count)                  //判断是否已是最后一关
		{
			// The best score is replaced only by a strictly higher result.
			if (Main.levelControl.score > Main.archiveMgr.currArchive.levelArc.levelScores[Main.archiveMgr.currArchive.levelArc.updateLevelID - 1].stageScores[Main.levelControl.stageID - 1].score)              //判断是否更新成绩     
		    {
				Main.archiveMgr.currArchive.levelArc.levelScores[Main.archiveMgr.currArchive.levelArc.updateLevelID - 1].stageScores[Main.levelControl.stageID - 1].score = Main.levelControl.score;
			}
			// Replaying a stage whose next stage is already open only saves. Otherwise the next
			// stage opens, stageID moves to it and the unlock effect is flagged.
			if (!Main.archiveMgr.currArchive.levelArc.levelScores[Main.archiveMgr.currArchive.levelArc.updateLevelID - 1].stageScores[Main.levelControl.stageID].isLock)
			{
				Main.archiveMgr.SaveArchive();
			}
			else                                                                                              //开启下一关    
			{
				Main.archiveMgr.currArchive.levelArc.levelScores[Main.archiveMgr.currArchive.levelArc.updateLevelID - 1].stageScores[Main.levelControl.stageID].isLock = false;
				Main.levelControl.stageID ++;
				Main.archiveMgr.SaveArchive();
				_showUnLockAnimation = true;
			}
		}
		else
		{
			// This is the chapter's last stage, so the open chapters are counted. updateLevelID is
			// 1-based, so a value below that count means an entry exists at index updateLevelID.
			// With 3 open chapters and updateLevelID 2, index 2 is checked.
			int maxLevelNum = 0;
			for (int i = 0; i < Main.archiveMgr.currArchive.levelArc.levelScores.Count; i++)
			{
				if(Main.levelMgr.getLevelConfig(Main.archiveMgr.currArchive.levelArc.levelScores[i].levelid)._open)
				{
					maxLevelNum ++;
				}
			}
			if (Main.archiveMgr.currArchive.levelArc.updateLevelID < maxLevelNum)                                                               //是否是最后一个关卡
			{
				// The next chapter opens only the first time, while its first stage is still
				// locked. The score is stored before updateLevelID changes, because afterwards the
				// same expression points at the new chapter.
				if (Main.archiveMgr.currArchive.levelArc.levelScores[Main.archiveMgr.currArchive.levelArc.updateLevelID].stageScores[0].isLock)   //更新下一个个关卡
				{
					if (Main.levelControl.score > Main.archiveMgr.currArchive.levelArc.levelScores[Main.archiveMgr.currArchive.levelArc.updateLevelID - 1].stageScores[Main.levelControl.stageID - 1].score)          //判断是否更新成绩
					{
						Main.archiveMgr.currArchive.levelArc.levelScores[Main.archiveMgr.currArchive.levelArc.updateLevelID - 1].stageScores[Main.levelControl.stageID - 1].score = Main.levelControl.score;
					}

					Main.levelControl.stageID = 1;                                                  //更新关卡编号    
					Main.archiveMgr.currArchive.levelArc.updateLevelID++;
					Main.archiveMgr.currArchive.levelArc.levelScores[Main.archiveMgr.currArchive.levelArc.updateLevelID - 1].isLock = false;                   //开启下一个关卡及其第一关
					Main.archiveMgr.currArchive.levelArc.levelScores[Main.archiveMgr.currArchive.levelArc.updateLevelID - 1].stageScores[0].isLock = false;

					Main.archiveMgr.SaveArchive();
					_showUnLockAnimation = true;
				}
				else
				{
					if (Main.levelControl.score > Main.archiveMgr.currArchive.levelArc.levelScores[Main.archiveMgr.currArchive.levelArc.updateLevelID - 1].stageScores[Main.levelControl.stageID - 1].score)               //判断是否更新成绩
					{
						Main.archiveMgr.currArchive.levelArc.levelScores[Main.archiveMgr.currArchive.levelArc.updateLevelID - 1].stageScores[Main.levelControl.stageID - 1].score = Main.levelControl.score;
					}
				}
			}
			else
			{
				// In the last open chapter a score is recorded only when stageID is 5. A first
				// clear, with a stored 0, takes the score as is and sets stageID to 0, which
				// UpdateLevels treats as "select stage 1". Later clears keep the higher score.
				if (Main.levelControl.stageID == 5)                                                                            //检查最后的分数
				{
					if (Main.archiveMgr.currArchive.levelArc.levelScores[Main.archiveMgr.currArchive.levelArc.updateLevelID - 1].stageScores[Main.levelControl.stageID - 1].score == 0)
					{
						Main.archiveMgr.currArchive.levelArc.levelScores[Main.archiveMgr.currArchive.levelArc.updateLevelID - 1].stageScores[Main.levelControl.stageID - 1].score = Main.levelControl.score;
						Main.levelControl.stageID = 0;
					}

					else
						if (Main.levelControl.score > Main.archiveMgr.currArchive.levelArc.levelScores[Main.archiveMgr.currArchive.levelArc.updateLevelID - 1].stageScores[Main.levelControl.stageID - 1].score)         //判断是否更新成绩
					{
						Main.archiveMgr.currArchive.levelArc.levelScores[Main.archiveMgr.currArchive.levelArc.updateLevelID - 1].stageScores[Main.levelControl.stageID - 1].score = Main.levelControl.score;
					}

				}
			}

			// Every path through this branch ends with a save, including the paths that changed
			// nothing.
			Main.archiveMgr.SaveArchive();
		} 
	}
	
	//销毁关卡
	public void DestoryLevels()
	{
		// The frame sits under a tile's Box, so it is moved back to the panel root first;
		// otherwise it would be destroyed with that tile.
		selectedButton.transform.parent = levelInformation.transform;
		selectedButton.SetActive(false);
		// Destroy is deferred to the end of the frame, so childCount and the child indexes stay
		// the same throughout the loop.
		for(int i = 0; i < LevelsPlane.transform.childCount; i ++)													//删除所有已生成的关卡
        {
			GameObject _child = LevelsPlane.transform.GetChild(i).gameObject;			
			Destroy(_child);
		}
		Levels.Clear();																								//清除关卡集合	
	}
	
	//关卡选择界面多国语言
	public void LocalLanguageLabel()
	{
		// The text shown is passed back in as the key. Running this a second time would look up
		// text that has already been translated. levelName shows the chapter's name image (a
		// RawImage, see UpdateInformation) and a tile shows its name as number images, so only a
		// Text that is there is translated.
		if (InformationPicture.transform.FindChild("levelName").GetComponent<Text>() != null)
		{
			InformationPicture.transform.FindChild("levelName").GetComponent<Text>().text = Main.LanguageMgr.Localize(InformationPicture.transform.FindChild("levelName").GetComponent<Text>().text);
		}
		// FindChild looks only at direct children of each tile.
		for(int i = 0; i < LevelsPlane.transform.childCount; i ++)
		{
			if (LevelsPlane.transform.GetChild(i).FindChild("Name") != null)
			{
				LevelsPlane.transform.GetChild(i).FindChild("Name").GetComponent<Text>().text = Main.LanguageMgr.Localize(LevelsPlane.transform.GetChild(i).FindChild("Name").GetComponent<Text>().text);
			}
		}
	}
	
	//更新关卡单国语言
	public void UpdateLocalLanguageLabel()
	{
		// The label's current text is used as the lookup key and is overwritten with the result.
		InformationDescribe.transform.FindChild("InformationText").GetComponent<Text>().text = Main.LanguageMgr.Localize(InformationDescribe.transform.FindChild("InformationText").GetComponent<Text>().text);
	}
}
