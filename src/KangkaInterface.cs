/*
 * Starts an in-app purchase through the current Android activity. BuyStuff passes the new order
 * id, merid, item id, name, price and quantity to the activity's BuySuff, then gives Main.tkHandle
 * the pay info and the same order id.
 */
using UnityEngine;

public class KangkaInterface : MonoBehaviour {
    // Use this for initialization
    void Start() {

    }

    string merid = "YOUR_MERCHANT_ID";
    public void BuyStuff(string itemName, string itemID, float price, int qiantity) {
        string orderid_ = Main.tkHandle.CreateOrderId();
        using (AndroidJavaClass jcls = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
            using (AndroidJavaObject jo = jcls.GetStatic<AndroidJavaObject>("currentActivity")) {
                jo.Call("BuySuff", orderid_, merid, itemID, itemName, price, qiantity);
            }
        }
        Main.tkHandle.SetPayInfo(itemID, price, itemName);
        Main.tkHandle.StartPay(orderid_);
    }

    public void cbOrderSeccess(string itemid) {
        // int.Parse throws on a non-numeric id before either branch runs.
        DebugController.ShowDebugMsg_1(itemid + " / " + int.Parse(itemid));
        if (itemid != "9999") {
            MainUI.items.SuccessBuyGift(int.Parse(itemid));
        } else {
            MainUI.resur.ContinueToPlayGame(true);
        }
    }
}
