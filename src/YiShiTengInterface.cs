/*
 * Android purchase bridge. BuyStuff gets an order id from Main.tkHandle, asks the current Java
 * activity to buy the item by id, then records pay info and starts payment. cbOrderSeccess is the
 * success callback.
 */
using UnityEngine;

public class YiShiTengInterface : MonoBehaviour
{
    void Start()
    {

    }

    public void BuyStuff(string itemName, string itemID, float price, int qiantity)
    {
        string sOrderID = Main.tkHandle.CreateOrderId();

        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("BuySuff", itemID);
            }
        }

        Main.tkHandle.SetPayInfo(itemID, price, itemName);
        Main.tkHandle.StartPay(sOrderID);
    }

    /// <summary>
    /// 购买成功的回调函数。
    /// </summary>
    public void cbOrderSeccess(string itemid)
    {
        // int.Parse runs here before the 9999 check, so a non-numeric id throws before any reward
        // is given.
        DebugController.ShowDebugMsg_1(itemid + " / " + int.Parse(itemid));
        if (itemid != "9999")
        {
            MainUI.items.SuccessBuyGift(int.Parse(itemid));
        }
        else
        {
            MainUI.resur.ContinueToPlayGame(true);
        }
    }
}
