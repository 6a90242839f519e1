using UnityEngine;

/// <summary>
/// The game's side of a platform payment: it names the order, remembers what is being bought and
/// hands the order to the Android side. Nothing is granted here; the platform's success callback
/// (cbOrderSeccess / cbBuyStuff on the interface objects) does that.
/// </summary>
public class TKHandle : MonoBehaviour
{
    public string payId = string.Empty;
    public float payPrice;
    public string payName = string.Empty;
    public string curOrderId = string.Empty;

    public string CreateOrderId()
    {
        System.DateTime now = System.DateTime.Now;
        return string.Format("{0:D4}{1:D2}{2:D2}{3:D2}{4:D2}{5:D2}{6:D5}", now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second, Random.Range(0, 99999));
    }

    public void SetPayInfo(string id, float price, string name)
    {
        payId = id;
        payPrice = price;
        payName = name;
    }

    public void StartPay(string orderId)
    {
        curOrderId = orderId;
        PlatformStatistics.Report("StartPay", orderId, payId, payPrice, payName);
        DebugController.ShowDebugMsg_5("StartPay: " + orderId + " / " + payId);
    }

    /// <summary>
    /// Called once a purchase has been granted: the order is done.
    /// </summary>
    public void PayRes()
    {
        DebugController.ShowDebugMsg_5("PayRes: " + curOrderId + " / " + payId);
        curOrderId = string.Empty;
        payId = string.Empty;
        payPrice = 0;
        payName = string.Empty;
    }
}
