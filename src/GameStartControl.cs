/*
 * Drives the start panel found under the UI manager's root, whose children Start caches for the
 * other methods to use. GameStartPlane can show the loading plane and play the intro movie before
 * toggling the panel, then shows Start or Continue depending on the current archive's continue
 * flag. GameStartEvent attaches or detaches the panel's UIController from the joystick and remote
 * events. The tutorial and reset-load overlays are toggled on their own.
 */
using UnityEngine;
using System.Collections;

public class GameStartControl : MonoBehaviour {

    public GameObject gameStart;
    public UIController gsUIc;

    GameObject StartGame;
    GameObject ContinueGame;
    GameObject resetGameLoad;
    /// <summary>
    /// Stays true from a subscribe request until a detach call, so repeated true calls never add
    /// the handlers twice.
    /// </summary>
    private bool _event = false;
    public GameObject tutorialBlank;

    void Start () 
    {
        // If a named child is missing, FindChild returns null and the .gameObject access throws.
        gameStart = UIManager._instance.UI.FindChild("GameStart").gameObject;
        gsUIc = gameStart.GetComponent<UIController>();

        tutorialBlank = gameStart.transform.FindChild("TutorialBlank").gameObject;

        StartGame = gameStart.transform.FindChild("StartGame").gameObject;
        ContinueGame = gameStart.transform.FindChild("ContinueGame").gameObject;

        resetGameLoad = gameStart.transform.FindChild("ResetGameLoad").gameObject;
    }

    public IEnumerator GameStartPlane(bool _isActive, bool _delay) 
    {
        if(_delay)
        {
            UIManager._instance.TransformLoadingPlane(true, false, false);
            // Any input skips the movie, and the extra yield waits one frame before the panel is
            // toggled.
            yield return Handheld.PlayFullScreenMovie("Movie1.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
            yield return null;
        }

        gameStart.SetActive(_isActive);

        if(_isActive)
        {
            CheckStartGameOrContinueGame();
        }
    }

    public IEnumerator GameStartEvent(bool _eve)
    {
        if(_eve)
        {
            if(!_event)
            {
                _event = true;
                yield return new WaitForSeconds(.3f);
                // A detach call during the 0.3 s wait clears _event, and this check then drops the
                // subscription.
                if (!_event) yield break;
                GameInputController.On_JoystickButtonDown += new GameInputController.JoystickButtonDown(gsUIc.HandleButtonDown);
                GameInputController.On_JoystickButtonUp += new GameInputController.JoystickButtonUp(gsUIc.HandleButtonUp);
                GameInputController.On_JoystickPad += new GameInputController.JoystickPad(gsUIc.HandlePad);

                GameInputController.On_RemoteButtonDown += new GameInputController.RemoteButtonDown(gsUIc.RemotePad_ButtonDown);
                GameInputController.On_RemoteButtonUp += new GameInputController.RemoteButtonUp(gsUIc.RemotePad_ButtonUp);
            }
        }
        else
        {
            _event = false;
            // Removing with a new delegate works because delegate equality compares target and
            // method, and removing when nothing is attached leaves the event unchanged.
            GameInputController.On_JoystickButtonDown -= new GameInputController.JoystickButtonDown(gsUIc.HandleButtonDown);
            GameInputController.On_JoystickButtonUp -= new GameInputController.JoystickButtonUp(gsUIc.HandleButtonUp);
            GameInputController.On_JoystickPad -= new GameInputController.JoystickPad(gsUIc.HandlePad);

            GameInputController.On_RemoteButtonDown -= new GameInputController.RemoteButtonDown(gsUIc.RemotePad_ButtonDown);
            GameInputController.On_RemoteButtonUp -= new GameInputController.RemoteButtonUp(gsUIc.RemotePad_ButtonUp);
        }
    }

    public void TutorialPlane(bool _isActive)
    {
        tutorialBlank.SetActive (_isActive);
    }

    public void CheckStartGameOrContinueGame()
    {
        // Afterwards exactly one of the two buttons is active, and in both branches the button
        // data is rebuilt after that change.
        if (Main.archiveMgr.currArchive.gameArc._continueGame)
        {
            ContinueGame.SetActive(true);
            StartGame.SetActive(false);
            gameStart.GetComponent<UIController>().GetButtonDataList();
            gameStart.GetComponent<UIController>().GetMaxButtonData();
        }
        else
        {
            ContinueGame.SetActive(false);
            StartGame.SetActive(true);
            gameStart.GetComponent<UIController>().GetButtonDataList();
            gameStart.GetComponent<UIController>().GetMaxButtonData();
        }
    }
    public void CompleteResetGameLoad(bool _isActive)
    {
        resetGameLoad.SetActive(_isActive);
    }
    public IEnumerator CompleteResetAndStartGame()
    {
        // Run through StartCoroutine, this hides the reset-load overlay two seconds later.
        yield return new WaitForSeconds(2f);
        CompleteResetGameLoad(false);
    }
}
