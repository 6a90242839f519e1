/*
 * Connects purchases to the Android activity and handles its callbacks. BuyStuff derives an order
 * id with GoodRule and passes it with the item data to the activity's BuyStuff method on Android
 * only, then records pay info through Main.tkHandle on every platform. cbTradeNumber keeps the
 * trade number and starts payment. cbBuyStuff grants the reward, the debug callbacks show a
 * message, and each of these clears currTradeNo. GoodRule also remembers the last item id, and
 * cbBuyStuff falls back on it when its own id is empty.
 */
using UnityEngine;
using System.Collections;
using LitJson;

public class PlatformInterface : MonoBehaviour
{
    /// <summary>
    /// When true, cbBuyStuff grants the gift numbered by the id's last character instead of the
    /// whole id.
    /// </summary>
    private bool _productOrderId;

    public string currTradeNo = string.Empty;

    void Start()
    {

    }

    public void UseProductOrderId(string _use)
    {
        // Only the exact string "false" clears the flag; anything else, including "False" or an
        // empty string, sets it.
        if (_use == "false")
        {
            _productOrderId = false;
        }
        else
        {
            _productOrderId = true;
        }
    }

    #region 支付

    public void BuyStuff(string itemID, string orderHeadID, string iyxNum, string itemname, float pay, string des)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    string orderId = GoodRule(itemID);
                    jo.Call("BuyStuff", itemID, orderHeadID, iyxNum, orderId,itemname, pay, des);
                }
            }
        }

        Main.tkHandle.SetPayInfo(itemID,pay,itemname);
    }

    private string productOrderNum;
    private string productIdNum;

    /// <summary>
    /// The id is the item id, or AY004 for 9999, then day, hour, minute and second at two digits
    /// each, then three random five-digit groups: item 12 on day 5 at 14:03:09 gives 1205140309
    /// followed by fifteen random digits.
    /// </summary>
    public string GoodRule(string id)
    {
        string orderID = string.Empty;
        this.productIdNum = id;
        if (id != "9999")
        {
            orderID = id;
        }
        else
        {
            orderID = "AY004";
        }
        productOrderNum = orderID;

        // Integer Random.Range excludes its upper bound, so each group runs from 00000 to 99998.
        string str1 = string.Format("{0:D5}", Random.Range(0, 99999));
        string str2 = string.Format("{0:D5}", Random.Range(0, 99999));
        string str3 = string.Format("{0:D5}", Random.Range(0, 99999));

        string randomString = str1 + str2 + str3;
        orderID = orderID 
            + string.Format("{0:D2}", System.DateTime.Now.Day)
            + string.Format("{0:D2}", System.DateTime.Now.Hour) 
            + string.Format("{0:D2}", System.DateTime.Now.Minute)
            + string.Format("{0:D2}", System.DateTime.Now.Second) 
            + randomString;

        return orderID;
    }

    #endregion

    #region Debug

    public void cbMsg(string msg)
    {
        DebugController.ShowDebugMsg("1" + msg);
        this.currTradeNo = string.Empty;
    }

    public void cbMsg_1(string list)
    {
        DebugController.ShowDebugMsg_1(list);
        this.currTradeNo = string.Empty;
    }

    public void cbMsg_2(string list)
    {
        DebugController.ShowDebugMsg_2(list);
        this.currTradeNo = string.Empty;
    }

    public void cbMsg_3(string list)
    {
        DebugController.ShowDebugMsg_3(list);
        this.currTradeNo = string.Empty;
    }

    public void cbMsg_4(string list)
    {
        DebugController.ShowDebugMsg_4(list);
        this.currTradeNo = string.Empty;
    }

    public void cbMsg_5(string list)
    {
        DebugController.ShowDebugMsg_5(list);
        this.currTradeNo = string.Empty;
    }

    #endregion

    /// <summary>
    /// 购买成功的回调函数
    /// </summary>
    /// <param name="id">物品编号</param>
    /// <param name="orderid">自定义订单id</param>
    /// <param name="trade_time">确认时间</param>
    public void cbBuyStuff(string id, string orderid, string trade_time)
    {
        DebugController.ShowDebugMsg_1(id);
        // An empty id falls back to the last id passed to GoodRule.
        if (id == string.Empty)
        {
            id = this.productIdNum;
        }

        if (id == "9999" || id == "AY004")
        {
            MainUI.resur.ContinueToPlayGame(true);
        }
        else
        {
            if (!_productOrderId)
            {
                MainUI.items.SuccessBuyGift(int.Parse(id));
            }
            else
            {
                // Only the final character is parsed, so id 1003 grants gift 3.
                MainUI.items.SuccessBuyGift(int.Parse(id[id.Length-1].ToString()));
            }
        }

        this.serverFlag = true;
        DebugController.ShowDebugMsg_5("ZhiFuWanCheng: " + currTradeNo);
        currTradeNo = string.Empty;
    }

    public void payRes(string orderid, string money, string uid)
    {
    }

    private string url = string.Empty;

    private WWW request;

    /// <summary>
    /// Waits ten seconds, then fetches url and waits for the response before disposing the request.
    /// </summary>
    IEnumerator RequestUrl(string url)
    {
        yield return new WaitForSeconds(10.0f);

        request = new WWW(url);
        yield return request;
        request.Dispose();
        request = null;
    }

    #region 流程函数

    /// <summary>
    /// 获取交易号成功的回调函数
    /// </summary>
    /// <param name="number">交易号</param>
    public void cbTradeNumber(string number)
    {
        DebugController.ShowDebugMsg_1("1" + number);
        this.currTradeNo = number;
        DebugController.ShowDebugMsg_1("kaishizhifu: " + number);
        Main.tkHandle.StartPay(number);
    }

    #endregion

    private bool serverFlag = false;
}
