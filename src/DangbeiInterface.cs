/*
 * Starts an in-app purchase through the current Android activity and handles its result. The
 * activity's BuySuff receives only the item id, and BuyStuff stores the pay info without starting
 * payment. StartOrderPay starts payment with whatever order id its caller passes.
 */
using UnityEngine;

public class DangbeiInterface : MonoBehaviour {
    // Use this for initialization
    void Start() {

    }

    public void BuyStuff(string prountName, string itemId, float price) {
        string orderid_ = Main.tkHandle.CreateOrderId();
        using (AndroidJavaClass jcls = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
            using (AndroidJavaObject jo = jcls.GetStatic<AndroidJavaObject>("currentActivity")) {
                jo.Call("BuySuff", itemId);
            }
        }
        Main.tkHandle.SetPayInfo(itemId, price, prountName);
    }

    public void cbOrderSeccess(string itemid) {
        // int.Parse throws on a non-numeric id before either branch runs.
        DebugController.ShowDebugMsg_1(itemid + " / " + int.Parse(itemid));
        // Id 9999 resumes play; any other id is granted as a gift.
        if (itemid != "9999") {
            MainUI.items.SuccessBuyGift(int.Parse(itemid));
        } else {
            MainUI.resur.ContinueToPlayGame(true);
        }
    }

    public void StartOrderPay(string orderid) {
        Main.tkHandle.StartPay(orderid);
    }

    public void debugInfo(string info) {
        DebugController.ShowDebugMsg_5(info);
    }
}
