using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ButtonData : MonoBehaviour
{
    public int []ButtonID;

    [Header("Trans plane")]
    public bool []transformGameStartPlane;
    public bool []transformLevelExPlane;
    public bool []transformSettingsPlane;
    public bool []transformReplayMoviePlane;
    public bool []transformButtonSettingPlane;
    public bool []transformDontSaveButtonSettingPlane;
    public bool []transformResetGameloadMessage;
    public bool []transformLevelsPlane;
    public bool []transformLevelInformationPlane;
    public bool []transformMissionCompletePlane;
    public bool []transformItemPlane;
    public bool []transformFightingPlane;
    public bool []transformLoginRewardPlane;
    public bool []transformCoursePlane;
    public bool transformNetRoomPlane;
    public bool transformNetPlatformPlane;
    public bool transformNetGamePlane;

    public bool transformControlTip;

    [Header("Other")]
    public bool startGame;
    public bool closeGame;
    public bool quitGame;
    public bool resetGame;
    public bool unlock;

    public string Message;

    void Start()
    {
    }

    public void ButtonClickEvent()
    {
        if (unlock)
        {
            Main.soundControl.PlaySound("ErrorAudio");
            return;
        }

        if (resetGame)
        {
            UIManager._instance.ShowResetGame(true);
        }

        if (transformGameStartPlane.Length > 0)
        {
            if (startGame)
            {
                if (!Main.archiveMgr.currArchive.gameArc._continueGame)
                {
                    if (transform.parent.name == "GameStart")
                    {
                        Main.levelControl.stageID = 1;
                        UIManager._instance.TransformGameStartPlane(transformGameStartPlane[0], true);
                    }
                }
            }
            else
            {
                UIManager._instance.TransformGameStartPlane(transformGameStartPlane[0], false);
            }
        }

        if (transformLevelExPlane.Length > 0)
        {
            if (startGame)
            {
                UIManager._instance.TransformLevelExPlane(transformLevelExPlane[0], true);
            }
            else
            {
                UIManager._instance.TransformLevelExPlane(transformLevelExPlane[0], false);
            }

            if (!Main.archiveMgr.currArchive.gameArc._passCourse)
                MainUI.tutorial.AppearDialogy(107);
        }

        if (transformSettingsPlane.Length > 0)
        {
            if (transformSettingsPlane[0])
            {
                MainUI.buttonSetting._haveChangeButton = false;
            }

            UIManager._instance.TransformSettingsPlane(transformSettingsPlane[0]);
            if (transformSettingsPlane[0])
            {
                if (LevelController.LevelStart)
                {
                    MainUI.setting.ShowResetGameButton(false);
                    MainUI.setting.ShowReplayMovieButton(false);
                    MainUI.setting.ShowLine(false);
                    MainUI.setting.Settings.GetComponent<UIController>().GetButtonDataList();
                    MainUI.setting.Settings.GetComponent<UIController>().GetMaxButtonData();
                }
                else if (!MainUI.setting.GetResetGameButton().activeSelf || !MainUI.setting.GetReplayMovieButton().activeSelf)
                {
                    MainUI.setting.ShowResetGameButton(true);
                    MainUI.setting.ShowReplayMovieButton(true);
                    MainUI.setting.ShowLine(true);
                    MainUI.setting.Settings.GetComponent<UIController>().GetButtonDataList();
                    MainUI.setting.Settings.GetComponent<UIController>().GetMaxButtonData();
                }
            }
        }

        if (transformReplayMoviePlane.Length > 0)
        {
            UIManager._instance.TransformReplayMoviePlane(transformReplayMoviePlane[0]);
        }

        if (transformMissionCompletePlane.Length > 0)
        {
            UIManager._instance.TransformMissionCompletePlane(transformMissionCompletePlane[0]);
        }

        if (transformButtonSettingPlane.Length > 0)
        {
            UIManager._instance.TransformButtonSettingsPlane(transformButtonSettingPlane[0]);
        }

        if (transformDontSaveButtonSettingPlane.Length > 0)
        {
            UIManager._instance.TransformDontSaveButtonSettingPlane(transformDontSaveButtonSettingPlane[0]);
        }

        if (transformResetGameloadMessage.Length > 0)
        {
            UIManager._instance.TransformResetGameloadMessage(transformResetGameloadMessage[0]);
        }

        if ((transformLevelsPlane.Length > 0) && Main.archiveMgr.currArchive.gameArc._continueGame)
        {
            UIManager._instance.TransformLevelsPlane(transformLevelsPlane[0]);
        }

        if (transformItemPlane.Length > 0)
        {
            UIManager._instance.TransformItemsPlane(transformItemPlane[0]);
            if (!Main.archiveMgr.currArchive.gameArc._passCourse)
                UIManager._instance.TutorialAppearDialoge(102);
        }
            

        if (transformLevelInformationPlane.Length > 0)
        {
            if (!transformLevelInformationPlane[0])
            {
                if (Main.archiveMgr.currArchive.levelArc.levelScores[Main.archiveMgr.currArchive.levelArc.updateLevelID - 1].stageScores[ButtonID[0] - 1].isLock)
                {
                }
                else if (startGame)
                {
                    UIManager._instance.TransformLevelInformationPlane(transformLevelInformationPlane[0], Main.archiveMgr.currArchive.levelArc.updateLevelID, true);
                }

            }
            else
            {
                UIManager._instance.TransformLevelInformationPlane(transformLevelInformationPlane[0], Main.archiveMgr.currArchive.levelArc.updateLevelID, false);
            }
        }

        if (transformFightingPlane.Length > 0)
            UIManager._instance.TransformFightingPlane(transformFightingPlane[0]);

        if (transformLoginRewardPlane.Length > 0)
        {
            UIManager._instance.TransformLoginRewardPlane(transformLoginRewardPlane[0]);
        }

        if (transformCoursePlane.Length > 0)
        {
            if (!transformCoursePlane[0])
            {
                if (startGame)
                {
                    if (!Main.archiveMgr.currArchive.gameArc._continueGame)
                        UIManager._instance.TransformCoursePlane(transformCoursePlane[0], true);
                }
                else
                {
                    Main.archiveMgr.currArchive.gameArc._passCourse = true;
                    Main.archiveMgr.SaveArchive();
                    UIManager._instance.TransformCoursePlane(transformCoursePlane[0], false);
                }
            }
            else
            {
                UIManager._instance.TransformCoursePlane(transformCoursePlane[0], false);
            }
        }

        if (transformControlTip)
        {
            UIManager._instance.ShowControlTip(true);
            Main.platStat.SpecialFunc(1);
        }

        if (transformGameStartPlane.Length > 1)
        {
            UIManager._instance.GameStartPlaneEvent(transformGameStartPlane[1]);
        }

        if (transformLevelExPlane.Length > 1)
        {
            if (!Main.archiveMgr.currArchive.gameArc._passCourse)
                return;
            UIManager._instance.LevelExPlaneEvent(transformLevelExPlane[1]);
        }

        if (transformSettingsPlane.Length > 1)
        {
            UIManager._instance.SettingPlaneEvent(transformSettingsPlane[1]);
        }

        if (transformReplayMoviePlane.Length > 1)
        {
            UIManager._instance.ReplayMoviePlaneEvent(transformReplayMoviePlane[1]);
        }

        if (transformMissionCompletePlane.Length > 1)
        {
            UIManager._instance.MissionCompletePlaneEvent(transformMissionCompletePlane[1]);
        }

        if (transformButtonSettingPlane.Length > 1)
        {
            UIManager._instance.ButtonSettingPlaneEvent(transformButtonSettingPlane[1]);
        }

        if (transformDontSaveButtonSettingPlane.Length > 1)
        {
            UIManager._instance.DontSaveButtonSettingPlaneEvent(transformDontSaveButtonSettingPlane[1]);
        }

        if (transformResetGameloadMessage.Length > 1)
        {
            UIManager._instance.ResetGameloadMessagePlaneEvent(transformResetGameloadMessage[1]);
        }

        if (transformLevelsPlane.Length > 1)
        {
            UIManager._instance.LevelsPlaneEvent(transformLevelsPlane[1]);
        }

        if (transformLevelInformationPlane.Length > 1)
        {
            UIManager._instance.LevelInformationPlaneEvent(transformLevelInformationPlane[1]);
        }

        if ((transformItemPlane.Length > 1) && Main.archiveMgr.currArchive.gameArc._passCourse)
        {
            UIManager._instance.ItemPlaneEvent(transformItemPlane[1]);
        }

        if ((transformFightingPlane.Length > 1) && Main.archiveMgr.currArchive.gameArc._passCourse)
            UIManager._instance.FightingPlaneEvent(transformFightingPlane[1]);

        if (transformLoginRewardPlane.Length > 1)
            UIManager._instance.LoginRewardPlaneEvent(transformLoginRewardPlane[1]);

        if (transformCoursePlane.Length > 1)
        {
            UIManager._instance.CoursePlaneEvent(transformCoursePlane[1]);
        }

        if (startGame && closeGame)
        {
            Main.levelControl.checkEnd = false;
            CloseGame();
            StartGame();
        }
        else
        {
            if (startGame)
            {
                StartGame();
            }

            if (closeGame)
            {
                Main.levelControl.checkEnd = false;
                CloseGame();
            }
        }
    }

    public void CancelEvent()
    {
        if (transformGameStartPlane.Length > 2)
        {
            UIManager._instance.TransformGameStartPlane(transformGameStartPlane[2], false);
        }

        if (transformLevelExPlane.Length > 2)
        {
            UIManager._instance.TransformLevelExPlane(transformLevelExPlane[2], false);
        }
        if (transformSettingsPlane.Length > 2)
        {
            UIManager._instance.TransformSettingsPlane(transformSettingsPlane[2]);
        }

        if (transformMissionCompletePlane.Length > 2)
        {
            UIManager._instance.TransformMissionCompletePlane(transformMissionCompletePlane[2]);
        }

        if (transformReplayMoviePlane.Length > 2)
        {
            UIManager._instance.TransformReplayMoviePlane(transformReplayMoviePlane[2]);
        }

        if (transformButtonSettingPlane.Length > 2)
            UIManager._instance.TransformButtonSettingsPlane(transformButtonSettingPlane[2]);
        if (transformDontSaveButtonSettingPlane.Length > 2)
            UIManager._instance.TransformDontSaveButtonSettingPlane(transformDontSaveButtonSettingPlane[2]);
        if (transformResetGameloadMessage.Length > 2)
            UIManager._instance.TransformResetGameloadMessage(transformResetGameloadMessage[2]);
        if (transformLevelsPlane.Length > 2)
            UIManager._instance.TransformLevelsPlane(transformLevelsPlane[2]);
        if (transformLevelInformationPlane.Length > 2)
            UIManager._instance.TransformLevelInformationPlane(transformLevelInformationPlane[2], Main.archiveMgr.currArchive.levelArc.updateLevelID, false);
        if (transformItemPlane.Length > 2)
            UIManager._instance.TransformItemsPlane(transformItemPlane[2]);
        if (transformFightingPlane.Length > 2)
            UIManager._instance.TransformFightingPlane(transformFightingPlane[2]);
        if (transformLoginRewardPlane.Length > 2)
            UIManager._instance.TransformLoginRewardPlane(transformLoginRewardPlane[2]);
        if (transformCoursePlane.Length > 2)
        {
            UIManager._instance.TransformCoursePlane(transformCoursePlane[2], false);
        }

        if (transformGameStartPlane.Length > 3)
        {
            UIManager._instance.GameStartPlaneEvent(transformGameStartPlane[3]);
        }

        if (transformLevelExPlane.Length > 3)
        {
            UIManager._instance.LevelExPlaneEvent(transformLevelExPlane[3]);
        }
        if (transformSettingsPlane.Length > 3)
        {
            UIManager._instance.SettingPlaneEvent(transformSettingsPlane[3]);
        }

        if (transformMissionCompletePlane.Length > 3)
        {
            UIManager._instance.MissionCompletePlaneEvent(transformMissionCompletePlane[3]);
        }

        if (transformReplayMoviePlane.Length > 3)
        {
            UIManager._instance.ReplayMoviePlaneEvent(transformReplayMoviePlane[3]);
        }

        if (transformButtonSettingPlane.Length > 3)
            UIManager._instance.ButtonSettingPlaneEvent(transformButtonSettingPlane[3]);
        if (transformDontSaveButtonSettingPlane.Length > 3)
            UIManager._instance.DontSaveButtonSettingPlaneEvent(transformDontSaveButtonSettingPlane[3]);
        if (transformResetGameloadMessage.Length > 3)
            UIManager._instance.ResetGameloadMessagePlaneEvent(transformResetGameloadMessage[3]);
        if (transformLevelsPlane.Length > 3)
            UIManager._instance.LevelsPlaneEvent(transformLevelsPlane[3]);
        if (transformLevelInformationPlane.Length > 3)
            UIManager._instance.LevelInformationPlaneEvent(transformLevelInformationPlane[3]);
        if (transformItemPlane.Length > 3)
            UIManager._instance.ItemPlaneEvent(transformItemPlane[3]);
        if (transformFightingPlane.Length > 3)
            UIManager._instance.FightingPlaneEvent(transformFightingPlane[3]);
        if (transformCoursePlane.Length > 3)
        {
            UIManager._instance.CoursePlaneEvent(transformCoursePlane[3]);
        }
            
        if (quitGame)
        {
            UIManager._instance.CloseGame();
        }

        if (closeGame)
        {
            Main.levelControl.checkEnd = false;
            CloseGame();
        }
    }

    public void StartGame()
    {
        if (Main.archiveMgr.currArchive.levelArc.updateLevelID != 0)
        {
            if (transform.parent.name != "LevelEx")
            {
                if (transform.parent.name == "LevelsPlane")
                {
                    if (Main.archiveMgr.currArchive.levelArc.levelScores[Main.archiveMgr.currArchive.levelArc.updateLevelID - 1].stageScores[ButtonID[0] - 1].isLock)
                    {
                        return;
                    }
                    Main.levelControl.stageID = ButtonID[0];
                }

                if (transform.parent.name != "GameStart")
                {
                    if (Main.archiveMgr.currArchive.gameArc._passCourse)
                        UIManager._instance.TransformLoadingPlane(true, false, true);
                }
            }
            else
            {
                UIManager._instance.TransformLoadingPlane(true, true, true);
            }

        }
        else
        {
            Debug.Log("6: " + Main.archiveMgr.currArchive.levelArc.updateLevelID + " / " + Main.levelControl.stageID);

            Main.dataLoader.InitialLevelConfig(1, 1);
            StartCoroutine(UIManager._instance.StartGame(1, 1));
        }

#if UNITY_IOS || UNITY_ANDROID
        if (Main.levelControl.stageID == 1)
        {
            if (Main.archiveMgr.currArchive.gameArc._firstLogin)
            {
                StartCoroutine(PlayCG("cg2"));
            }
        }
#endif
        UIManager._instance.TransformStopPlane(false);
    }

    private IEnumerator PlayCG(string movieName)
    {
        yield return Handheld.PlayFullScreenMovie(movieName + ".mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
        yield return null;
        UIManager._instance.TransformLoadingPlane(true, false, false);
    }

    public void CloseGame()
    {
        Main.levelControl.GetPlayerController().RemoveController();
        if (Main.levelControl.GetPlayer2() != null)
        {
            Main.levelControl.GetPlayer2Controller().RemoveController();
        }

        if (startGame)
        {
            Main.levelClear.ClearSence(true);
            Main.gamePauseMgr.ResumeGame();
            Main.levelGen._reStart = true;

        }
        else
        {
            Main.levelClear.ClearSence(false);
        }
    
        if (!startGame)
        {
            Main.soundControl.PlayMusic(true);
        }
        else
        {
            Main.soundControl.StopMusic();
        }
    }
}
