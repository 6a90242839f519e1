using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Switches the UI's panels and their input. Transform* shows or hides a panel, *Event hooks or
/// unhooks its UIController to GameInputController; both run the panel controller's code (often
/// a coroutine, started here so that hiding a panel does not stop it).
/// </summary>
public class UIManager : MonoBehaviour
{
    public static UIManager _instance;

    public Transform UI;

    /// <summary>
    /// True while the running stage is the bonus stage.
    /// </summary>
    public bool levelExMode;

    public float tipTime = 3f;
    private Dictionary<GameObject, int> tipShown = new Dictionary<GameObject, int>();

    void Awake()
    {
        _instance = this;
        if (UI == null) UI = transform;
    }

    #region planes

    public void TransformGameStartPlane(bool _isActive, bool _delay)
    {
        StartCoroutine(MainUI.gameStart.GameStartPlane(_isActive, _delay));
        if (_isActive && !LevelController.LevelStart) Main.soundControl.PlayMusic(true);
    }

    public void TransformLevelExPlane(bool _isActive, bool _delay)
    {
        StartCoroutine(MainUI.levelEx.LevelExPlane(_isActive, _delay));
    }

    public void TransformSettingsPlane(bool _isActive)
    {
        MainUI.setting.SettingPlane(_isActive);
    }

    public void TransformReplayMoviePlane(bool _isActive)
    {
        StartCoroutine(MainUI.setting.ReplayMoviePlane(_isActive));
    }

    public void TransformMissionCompletePlane(bool _isActive)
    {
        MainUI.missionComplete.MissionCompletePlane(_isActive);
    }

    public void TransformButtonSettingsPlane(bool _isActive)
    {
        MainUI.buttonSetting.ButtonSettingPlane(_isActive);
    }

    public void TransformDontSaveButtonSettingPlane(bool _isActive)
    {
        MainUI.dontSaveButtonSetting.DontSaveButtonSettingsPlane(_isActive);
    }

    public void TransformResetGameloadMessage(bool _isActive)
    {
        MainUI.setting.ResetGameloadPlane(_isActive);
    }

    public void TransformLevelsPlane(bool _isActive)
    {
        MainUI.levels.LevelsPlane(_isActive);
    }

    public void TransformItemsPlane(bool _isActive)
    {
        MainUI.items.ItemsPlane(_isActive);
    }

    /// <summary>
    /// Opening builds the stage tiles of chapter id; closing with _delay waits for the loading
    /// screen first.
    /// </summary>
    public void TransformLevelInformationPlane(bool _isActive, int id, bool _delay)
    {
        StartCoroutine(MainUI.levelInformation.LevelInformationPlane(_isActive, id, _delay));
        if (_isActive)
        {
            MainUI.levelInformation.InitialLevelInformation(id);
            MainUI.levelInformation.UpdateInformation(id);
        }
    }

    public void TransformFightingPlane(bool _isActive)
    {
        MainUI.fighting.FightingPlane(_isActive);
    }

    public void TransformLoginRewardPlane(bool _isActive)
    {
        MainUI.loginReward.LoginRewardPlane(_isActive);
    }

    /// <summary>
    /// Opening without delay asks the course whether it is still to be played; with delay (the
    /// course's Play button) the course stage is loaded.
    /// </summary>
    public void TransformCoursePlane(bool _isActive, bool _delay)
    {
        if (_isActive && !_delay)
        {
            MainUI.course.CheckGoIntoCourse();
            return;
        }
        StartCoroutine(MainUI.course.CoursePlane(_isActive, _delay));
        GameArchive arc = Main.archiveMgr.currArchive.gameArc;
        if (!_isActive && !_delay && arc._passCourse && !arc._continueGame)
        {
            // The course was skipped: the title now offers Continue Game (the stage select).
            arc._continueGame = true;
            Main.archiveMgr.SaveArchive();
            if (MainUI.gameStart.gameStart.activeSelf) MainUI.gameStart.CheckStartGameOrContinueGame();
        }
    }

    public void TransformLoadingPlane(bool _isActive, bool _levelEx, bool _startGame)
    {
        StartCoroutine(MainUI.loading.LoadingPlane(_isActive, _levelEx, _startGame));
    }

    public void TransformStopPlane(bool _isActive)
    {
        MainUI.fighting.StopPlane(_isActive);
    }

