/*
 * Starts an in-app purchase through the current Android activity and handles its result. BuyStuff
 * calls the activity's BuySuff with the item id, name and price, then gives Main.tkHandle the pay
 * info and the new order id.
 */
using UnityEngine;

public class AliInterface : MonoBehaviour {
    // Use this for initialization
    void Start() {

    }

    public void BuyStuff(string itemName, string itemID, int price) {
        string orderid_ = Main.tkHandle.CreateOrderId();
        using (AndroidJavaClass jcls = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
            using (AndroidJavaObject jo = jcls.GetStatic<AndroidJavaObject>("currentActivity")) {
                jo.Call("BuySuff", itemID, itemName, price);
            }
        }
        Main.tkHandle.SetPayInfo(itemID, price, itemName);
        Main.tkHandle.StartPay(orderid_);
    }

    public void cbOrderSeccess(string itemid) {
        // int.Parse throws on a non-numeric id, so such an id reaches neither branch below.
        DebugController.ShowDebugMsg_1(itemid + " / " + int.Parse(itemid));
        // Id 9999 resumes play; any other id is granted as a gift.
        if (itemid != "9999") {
            MainUI.items.SuccessBuyGift(int.Parse(itemid));
        } else {
            MainUI.resur.ContinueToPlayGame(true);
        }
    }
}
