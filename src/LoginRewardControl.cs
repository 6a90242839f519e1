using UnityEngine;
using System.Collections;

/// <summary>
/// The daily login panel. SaveArchiveIntoVariable counts one more login on a new day and writes
/// it back.
/// </summary>
public class LoginRewardControl : MonoBehaviour
{
    private GameObject loginReward;

    void Start()
    {
        Transform t = UIManager._instance.UI.FindChild("LoginReward");
        if (t != null) loginReward = t.gameObject;
    }

    public void SaveArchiveIntoVariable()
    {
        GameArchive arc = Main.archiveMgr.currArchive.gameArc;
        if (arc.loginRewardDate.Date != System.DateTime.Now.Date)
        {
            arc.loginTime++;
            arc.loginRewardDate = System.DateTime.Now.Date;
            Main.archiveMgr.SaveArchive();
        }
    }

    public void LoginRewardPlane(bool _isActive)
    {
        if (loginReward != null) loginReward.SetActive(_isActive);
    }

    public IEnumerator LoginRewardEvent(bool _eve)
    {
        return UIController.ListenInputLater(loginReward, _eve);
    }
}
