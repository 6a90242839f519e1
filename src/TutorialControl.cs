using UnityEngine;
using System.Collections;

/// <summary>
/// Dialogs of the course (first play). The "Tutorial" panel holds one child per dialog, named by
/// its id ("0", "102", "107", "9999", or a level tick); a DialogeIntervalData on it closes it
/// after that many seconds, else OK or Back does. In a stage a dialog pauses the game.
/// </summary>
public class TutorialControl : MonoBehaviour
{
    public bool CanUseItem = true;
    /// <summary>
    /// Last level tick that spawned enemies in the course stage (kept below 101).
    /// </summary>
    public int CurLevGenTick;

    private GameObject tutorial;
    private GameObject curDialoge;
    private int curId = -1;
    private bool _pausedStage;

    void Start()
    {
        tutorial = UIManager._instance.UI.FindChild("Tutorial").gameObject;
    }

    /// <summary>
    /// Id of the dialog shown last (-1 before the first): the course's AI phases go on from it.
    /// </summary>
    public int GetCurDialogeId()
    {
        return curId;
    }

    public void TutorialPlane(bool _isActive)
    {
        tutorial.SetActive(_isActive);
    }

    public void AppearDialogy(int id)
    {
        Transform t = tutorial.transform.FindChild(id.ToString());
        if (t == null)
        {
            // No such dialog: the course goes on as if it had been read.
            curId = id;
            tutorial.SetActive(false);
            AfterDialoge();
            return;
        }
        if (curDialoge != null) curDialoge.SetActive(false);
        tutorial.SetActive(true);
        curDialoge = t.gameObject;
        curDialoge.SetActive(true);
        curId = id;
        if (LevelController.LevelStart && !_pausedStage)
        {
            _pausedStage = true;
            UIManager._instance.FightingPlaneEvent(false);
            Main.gamePauseMgr.PauseGame(false);
        }
        StartCoroutine(TutorialEvent(true));
        DialogeIntervalData interval = curDialoge.GetComponent<DialogeIntervalData>();
        if (interval != null && interval.interval > 0)
            StartCoroutine(CloseAfter(curDialoge, interval.interval));
    }

    private IEnumerator CloseAfter(GameObject dialoge, float time)
    {
        yield return new WaitForSeconds(time);
        if (curDialoge == dialoge) CloseDialoge();
    }

    /// <summary>
    /// Hides the dialog and gives input back to what it covered.
    /// </summary>
    public void CloseDialoge()
    {
        if (curDialoge == null) return;
        curDialoge.SetActive(false);
        curDialoge = null;
        tutorial.SetActive(false);
        StartCoroutine(TutorialEvent(false));
        AfterDialoge();
    }

    private void AfterDialoge()
    {
        if (_pausedStage || LevelController.LevelStart)
        {
            if (_pausedStage) Main.gamePauseMgr.ResumeGame();
            _pausedStage = false;
            if (curId == 9999)
                Main.levelControl.StartCoroutine(Main.levelControl.DealLevelEnd());
            else
                UIManager._instance.FightingPlaneEvent(true);
        }
        else if (curId == 102)
        {
            StartCoroutine(MainUI.items.ItemsEvent(true));
        }
        else if (curId == 107)
        {
            // The bonus stage's entries hide their panel before the dialog: it comes back.
            UIManager._instance.TransformLevelExPlane(true, true);
            StartCoroutine(MainUI.levelEx.LevelExEvent(true));
        }
    }

    public IEnumerator TutorialEvent(bool _eve)
    {
        return UIController.ListenInputLater(tutorial, _eve);
    }
}
