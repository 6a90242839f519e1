using UnityEngine;

/// <summary>
/// Reports the game's events (login, activation, purchases, upgrades) to the platform's
/// statistics on the Android side.
/// </summary>
public class PlatformStatistics : MonoBehaviour
{
    // Calls method on the Android activity.
    internal static void Report(string method, params object[] args)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call(method, args);
            }
        }
    }

    public void PlayerLogin()
    {
        Report("PlayerLogin");
    }

    public void ActivateGame()
    {
        Report("ActivateGame");
    }

    public void SpecialFunc(int id)
    {
        Report("SpecialFunc", id);
    }

    public void UpgradeEquip(int type, int level)
    {
        Report("UpgradeEquip", type, level);
    }

    public void BuyEquip(int id, int count)
    {
        Report("BuyEquip", id, count);
    }

    public void BuyGift(int id, int count)
    {
        Report("BuyGift", id, count);
    }
}
