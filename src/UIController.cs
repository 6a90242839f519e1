using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Menu navigation of one panel. The panel's active ButtonData (ordered by ButtonID[0]) are its
/// entries: arrows, stick or d-pad move the selection, OK (remote Enter or Button0) clicks the
/// selected entry and Back (Escape or Button1) runs its CancelEvent. Some panels read the keys
/// their own way (shop carousel, bonus stage entry, button remapping, revive, pause...).
/// </summary>
public class UIController : MonoBehaviour
{
    /// <summary>
    /// [0]: ButtonID of the selected entry (in the shop: the tab, 1 to 3).
    /// </summary>
    public int[] curButtonID = new int[] { 1 };
    /// <summary>
    /// Frame moved onto the selected entry (into its "Box" child when it has one).
    /// </summary>
    public Transform selectedButton;

    private List<ButtonData> buttonDataList = new List<ButtonData>();
    private int maxButtonData;
    private int itemButton = 1;          // shop: which of the two buy buttons
    private bool _listenAsked;

    void Start()
    {
        GetButtonDataList();
        GetMaxButtonData();
    }

    /// <summary>
    /// Hooks (or unhooks) this panel's handlers to GameInputController's events.
    /// </summary>
    public void ListenInput(bool _listen)
    {
        GameInputController.On_JoystickButtonDown -= HandleButtonDown;
        GameInputController.On_JoystickButtonUp -= HandleButtonUp;
        GameInputController.On_JoystickPad -= HandlePad;
        GameInputController.On_RemoteButtonDown -= RemotePad_ButtonDown;
        GameInputController.On_RemoteButtonUp -= RemotePad_ButtonUp;
        if (!_listen) return;
        GameInputController.On_JoystickButtonDown += HandleButtonDown;
        GameInputController.On_JoystickButtonUp += HandleButtonUp;
        GameInputController.On_JoystickPad += HandlePad;
        GameInputController.On_RemoteButtonDown += RemotePad_ButtonDown;
        GameInputController.On_RemoteButtonUp += RemotePad_ButtonUp;
    }

    /// <summary>
    /// The panels' *Event coroutines: true hooks the panel's input 0.3 s later, so that the press
    /// that opened it does not reach it (once however often it is asked, and not if false came
    /// meanwhile); false unhooks it at once. A missing panel or one without UIController is skipped.
    /// </summary>
    public static IEnumerator ListenInputLater(GameObject panel, bool _listen)
    {
        UIController uic = panel != null ? panel.GetComponent<UIController>() : null;
        if (uic == null || (_listen && uic._listenAsked)) yield break;
        uic._listenAsked = _listen;
        if (!_listen)
        {
            uic.ListenInput(false);
            yield break;
        }
        yield return new WaitForSeconds(.3f);
        if (uic._listenAsked) uic.ListenInput(true);
    }

    /// <summary>
    /// Collects the panel's ButtonData that are shown (and not those of a panel nested inside).
    /// </summary>
    public List<ButtonData> GetButtonDataList()
    {
        buttonDataList.Clear();
        foreach (ButtonData bd in GetComponentsInChildren<ButtonData>(true))
        {
            if (bd == null || bd.ButtonID == null || bd.ButtonID.Length == 0) continue;
            if (IsShown(bd.transform)) buttonDataList.Add(bd);
        }
        buttonDataList.Sort((a, b) => a.ButtonID[0].CompareTo(b.ButtonID[0]));
        return buttonDataList;
    }

    private bool IsShown(Transform t)
    {
        for (; t != null && t != transform; t = t.parent)
        {
            if (!t.gameObject.activeSelf) return false;
            UIController other = t.GetComponent<UIController>();
            if (other != null && other != this) return false;
        }
        return t == transform;
    }

