using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// The daily login panel. SaveArchiveIntoVariable counts one more login on a new day, gives that
/// day's row of the Login table, writes it back and shows the panel until OK.
/// </summary>
public class LoginRewardControl : MonoBehaviour
{
    private GameObject loginReward;
    private Text message;

    void Start()
    {
        Transform t = UIManager._instance.UI.FindChild("LoginReward");
        if (t != null)
        {
            loginReward = t.gameObject;
            message = t.FindChild("Message").GetComponent<Text>();
        }
    }

    public void SaveArchiveIntoVariable()
    {
        GameArchive arc = Main.archiveMgr.currArchive.gameArc;
        if (arc.loginRewardDate.Date != System.DateTime.Now.Date)
        {
            arc.loginTime++;
            arc.loginRewardDate = System.DateTime.Now.Date;
            // The rows are the days of a week, then the week begins again.
            List<LoginConfig> rows = Main.dataLoader.loginData.allLoginData;
            LoginConfig row = rows[(arc.loginTime - 1) % rows.Count];
            arc.gold += row.gold;
            arc.crystal += row.crystal;
            arc.diamond += row.diamond;
            Main.archiveMgr.SaveArchive();

            // The course screen waits behind the panel; the panel's OK brings it back.
            UIManager._instance.TransformCoursePlane(false, false);
            message.text = string.Format(Main.LanguageMgr.Localize("LoginRewardText"), arc.loginTime, row.gold, row.crystal, row.diamond);
            UIManager._instance.TransformLoginRewardPlane(true);
            UIManager._instance.LoginRewardPlaneEvent(true);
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
