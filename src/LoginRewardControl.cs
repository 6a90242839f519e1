using UnityEngine;
using System.Collections;

/// <summary>
/// The daily login panel. SaveArchiveIntoVariable takes the saved login count and date; a new
/// day counts one more login and is written back.
/// </summary>
public class LoginRewardControl : MonoBehaviour
{
    public int loginTime;
    public System.DateTime loginRewardDate;
    public bool _newDay;

    private GameObject loginReward;
    private bool _event;

    void Start()
    {
        Transform t = UIManager._instance.UI.FindChild("LoginReward");
        if (t != null) loginReward = t.gameObject;
    }

    public void SaveArchiveIntoVariable()
    {
        GameArchive arc = Main.archiveMgr.currArchive.gameArc;
        _newDay = arc.loginRewardDate.Date != System.DateTime.Now.Date;
        if (_newDay)
        {
            arc.loginTime++;
            arc.loginRewardDate = System.DateTime.Now.Date;
            Main.archiveMgr.SaveArchive();
        }
        loginTime = arc.loginTime;
        loginRewardDate = arc.loginRewardDate;
    }

    public void LoginRewardPlane(bool _isActive)
    {
        if (loginReward != null) loginReward.SetActive(_isActive);
    }

    public IEnumerator LoginRewardEvent(bool _eve)
    {
        if (loginReward == null) yield break;
        if (_eve)
        {
            if (!_event)
            {
                _event = true;
                yield return new WaitForSeconds(.3f);
                loginReward.GetComponent<UIController>().ListenInput(true);
            }
        }
        else
        {
            _event = false;
            loginReward.GetComponent<UIController>().ListenInput(false);
        }
    }
}