    /// <summary>
    /// Counts the entries and keeps the selection on one of them.
    /// </summary>
    public int GetMaxButtonData()
    {
        maxButtonData = buttonDataList.Count;
        if (maxButtonData > 0 && IndexOf(curButtonID[0]) < 0 && gameObject.name != "Items")
            curButtonID[0] = buttonDataList[0].ButtonID[0];
        ShowSelected();
        return maxButtonData;
    }

    private int IndexOf(int id)
    {
        for (int i = 0; i < buttonDataList.Count; i++)
        {
            if (buttonDataList[i] != null && buttonDataList[i].ButtonID[0] == id) return i;
        }
        return -1;
    }

    private ButtonData GetSelected()
    {
        int i = IndexOf(curButtonID[0]);
        return i >= 0 ? buttonDataList[i] : null;
    }

    private void Refresh()
    {
        GetButtonDataList();
        GetMaxButtonData();
    }

    // Lights the selected entry: its "selectedButton"/"Selected" child, and the panel's frame.
    private void ShowSelected()
    {
        ButtonData sel = GetSelected();
        foreach (ButtonData bd in buttonDataList)
        {
            Transform mark = bd.transform.FindChild("selectedButton");
            if (mark == null) mark = bd.transform.FindChild("Selected");
            if (mark != null && mark != selectedButton) mark.gameObject.SetActive(bd == sel);
        }
        if (sel != null && selectedButton != null)
        {
            Transform box = sel.transform.FindChild("Box");
            selectedButton.parent = box != null ? box : sel.transform;
            selectedButton.position = sel.transform.position;
        }
    }

    #region input

    public void HandleButtonDown(ButtonParam param)
    {
        if (param == null || string.IsNullOrEmpty(param.button) || !gameObject.activeInHierarchy) return;
        string b = BaseButton(param.button);
        if (name == "ButtonSetting" && curButtonID[0] >= 1 && curButtonID[0] <= 4)
        {
            // On one of the four action rows, the pad button pressed is bound to that action.
            MainUI.buttonSetting.ChangeButtonSetting(curButtonID[0] - 1, b);
            return;
        }
        if (name == "Fighting" && !Paused())
        {
            if (b == AxisAndButton.Start && !JoinP2(param.joystick)) PauseGame();
            return;
        }
        if (name == "Items" && (b == AxisAndButton.L1 || b == AxisAndButton.R1))
        {
            ChangeItemPage(b == AxisAndButton.R1);
            return;
        }
        if (b == AxisAndButton.A) Confirm();
        else if (b == AxisAndButton.B) Cancel();
        else if (name == "Fighting" && b == AxisAndButton.Start) ResumeGame();
    }

    public void HandleButtonUp(ButtonParam param)
    {
        // Menus act on the press; releases change nothing.
    }

    public void HandlePad(JoyParam param)
    {
        if (param == null || !gameObject.activeInHierarchy) return;
        switch (param.jeEvent)
        {
            case JoyEvent.UP: Move(-1, false); break;
            case JoyEvent.DOWN: Move(1, false); break;
            case JoyEvent.LEFT: Move(-1, true); break;
            case JoyEvent.RIGHT: Move(1, true); break;
        }
    }

    public void RemotePad_ButtonDown(RemoteParam param)
    {
        if (param == null || !gameObject.activeInHierarchy) return;
        string b = param.button;
        if (name == "Fighting")
        {
            if (!Paused())
            {
                if (b == AxisAndButton.Remote_Menu || b == AxisAndButton.Remote_Escape) PauseGame();
                return;
            }
            if (b == AxisAndButton.Remote_Menu) { ResumeGame(); return; }
        }
        if (b == AxisAndButton.Remote_Up) Move(-1, false);
        else if (b == AxisAndButton.Remote_Down) Move(1, false);
        else if (b == AxisAndButton.Remote_Left) Move(-1, true);
        else if (b == AxisAndButton.Remote_Right) Move(1, true);
        else if (b == AxisAndButton.Remote_Enter) Confirm();
        else if (b == AxisAndButton.Remote_Escape) Cancel();
    }

