using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// The end-of-stage screen: success or failure, the stage's score and gold. A cleared stage
/// keeps its best score and unlocks the next one through the stage select.
/// </summary>
public class MissionCompleteControl : MonoBehaviour
{
    public GameObject missionComplete;
    /// <summary>
    /// Set when the bonus stage was paid with diamonds: its gold is doubled.
    /// </summary>
    public bool _diamondLevelEx;

    void Start()
    {
        missionComplete = UIManager._instance.UI.FindChild("MissionComplete").gameObject;
    }

    public void MissionCompletePlane(bool _isActive)
    {
        missionComplete.SetActive(_isActive);
    }

    public IEnumerator MissionCompleteEvent(bool _eve)
    {
        return UIController.ListenInputLater(missionComplete, _eve);
    }

    public void UpdateSuccessOrFail(bool _success)
    {
        MissionCompletePlane(true);
        StartCoroutine(MissionCompleteEvent(true));
        SetChild("Success", _success);
        SetChild("Fail", !_success);
        SetText("Score", Main.levelControl.score + string.Empty);
        SetText("Gold", Main.levelControl.gold + string.Empty);
        if (!_success) return;

        GameArchive arc = Main.archiveMgr.currArchive.gameArc;
        if (!arc._passCourse)
        {
            // Clearing the course stage passes the course.
            arc._passCourse = true;
            arc._continueGame = true;
            Main.archiveMgr.SaveArchive();
        }
        else if (!UIManager._instance.levelExMode)
        {
            MainUI.levelInformation.UnlockStage();
        }
    }

    private void SetChild(string name, bool _isActive)
    {
        Transform t = missionComplete.transform.FindChild(name);
        if (t != null) t.gameObject.SetActive(_isActive);
    }

    private void SetText(string name, string text)
    {
        Transform t = missionComplete.transform.FindChild(name);
        if (t != null && t.GetComponent<Text>() != null) t.GetComponent<Text>().text = text;
    }
}