    public void TransformResurgencePlane(bool _isActive)
    {
        MainUI.resur.ResurgencePlane(_isActive);
    }

    public void TransformTutorialPlane(bool _isActive)
    {
        MainUI.tutorial.TutorialPlane(_isActive);
    }

    public void TransformBoss_HP(bool _isActive)
    {
        MainUI.fighting.ShowBoss_HP(_isActive);
    }

    public void TransformBoss_1_HP(bool _isActive)
    {
        MainUI.fighting.ShowBoss_1_HP(_isActive);
    }

    public void TransformPlaneBlank(bool _isActive, int roleId)
    {
        MainUI.fighting.TransformPlaneBlank(_isActive, roleId);
    }

    /// <summary>
    /// true: a normal stage (score shown); false: the bonus stage (timer and chests shown).
    /// </summary>
    public void TransformFightTime(bool _isActive)
    {
        MainUI.fighting.ShowTime(_isActive);
    }

    public void TransformP2(bool _isActive, bool _p2NotJoin)
    {
        MainUI.fighting.ShowP2(_isActive, _p2NotJoin);
    }

    public void TransformP1_ItemFocus(bool _isActive)
    {
        MainUI.fighting.TransformP1_ItemFocus(_isActive);
    }

    #endregion

    #region events

    public void GameStartPlaneEvent(bool _eve)
    {
        StartCoroutine(MainUI.gameStart.GameStartEvent(_eve));
    }

    public void LevelExPlaneEvent(bool _eve)
    {
        StartCoroutine(MainUI.levelEx.LevelExEvent(_eve));
    }

    public void SettingPlaneEvent(bool _eve)
    {
        StartCoroutine(MainUI.setting.SettingPlaneEvent(_eve));
    }

    public void ReplayMoviePlaneEvent(bool _eve)
    {
        StartCoroutine(MainUI.setting.ReplayMovieEvent(_eve));
    }

    public void MissionCompletePlaneEvent(bool _eve)
    {
        StartCoroutine(MainUI.missionComplete.MissionCompleteEvent(_eve));
    }

    public void ButtonSettingPlaneEvent(bool _eve)
    {
        StartCoroutine(MainUI.buttonSetting.ButtonSettingEvent(_eve));
    }

    public void DontSaveButtonSettingPlaneEvent(bool _eve)
    {
        StartCoroutine(MainUI.dontSaveButtonSetting.DontSaveButtonSettingsEvent(_eve));
    }

    public void ResetGameloadMessagePlaneEvent(bool _eve)
    {
        StartCoroutine(MainUI.setting.ResetGameloadEvent(_eve));
    }

    public void LevelsPlaneEvent(bool _eve)
    {
        StartCoroutine(MainUI.levels.LevelsEvent(_eve));
    }

    public void LevelInformationPlaneEvent(bool _eve)
    {
        StartCoroutine(MainUI.levelInformation.LevelInformationEvent(_eve));
    }

    public void ItemPlaneEvent(bool _eve)
    {
        StartCoroutine(MainUI.items.ItemsEvent(_eve));
    }

    public void FightingPlaneEvent(bool _eve)
    {
        StartCoroutine(MainUI.fighting.FightingEvent(_eve));
    }

    public void LoginRewardPlaneEvent(bool _eve)
    {
        StartCoroutine(MainUI.loginReward.LoginRewardEvent(_eve));
    }

    public void CoursePlaneEvent(bool _eve)
    {
        StartCoroutine(MainUI.course.CourseEvent(_eve));
    }

    public void ResurgencePlaneEvent(bool _eve)
    {
        StartCoroutine(MainUI.resur.ResurgenceEvent(_eve));
    }

    #endregion

    #region tips

    /// <summary>
    /// Reset Game's answer: a fresh save, then the title with the reset notice.
    /// </summary>
    public void ShowResetGame(bool _reset)
    {
        if (!_reset) return;
        Main.archiveMgr.ResetGameArchive();
        Main.levelMgr.LoadValueWhenArchiveIsLoad();
        Main.levelControl.stageID = 0;
        MainUI.gameStart.CompleteResetGameLoad(true);
        StartCoroutine(MainUI.gameStart.CompleteResetAndStartGame());
        MainUI.gameStart.CheckStartGameOrContinueGame();
    }

    public void ShowControlTip(bool _isActive)
    {
        ShowTip("ControlTip", _isActive, null);
    }