    public void RemotePad_ButtonUp(RemoteParam param)
    {
        // Menus act on the press; releases change nothing.
    }

    // "Button0a" (second pad) and "Button0b" (third) are the same key as "Button0".
    internal static string BaseButton(string button)
    {
        return button.TrimEnd('a', 'b');
    }

    #endregion

    #region actions

    private void Move(int step, bool horizontal)
    {
        if (name == "Items")
        {
            if (horizontal)
            {
                MainUI.items.ItemsGenerate(step > 0);
            }
            else
            {
                itemButton = step > 0 ? 2 : 1;
                ShowItemButton();
            }
            return;
        }
        Refresh();
        if (buttonDataList.Count == 0) return;
        int i = IndexOf(curButtonID[0]);
        i = i < 0 ? 0 : (i + step + buttonDataList.Count) % buttonDataList.Count;
        curButtonID[0] = buttonDataList[i].ButtonID[0];
        ShowSelected();
        Main.soundControl.PlaySound("ButtonMoveAudio");
        if (name == "LevelInformation")
            MainUI.levelInformation.LevelInformationDescribe(curButtonID[0]);
    }

    // The panels whose OK and Back answer yes and no.
    private bool Answer(bool yes)
    {
        switch (name)
        {
            case "Resurgence":
                MainUI.resur.Resurgence(yes);
                return true;
            case "ItemInformation":
                MainUI.itemInformation.StartCoroutine(MainUI.itemInformation.UpdateItemInformation(yes));
                return true;
            case "Tutorial":
                MainUI.tutorial.CloseDialoge();
                return true;
        }
        return false;
    }

    private void Confirm()
    {
        if (name == "Items")
        {
            MainUI.items.LevelUP(itemButton == 1);
            return;
        }
        if (Answer(true)) return;
        Refresh();
        ButtonData sel = GetSelected();
        if (sel == null) return;
        if (name == "Fighting" && sel.name == "Resume")
        {
            ResumeGame();
            return;
        }
        if (name == "Settings" && MainUI.setting.ButtonClick(sel)) return;
        if (name == "ButtonSetting" && !sel.unlock)
        {
            if (sel.name == "Save") { MainUI.buttonSetting.StartCoroutine(MainUI.buttonSetting.SaveButtonSetting()); return; }
            if (sel.name == "Reset") { MainUI.buttonSetting.ResetButtonSetting(); return; }
            if (sel.ButtonID[0] >= 1 && sel.ButtonID[0] <= 4) return;   // a row takes a pad button
        }
        // Without the course passed, ButtonClickEvent shows dialog 107 and takes no entry.
        if (name == "LevelEx" && !sel.unlock && Main.archiveMgr.currArchive.gameArc._passCourse)
        {
            if (!MainUI.levelEx.GointoLevelEx(sel.ButtonID[0])) return;
            Transform mark = sel.transform.FindChild("selectedButton");
            if (mark != null) MainUI.levelEx.StartCoroutine(MainUI.levelEx.ShowNewSelectButton(mark.gameObject));
        }
        // A locked entry plays ErrorAudio in ButtonClickEvent.
        sel.ButtonClickEvent();
        if (name == "Fighting" && sel.transformSettingsPlane.Length > 0)
            PausePanelInput(false);
        if (name == "Fighting" && sel.closeGame)
        {
            // Quit or restart from the pause panel: the panel goes with the stage.
            GameInputController.On_JoystickPad -= HandlePad;
            UIManager._instance.TransformStopPlane(false);
        }
    }

