/*
 * Finds the GameMode scene object in Start, toggles it, and attaches or detaches that object's
 * UIController handlers on GameInputController's joystick button and pad events. GameModeEvent is
 * a coroutine, so it runs only through StartCoroutine, and Start must have run first.
 */
using UnityEngine;
using System.Collections;

public class GameModeControl : MonoBehaviour {

    // Use this for initialization
    GameObject gameMode;
    bool _event = false;

    void Start () {
        gameMode = GameObject.Find("GameMode");
	
	}


   public void GameModePlane(bool _isActive)
    {
        gameMode.SetActive(_isActive);
    }
    /*事件注册注销*/
    //gameMode界面注册事件
    public IEnumerator GameModeEvent(bool _eve)
    {
        if (_eve)
        {
            if (!_event)
            {
                _event = true;
                // The flag is set before the wait, so a second true call during it subscribes
                // nothing. The re-check below drops the subscription if a false call arrived
                // within the half second.
                yield return new WaitForSeconds(0.5f);
                if (!_event) yield break;
                GameInputController.On_JoystickButtonDown += gameMode.GetComponent<UIController>().HandleButtonDown;
                GameInputController.On_JoystickPad += gameMode.GetComponent<UIController>().HandlePad; 
            }
        }
        else
        {
            _event = false;
            GameInputController.On_JoystickButtonDown -= gameMode.GetComponent<UIController>().HandleButtonDown;
            GameInputController.On_JoystickPad -= gameMode.GetComponent<UIController>().HandlePad; 
        }
    }
}
