/*
 * Shows the Course panel and routes controller input to it. CheckGoIntoCourse reads the archive's
 * _passCourse flag. If it is not set, the panel opens at once with its input enabled; otherwise
 * the game-start plane opens instead. CourseEvent hooks the panel's UIController to
 * GameInputController after 0.3s and unhooks it on false. CoursePlane toggles the panel,
 * optionally after a loading plane and a 2s wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CourseControl : MonoBehaviour
{
    private GameObject Course;
    private bool _event;

    void Start()
    {
        Course = UIManager._instance.UI.FindChild("Course").gameObject;
    }

    /// <summary>
    /// With _delay, it adds one to the count of the first archive item and opens the loading plane
    /// before the wait. Without _delay, it waits one frame before toggling.
    /// </summary>
    public IEnumerator CoursePlane(bool _isActive, bool _delay)
    {
        if (_delay)
        {
            Main.archiveMgr.currArchive.itemArc.items[0].count++;
            UIManager._instance.TransformLoadingPlane(true, false, true);
            yield return new WaitForSeconds(2f);
            Course.SetActive(_isActive);
        }
        else
        {
            yield return null;
            Course.SetActive(_isActive);
        }
    }

    /// <summary>
    /// Repeat enables are ignored while _event is set; a disable during the 0.3s wait clears it, so
    /// the pending enable skips subscribing.
    /// </summary>
    public IEnumerator CourseEvent(bool _eve)
    {
        if (_eve)
        {
            if (!_event)
            {
                _event = true;
                yield return new WaitForSeconds(0.3f);
                if (!_event) yield break;
                GameInputController.On_JoystickPad += Course.GetComponent<UIController>().HandlePad;
                GameInputController.On_JoystickButtonDown += Course.GetComponent<UIController>().HandleButtonDown;
                GameInputController.On_JoystickButtonUp += Course.GetComponent<UIController>().HandleButtonUp;
                GameInputController.On_RemoteButtonDown += Course.GetComponent<UIController>().RemotePad_ButtonDown;
                GameInputController.On_RemoteButtonUp += Course.GetComponent<UIController>().RemotePad_ButtonUp;
            }
        }
        else
        {
            _event = false;
            GameInputController.On_JoystickPad -= Course.GetComponent<UIController>().HandlePad;
            GameInputController.On_JoystickButtonDown -= Course.GetComponent<UIController>().HandleButtonDown;
            GameInputController.On_JoystickButtonUp -= Course.GetComponent<UIController>().HandleButtonUp;
            GameInputController.On_RemoteButtonDown -= Course.GetComponent<UIController>().RemotePad_ButtonDown;
            GameInputController.On_RemoteButtonUp -= Course.GetComponent<UIController>().RemotePad_ButtonUp;
        }
    }

    /// <summary>
    /// The course path turns off tutorial item use and calls SaveArchiveIntoVariable on the login
    /// reward.
    /// </summary>
    public void CheckGoIntoCourse()
    {
        if (!Main.archiveMgr.currArchive.gameArc._passCourse)
        {
            StartCoroutine(CoursePlane(true, false));
            StartCoroutine(CourseEvent(true));
            MainUI.tutorial.CanUseItem = false;
            MainUI.loginReward.SaveArchiveIntoVariable();
        }
        else
        {
            UIManager._instance.TransformGameStartPlane(true, false);
            UIManager._instance.GameStartPlaneEvent(true);
        }
    }
}
