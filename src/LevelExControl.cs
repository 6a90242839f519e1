/*
 * Drives the LevelEx entry panel, which offers a gold run and a diamond run. Start caches the
 * panel's widgets by child path, so it must run before any other member. LevelExPlane shows or
 * hides the panel; while shown, this component is registered with Main.timeMgr so that
 * handleHeartBeat keeps the countdown text current. LevelExEvent attaches or detaches the panel
 * controller's input handlers. GointoLevelEx checks and pays the entry cost, using the archive at
 * Main.archiveMgr.currArchive.gameArc as its shared state.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class LevelExControl : MonoBehaviour, IHeartBeat {
    //LevelEx组件
    private GameObject LevelEx;
    //LevelEx窗口控制器
    public UIController levelUIc;
    //教学提示页面
    private GameObject tutorialBlank;
    private GameObject GoldBegin;
    private GameObject DiamondBegin;
    private Text curCount;
    private Text Gold;
    private Text Crystal;
    private Text Diamond;
    //倒计时控件
    private Text hour;
    private Text minute;
    private Text second;
    private Text diamond;
    public int maxCount;
    public int needDiamond;
    //定义四元素ID
    public int[] dropid;
    public int[] rewardLevel;
    //激活事件锁
    private bool _event;
    //零时间
    public int refreshTime ;

    // Use this for initialization
    void Start() {
        //游戏初始设定
        LevelEx = UIManager._instance.UI.FindChild("LevelEx").gameObject;
        levelUIc = LevelEx.GetComponent<UIController>();
        tutorialBlank = LevelEx.transform.FindChild("kuang").FindChild("TutorialBlank").gameObject;
        GoldBegin = LevelEx.transform.FindChild("GoldBegin").gameObject;
        Gold = LevelEx.transform.FindChild("CoinBox").FindChild("Gold").FindChild("Count").GetComponent<Text>();
        Crystal = LevelEx.transform.FindChild("CoinBox").FindChild("Crystal").FindChild("Count").GetComponent<Text>();
        Diamond = LevelEx.transform.FindChild("CoinBox").FindChild("Diamond").FindChild("Count").GetComponent<Text>();

        DiamondBegin = LevelEx.transform.FindChild("DiamondBegin").gameObject;
        diamond = DiamondBegin.transform.FindChild("Diamond").GetComponent<Text>();
        // The label shows needDiamond as it is when Start runs, and nothing in this class writes
        // it again.
        diamond.text = needDiamond + string.Empty;
        curCount = GoldBegin.transform.FindChild("Label_1").FindChild("Count").GetComponent<Text>();
        hour = GoldBegin.transform.FindChild("Label_2").FindChild("Hour").GetComponent<Text>();
        minute = GoldBegin.transform.FindChild("Label_2").transform.FindChild("Minute").GetComponent<Text>();
        second = GoldBegin.transform.FindChild("Label_2").transform.FindChild("Second").GetComponent<Text>();
    }

    //LevelEx布局
    public IEnumerator LevelExPlane(bool _isActive,bool _delay) {

        if (_delay)
        {
            // When delayed, the panel is toggled only after the loading screen's close time has
            // passed.
            yield return new WaitForSeconds(MainUI.loading.closeTime);
        }
        
        if (_isActive)
        {
            UpdateGold();
            UpdateCrystal();
            UpdateDiamond();
            // Registering here makes the time manager call handleHeartBeat, and hiding the panel
            // unregisters it, so the countdown only ticks while the panel is visible.
            Main.timeMgr.registComponent(this);
        }
        else {
            Main.timeMgr.removeComponent(this);
        }
        // This runs for both show and hide, so the daily count is rechecked each time the panel
        // changes state.
        UpdateLevelExGoldTime();
        LevelEx.SetActive(_isActive);
    }

    //UI事件激活与关闭
    public IEnumerator LevelExEvent(bool _eve) {
        if (_eve) {
            // The _event lock stops a repeated open request from adding every handler a second
            // time.
            if (!_event) {
                _event = true;
                yield return new WaitForSeconds(0.3f);
                // A close request during the 0.3s wait sets _event to false, so the subscription
                // is cancelled. For example, opening and closing within 0.2s leaves no handlers
                // attached.
                if (!_event) yield break;
                GameInputController.On_JoystickPad += levelUIc.HandlePad;
                GameInputController.On_JoystickButtonDown += levelUIc.HandleButtonDown;
                GameInputController.On_JoystickButtonUp += levelUIc.HandleButtonUp;
                GameInputController.On_RemoteButtonDown += levelUIc.RemotePad_ButtonDown;
                GameInputController.On_RemoteButtonUp += levelUIc.RemotePad_ButtonUp;
            }
        } else
        {
            // Removing a delegate that was never added does nothing in C#, so closing twice or
            // closing before the delay ends is harmless.
            _event = false;
            GameInputController.On_JoystickPad -= levelUIc.HandlePad;
            GameInputController.On_JoystickButtonDown -= levelUIc.HandleButtonDown;
            GameInputController.On_JoystickButtonUp -= levelUIc.HandleButtonUp;
            GameInputController.On_RemoteButtonDown -= levelUIc.RemotePad_ButtonDown;
            GameInputController.On_RemoteButtonUp -= levelUIc.RemotePad_ButtonUp;
        }
    }

    //教学提示页面
    public void TutorialPlane(bool _isActive) {
        tutorialBlank.SetActive(_isActive);
    }

    //更新金币数
    public void UpdateGold() {
        Gold.text = Main.archiveMgr.currArchive.gameArc.gold + string.Empty;
    }

    //更新钻石数
    public void UpdateDiamond() {
        Diamond.text = Main.archiveMgr.currArchive.gameArc.diamond + string.Empty;
    }

    //更新水晶数
    public void UpdateCrystal() {
        Crystal.text = Main.archiveMgr.currArchive.gameArc.crystal + string.Empty;
    }

    //更新金币关已游戏的次数
    public void UpdateLevelExGoldTime()
    {
        //检查是否过了零点
        if (Main.timeMgr.GetSystemTimeNowDayToSaveLevExTime()){
            // The count resets only if the time manager's day check returns true and the current
            // hour has reached refreshTime. With refreshTime 5, a check at 03:00 leaves exTime
            // unchanged.
            if (DateTime.Now.Hour>= refreshTime)
            {
                Main.archiveMgr.currArchive.gameArc.exTime = 0;
            }
        }

        //如果关卡已经通过二次，显示倒计时给玩家
        if (Main.archiveMgr.currArchive.gameArc.exTime >= 2)
        {
            // The threshold is the literal 2, not maxCount. With exTime at 2 or more, the
            // countdown row is shown and filled once right away.
            GoldBegin.transform.FindChild("Label_2").gameObject.SetActive(true);
            UpdateLeastTime();
        }
        else {
            GoldBegin.transform.FindChild("Label_2").gameObject.SetActive(false);
        }
        
        //过关计数显示
        UpdateCurrentCount();

    }

    //更新过关计数
    public void UpdateCurrentCount()
    {
        curCount.text = Main.archiveMgr.currArchive.gameArc.exTime+string.Empty;
    }

    //更新金币剩余时间
    public void UpdateLeastTime()
    {
        // D2 pads to two digits, so a value of 5 is shown as "05".
        hour.text = string.Format("{0:D2}", Main.timeMgr.GetSystemTimeNowHour());
        minute.text = string.Format("{0:D2}", Main.timeMgr.GetSystemTimeNowMinute());
        second.text = string.Format("{0:D2}", Main.timeMgr.GetSystemTimeNowSecond());
    }

    //进入二级关卡判定
    public bool GointoLevelEx(int id)
    {

        if (id == 1)
        {
            // The limit is read from MainUI.levelEx, not from this instance. With maxCount 2 and
            // exTime 1, entry succeeds and exTime becomes 2, so the next attempt is refused.
            if (Main.archiveMgr.currArchive.gameArc.exTime < MainUI.levelEx.maxCount)
            {
                Main.soundControl.PlaySound("LevelClickAudio");
                Main.archiveMgr.currArchive.gameArc.exTime++;
                // The count is saved before returning, so the gold run is counted even if it is
                // left early.
                Main.archiveMgr.SaveArchive();
                MainUI.missionComplete._diamondLevelEx = false;
                return true;
            }
            else {
                Main.soundControl.PlaySound("ErrorAudio");
                return false;
            }
        }
        else if (id == 2)
        {
            if (Main.archiveMgr.currArchive.gameArc.diamond >= needDiamond)
            {
                Main.soundControl.PlaySound("LevelClickAudio");
                // For example, with 120 diamonds and needDiamond 50, the player is left with 70,
                // which is saved at once.
                Main.archiveMgr.currArchive.gameArc.diamond -= needDiamond;
                Main.archiveMgr.SaveArchive();
                MainUI.missionComplete._diamondLevelEx = true;
                return true;
            }
            else {
                Main.soundControl.PlaySound("ErrorAudio");
                UIManager._instance.ShowCharge(true,"钻石不足是否充值");
                return false;
            }
        }
        // Any id other than 1 or 2 is refused silently.
        return false;

    }

    //显示金币关选择状态标识
    public IEnumerator ShowSelectButton(bool _A)
    {
        // True marks the gold button and false marks the diamond button. Neither marker is hidden
        // again here.
        if (_A)
        {
            GoldBegin.transform.FindChild("selectedButton").gameObject.SetActive(true);
            yield return new WaitForSeconds(0.2f);
        }
        else {
            DiamondBegin.transform.FindChild("selectedButton").gameObject.SetActive(true);
            yield return new WaitForSeconds(0.2f);
        }
    }

    //显示金币关选择状态标识
    public IEnumerator ShowNewSelectButton(GameObject go)
    {
        // Blinks the object twice over about 0.8s and leaves it hidden.
        go.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        go.SetActive(false);
        yield return new WaitForSeconds(0.2f);
        go.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        go.SetActive(false);
    }

    /// <summary>
    /// Called by the time manager only while LevelExPlane has this component registered.
    /// </summary>
    public void handleHeartBeat(uint beat)
    {
        UpdateLeastTime();
    }
}
