/*
 * Shows or hides the DontSaveButtonSetting panel and connects its UIController to
 * GameInputController's joystick and remote events. Enabling waits 0.3s before subscribing, and a
 * disable call in that window cancels the pending subscription through the shared _event flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class DontSaveButtonSettingControl : MonoBehaviour
{
    private GameObject dontSaveButtonSetting;

    /// <summary>
    /// True from the start of an enable until the next disable; it blocks duplicate subscriptions.
    /// </summary>
    private bool _event;

    void Start()
    {
        dontSaveButtonSetting = UIManager._instance.UI.FindChild("DontSaveButtonSetting").gameObject;
    }

    public void DontSaveButtonSettingsPlane(bool _isActive)
    {
        dontSaveButtonSetting.SetActive(_isActive);
    }

    public IEnumerator DontSaveButtonSettingsEvent(bool _eve)
    {
        if (_eve)
        {
            if (!_event)
            {
                _event = true;
                // The recheck after the wait lets a disable issued during the delay stop the
                // subscription.
                yield return new WaitForSeconds(0.3f);
                if (!_event) yield break;
                GameInputController.On_JoystickButtonDown += dontSaveButtonSetting.GetComponent<UIController>().HandleButtonDown;
                GameInputController.On_JoystickButtonUp += dontSaveButtonSetting.GetComponent<UIController>().HandleButtonUp;
                GameInputController.On_JoystickPad += dontSaveButtonSetting.GetComponent<UIController>().HandlePad;
                GameInputController.On_RemoteButtonDown += dontSaveButtonSetting.GetComponent<UIController>().RemotePad_ButtonDown;
                GameInputController.On_RemoteButtonUp += dontSaveButtonSetting.GetComponent<UIController>().RemotePad_ButtonUp;
            }
        }
        else
        {
            _event = false;
            GameInputController.On_JoystickButtonDown -= dontSaveButtonSetting.GetComponent<UIController>().HandleButtonDown;
            GameInputController.On_JoystickButtonUp -= dontSaveButtonSetting.GetComponent<UIController>().HandleButtonUp;
            GameInputController.On_JoystickPad -= dontSaveButtonSetting.GetComponent<UIController>().HandlePad;
            GameInputController.On_RemoteButtonDown -= dontSaveButtonSetting.GetComponent<UIController>().RemotePad_ButtonDown;
            GameInputController.On_RemoteButtonUp -= dontSaveButtonSetting.GetComponent<UIController>().RemotePad_ButtonUp;
        }
    }
}