    public void ShowCharge(bool _isActive, string message)
    {
        ShowTip("Charge", _isActive, message);
    }

    public void ShowNoDeveice(bool _isActive)
    {
        ShowTip("NoDevice", _isActive, null);
    }

    // A tip is a UI child shown for tipTime seconds; its Text "Message" gets the message, through
    // the localization.
    private void ShowTip(string name, bool _isActive, string message)
    {
        Transform tip = UI.FindChild(name);
        if (tip == null) return;
        tip.gameObject.SetActive(_isActive);
        if (message != null)
        {
            Transform m = tip.FindChild("Message");
            if (m != null && m.GetComponent<Text>() != null) m.GetComponent<Text>().text = Main.LanguageMgr.Localize(message);
        }
        if (_isActive)
        {
            int shown;
            tipShown.TryGetValue(tip.gameObject, out shown);
            tipShown[tip.gameObject] = ++shown;
            StartCoroutine(HideTip(tip.gameObject, shown));
        }
    }

    // Only the timer of the last showing hides the tip.
    private IEnumerator HideTip(GameObject tip, int shown)
    {
        yield return new WaitForSeconds(tipTime);
        if (tipShown[tip] == shown) tip.SetActive(false);
    }

    public void CloseGame()
    {
        Main.archiveMgr.SaveArchive();
        Application.Quit();
    }

    public void TutorialAppearDialoge(int id)
    {
        MainUI.tutorial.AppearDialogy(id);
    }

    /// <summary>
    /// The story told at a stage's start (true) or end (false); the stages have none, so the end
    /// goes straight to the stage's victory.
    /// </summary>
    public void FindStory(bool _begin)
    {
        if (!_begin)
            Main.levelControl.StartCoroutine(Main.levelControl.DealLevelEnd());
    }

    public void UpdateSuccessOrFail(bool _success)
    {
        MainUI.missionComplete.UpdateSuccessOrFail(_success);
    }

    public void InitialItemControlItemNum()
    {
        MainUI.items.InitialItemNum();
    }

    public void UpdateP1_ItemCount()
    {
        MainUI.fighting.P1_ItemCount();
    }

    public void UpdateP2Join(bool _isActive)
    {
        MainUI.fighting.ShowP2Join(_isActive);
    }

    public void UpdateP1Information(bool _isActive)
    {
        MainUI.fighting.ShowP1Information(_isActive);
    }

    public void UpdateP2Information(bool _isActive)
    {
        MainUI.fighting.ShowP2Information(_isActive);
    }

    public void UpdateDownerAphlaDown(bool _down)
    {
        MainUI.fighting.DownerAplhaDown(_down);
    }

    public void UpdateFightingTime(int time)
    {
        MainUI.fighting.UpdateTime(time);
    }

    public void ResetItemBlank()
    {
        MainUI.fighting.ResetItemBlank();
    }

    #endregion

    /// <summary>
    /// Loads stage (world, stage) — (0, 0) is the bonus stage — under the loading screen and
    /// starts it. The stage's pools are made by DataLoader.InitialLevelConfig before this runs.
    /// </summary>
    public IEnumerator StartGame(int world, int stage)
    {
        levelExMode = world == 0 && stage == 0;
        LevelController.LevelStart = false;
        MainUI.loading.ShowLoading(true);
        Main.soundControl.StopMusic();
        yield return Main.levelGen.StartCoroutine(Main.levelGen.LoadLevel(world, stage));
        yield return new WaitForSeconds(MainUI.loading.closeTime);
        MainUI.loading.ShowLoading(false);
        if (!levelExMode && Main.archiveMgr.currArchive.gameArc._passCourse)
        {
            Main.archiveMgr.currArchive.gameArc._continueGame = true;
            Main.archiveMgr.SaveArchive();
        }
        Main.levelGen.StartLevel();
        Main.levelControl.StartLevel();
        Main.soundControl.PlayMusic(false);
    }

    /// <summary>
    /// A second pad was plugged in outside a stage: the join notice shows for a while.
    /// </summary>
    public IEnumerator Show2PJoin()
    {
        Transform join = UI.FindChild("P2Join");
        if (join == null) yield break;
        join.gameObject.SetActive(true);
        Main.soundControl.PlaySound("P2JoinAudio");
        yield return new WaitForSeconds(tipTime);
        join.gameObject.SetActive(false);
    }
}