    private void Cancel()
    {
        if (Answer(false)) return;
        switch (name)
        {
            case "Fighting":
                ResumeGame();
                return;
            case "ButtonSetting":
                if (MainUI.buttonSetting._haveChangeButton)
                {
                    // Leaving with unsaved changes asks first.
                    UIManager._instance.ButtonSettingPlaneEvent(false);
                    UIManager._instance.TransformDontSaveButtonSettingPlane(true);
                    UIManager._instance.DontSaveButtonSettingPlaneEvent(true);
                    return;
                }
                break;
            case "Settings":
                if (LevelController.LevelStart)
                {
                    // Opened from the pause panel: Back goes back to it.
                    UIManager._instance.TransformSettingsPlane(false);
                    UIManager._instance.SettingPlaneEvent(false);
                    MainUI.fighting.GetComponent<UIController>().PausePanelInput(true);
                    return;
                }
                break;
        }
        ButtonData sel = null;
        if (name == "Items")
        {
            Transform centre = transform.FindChild("ItemsListBG");
            centre = centre != null ? centre.FindChild("ItemsList") : null;
            centre = centre != null ? centre.FindChild("2") : null;
            if (centre != null) sel = centre.GetComponent<ButtonData>();
        }
        else
        {
            Refresh();
            sel = GetSelected();
        }
        if (sel != null) sel.CancelEvent();
    }

    private void ChangeItemPage(bool R1)
    {
        curButtonID[0] = R1 ? curButtonID[0] % 3 + 1 : (curButtonID[0] + 1) % 3 + 1;
        MainUI.items.UpdatePageType(R1);
    }

    // Shop: lights the chosen buy button's "SelectButton".
    private void ShowItemButton()
    {
        Transform bg = transform.FindChild("ItemsListBG");
        if (bg == null) return;
        for (int i = 1; i <= 2; i++)
        {
            Transform b = bg.FindChild("LevelUpButton_" + i);
            Transform s = b != null ? b.FindChild("SelectButton") : null;
            if (s != null) s.gameObject.SetActive(i == itemButton);
        }
    }

    #endregion

    #region pause

    private bool Paused()
    {
        return MainUI.fighting.GetStopPlane().activeSelf;
    }

    /// <summary>
    /// While the join prompt shows, Start on a pad that player 1 does not use brings player 2 on it.
    /// </summary>
    private bool JoinP2(string joystick)
    {
        Transform prompt = transform.FindChild("P2").FindChild("P2_Start");
        PlayerController p1 = Main.levelControl.GetPlayerController();
        if (!prompt.gameObject.activeInHierarchy || Main.levelControl.GetPlayer2() != null || p1 == null || joystick == null) return false;
        if (joystick == (string.IsNullOrEmpty(p1.paramJoy) ? "Joy1" : p1.paramJoy)) return false;
        StartCoroutine(CreatePlayer2(joystick));
        return true;
    }

    // Player 2 comes after the next frame's updates, so no role meets it before it has started.
    private IEnumerator CreatePlayer2(string joystick)
    {
        yield return null;
        Main.levelGen.CreatePlayer2(joystick);
    }

    /// <summary>
    /// Pauses the running stage and shows the pause panel, whose entries take the input.
    /// </summary>
    public void PauseGame()
    {
        if (!LevelController.LevelStart || Paused()) return;
        Main.gamePauseMgr.PauseGame(true);
        UIManager._instance.TransformStopPlane(true);
        GameInputController.On_JoystickPad -= HandlePad;
        GameInputController.On_JoystickPad += HandlePad;
        Refresh();
    }

    // The pause panel gives its input to the settings opened from it, and takes it back.
    private void PausePanelInput(bool _listen)
    {
        UIManager._instance.TransformStopPlane(_listen);
        UIManager._instance.FightingPlaneEvent(_listen);
        GameInputController.On_JoystickPad -= HandlePad;
        if (_listen) GameInputController.On_JoystickPad += HandlePad;
    }

    /// <summary>
    /// Hides the pause panel; the 3-2-1 count then resumes the stage.
    /// </summary>
    private void ResumeGame()
    {
        if (!Paused()) return;
        UIManager._instance.TransformStopPlane(false);
        UIManager._instance.FightingPlaneEvent(false);
        MainUI.fighting.TransformDaoShu(true);
    }

    #endregion
}
