/*
 * Runs the key-binding panel, which shows and edits which pad button is bound to each of four
 * actions. Start finds the ButtonSetting UI and its four Text labels and puts them in a list whose
 * index matches the slot index in the archive's settingArc.button. ButtonSettingEvent(true) first
 * refreshes the labels from the archive, then after 0.3s hooks the panel's UIController to
 * GameInputController events; passing false unhooks them. ChangeButtonSetting edits a binding and
 * keeps it unique. SaveButtonSetting persists the bindings and returns to the settings plane, and
 * ResetButtonSetting restores four fixed defaults.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ButtonSettingControl : MonoBehaviour
{
    private GameObject ButtonSetting;

    /// <summary>
    /// Labels in slot order (buttonEmitBullet, buttonUseItem, buttonChangeWeapon,
    /// buttonChangeItem); position i shows settingArc.button[i].
    /// </summary>
    private List<Text> button;
    private GameObject saveTip;
    private Text buttonEmitBullet;
    private Text buttonUseItem;
    private Text buttonChangeWeapon;
    private Text buttonChangeItem;
    
    /// <summary>
    /// Set as soon as an enable starts and cleared by a disable, so an enable still waiting out its
    /// delay can tell it was cancelled.
    /// </summary>
    private bool _event;

    /// <summary>
    /// True while there are unsaved edits; InitialButtonSetting then keeps the in-memory archive
    /// instead of rereading it and losing them.
    /// </summary>
    public bool _haveChangeButton;

    void Start()
    {
        ButtonSetting = UIManager._instance.UI.FindChild("ButtonSetting").gameObject;
        buttonChangeWeapon = ButtonSetting.transform.FindChild("buttonChangeWeapon").GetComponent<Text>();
        buttonChangeItem = ButtonSetting.transform.FindChild("buttonChangeItem").GetComponent<Text>();
        buttonEmitBullet = ButtonSetting.transform.FindChild("buttonEmitBullet").GetComponent<Text>();
        buttonUseItem = ButtonSetting.transform.FindChild("buttonUseItem").GetComponent<Text>();
        saveTip = ButtonSetting.transform.FindChild("SaveTip").gameObject;
        // Must run after the lookups above, or the list would hold nulls.
        ButtonList();
    }

    public void ButtonSettingPlane(bool _isActive)
    {
        ButtonSetting.SetActive(_isActive);
    }

    /// <summary>
    /// Enabling twice does nothing while _event is set, so handlers are not added twice; disabling
    /// always runs and clears the flag.
    /// </summary>
    public IEnumerator ButtonSettingEvent(bool _eve)
    {
        if (_eve)
        {
            if (!_event)
            {
                InitialButtonSetting();
                _event = true;
                yield return new WaitForSeconds(0.3f);
                // A disable during the 0.3s wait clears _event, and the subscription is skipped.
                if (!_event) yield break;
                GameInputController.On_JoystickButtonDown += ButtonSetting.GetComponent<UIController>().HandleButtonDown;
                GameInputController.On_JoystickButtonUp += ButtonSetting.GetComponent<UIController>().HandleButtonUp;
                GameInputController.On_JoystickPad += ButtonSetting.GetComponent<UIController>().HandlePad;
                GameInputController.On_RemoteButtonDown += ButtonSetting.GetComponent<UIController>().RemotePad_ButtonDown;
                GameInputController.On_RemoteButtonUp += ButtonSetting.GetComponent<UIController>().RemotePad_ButtonUp;
            }
        }
        else
        {
            _event = false;
            GameInputController.On_JoystickButtonDown -= ButtonSetting.GetComponent<UIController>().HandleButtonDown;
            GameInputController.On_JoystickButtonUp -= ButtonSetting.GetComponent<UIController>().HandleButtonUp;
            GameInputController.On_JoystickPad -= ButtonSetting.GetComponent<UIController>().HandlePad;
            GameInputController.On_RemoteButtonDown -= ButtonSetting.GetComponent<UIController>().RemotePad_ButtonDown;
            GameInputController.On_RemoteButtonUp -= ButtonSetting.GetComponent<UIController>().RemotePad_ButtonUp;
        }
    }

    public void SaveTip(bool _isActive)
    {
        saveTip.SetActive(_isActive);
    }

    public void DontSaveTip(bool _isActive)
    {
        saveTip.SetActive(_isActive);
    }

    private void ButtonList()
    {
        button = new List<Text>();
        button.Add(buttonEmitBullet);
        button.Add(buttonUseItem);
        button.Add(buttonChangeWeapon);
        button.Add(buttonChangeItem);
    }

    public void InitialButtonSetting()
    {
        if (!_haveChangeButton)
        {
            Main.archiveMgr.ReadArchive();
        }
        for (int i = 0; i < button.Count; i++)
        {
            if (Main.archiveMgr.currArchive.settingArc.button[i].Length > 0)
            {
                // Subtracting 48 turns the seventh character, a digit, into its number: '4' gives
                // 4, shown as "L1". Empty slots are unbound and keep their current label.
                int index = Main.archiveMgr.currArchive.settingArc.button[i][6] - 48;
                ChangeButtonName(i, index);
            }
        }
    }

    /// <summary>
    /// Stores value in slot id, then clears every other slot holding the same value, so one button
    /// drives one action. Example: if slot 0 and the new slot 1 value match, slot 0 and its label
    /// are emptied and slot 1's label is refreshed. An empty value is stored but leaves slot id's
    /// label text unchanged.
    /// </summary>
    public void ChangeButtonSetting(int id, string value)
    {
        Main.archiveMgr.currArchive.settingArc.button[id] = value;
        _haveChangeButton = true;
        for (int i = 0; i < Main.archiveMgr.currArchive.settingArc.button.Count; i++)
        {
            if (i != id)
            {
                if (Main.archiveMgr.currArchive.settingArc.button[i] == value)
                {
                    Main.archiveMgr.currArchive.settingArc.button[i] = string.Empty;
                    button[i].text = string.Empty;
                }
            }
            else
            {
                if (value.Length > 0)
                {
                    int index = value[6] - 48;
                    ChangeButtonName(i, index);
                }
            }
        }
    }

    /// <summary>
    /// Indices 0–7 map to pad labels; any other index leaves the label as it was.
    /// </summary>
    private void ChangeButtonName(int num, int index)
    {
        switch (index)
        {
            case 0: button[num].text = "A"; break;
            case 1: button[num].text = "B"; break;
            case 2: button[num].text = "X"; break;
            case 3: button[num].text = "Y"; break;
            case 4: button[num].text = "L1"; break;
            case 5: button[num].text = "R1"; break;
            case 6: button[num].text = "L2"; break;
            case 7: button[num].text = "R2"; break;
        }
    }

    /// <summary>
    /// Shows the save tip, writes the archive and clears the unsaved flag, then after 3s hides the
    /// tip and this panel and reopens the settings plane with its input.
    /// </summary>
    public IEnumerator SaveButtonSetting()
    {
        SaveTip(true);
        Main.archiveMgr.SaveArchive();
        _haveChangeButton = false;
        yield return new WaitForSeconds(3f);
        SaveTip(false);
        ButtonSettingPlane(false);
        UIManager._instance.TransformSettingsPlane(true);
        UIManager._instance.SettingPlaneEvent(true);
    }

    /// <summary>
    /// Writes the defaults into slots 0–3 and sets the matching labels directly.
    /// </summary>
    public void ResetButtonSetting()
    {
        Main.archiveMgr.currArchive.settingArc.button[0] = AxisAndButton.A;
        Main.archiveMgr.currArchive.settingArc.button[1] = AxisAndButton.B;
        Main.archiveMgr.currArchive.settingArc.button[2] = AxisAndButton.L1;
        Main.archiveMgr.currArchive.settingArc.button[3] = AxisAndButton.R1;
        button[0].text = "A";
        button[1].text = "B";
        button[2].text = "L1";
        button[3].text = "R1";
    }
}
