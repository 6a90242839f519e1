/*
 * Drives the settings panel found under UIManager's UI root. Start looks up the panel and its
 * optional children once; each Show method quietly does nothing for a child that was not found,
 * but SettingPlane and ShowToggle need Settings itself. ButtonClick flips music or sound in the
 * current archive, passes the value to the sound control, saves the archive and redraws both
 * toggles, and opening the panel redraws them as well. The replay and reset dialogs are activated
 * here, while their input listening goes through UIController.ListenInputLater.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// The settings panel (music, sound, button setting, replay movie, reset game) and its two small
/// dialogs: the replay movie screen and the reset game question.
/// </summary>
public class SettingControl : MonoBehaviour
{
    public GameObject Settings;
    private GameObject resetGameButton;
    private GameObject replayMovieButton;
    private GameObject line;
    private GameObject replayMovie;
    private GameObject resetGameload;

    void Start()
    {
        // Until Start has run every field is null, so SettingPlane would throw and the Show
        // methods would do nothing; FindChild here searches only the direct children of the UI
        // root.
        Settings = UIManager._instance.UI.FindChild("Settings").gameObject;
        resetGameButton = Child(Settings.transform, "ResetGame");
        replayMovieButton = Child(Settings.transform, "ReplayMovie");
        line = Child(Settings.transform, "Line");
        replayMovie = Child(UIManager._instance.UI, "ReplayMovie");
        resetGameload = Child(UIManager._instance.UI, "ResetGameload");
    }

    static GameObject Child(Transform parent, string name)
    {
        Transform t = parent.FindChild(name);
        return t != null ? t.gameObject : null;
    }

    public GameObject GetResetGameButton()
    {
        return resetGameButton;
    }

    public GameObject GetReplayMovieButton()
    {
        return replayMovieButton;
    }

    public void ShowResetGameButton(bool _isActive)
    {
        if (resetGameButton != null) resetGameButton.SetActive(_isActive);
    }

    public void ShowReplayMovieButton(bool _isActive)
    {
        if (replayMovieButton != null) replayMovieButton.SetActive(_isActive);
    }

    public void ShowLine(bool _isActive)
    {
        if (line != null) line.SetActive(_isActive);
    }

    public void SettingPlane(bool _isActive)
    {
        Settings.SetActive(_isActive);
        if (_isActive) UpdateToggles();
    }

    /// <summary>
    /// This and the other Event methods only return the ListenInputLater coroutine; the caller has
    /// to start it.
    /// </summary>
    public IEnumerator SettingPlaneEvent(bool _eve)
    {
        return UIController.ListenInputLater(Settings, _eve);
    }

    /// <summary>
    /// Music and Sound buttons of the panel flip their setting, which is kept in the save.
    /// </summary>
    public bool ButtonClick(ButtonData bd)
    {
        // The archive is changed in place and saved only for the Music or Sound buttons; any other
        // name returns false without saving anything.
        SettingArchive arc = Main.archiveMgr.currArchive.settingArc;
        if (bd.name == "Music")
        {
            arc.music = !arc.music;
            Main.soundControl.musicToggle = arc.music;
            // When music is turned on, PlayMusic gets true only while LevelController.LevelStart
            // is false.
            if (arc.music) Main.soundControl.PlayMusic(!LevelController.LevelStart);
            else Main.soundControl.StopMusic();
        }
        else if (bd.name == "Sound")
        {
            arc.sound = !arc.sound;
            Main.soundControl.soundToggle = arc.sound;
        }
        else
        {
            return false;
        }
        Main.archiveMgr.SaveArchive();
        UpdateToggles();
        return true;
    }

    private void UpdateToggles()
    {
        ShowToggle("Music", Main.archiveMgr.currArchive.settingArc.music);
        ShowToggle("Sound", Main.archiveMgr.currArchive.settingArc.sound);
    }

    // A toggle button shows "On" or "Off" children, and its Text (if any) says which.
    private void ShowToggle(string name, bool on)
    {
        // The Text updated is the first one under the button, the button included, and only if it
        // is named State; a differently named Text that comes first means the label is never
        // changed.
        GameObject go = Child(Settings.transform, name);
        if (go == null) return;
        GameObject onGo = Child(go.transform, "On");
        GameObject offGo = Child(go.transform, "Off");
        if (onGo != null) onGo.SetActive(on);
        if (offGo != null) offGo.SetActive(!on);
        Text state = go.GetComponentInChildren<Text>();
        if (state != null && state.name == "State") state.text = on ? "On" : "Off";
    }

    /// <summary>
    /// Plays the intro movie again (the replay screen covers the menu meanwhile), then goes back
    /// to the settings panel.
    /// </summary>
    public IEnumerator ReplayMoviePlane(bool _isActive)
    {
        // With false only the replay screen is hidden; the settings panel comes back only on the
        // true path, after playback.
        if (replayMovie != null) replayMovie.SetActive(_isActive);
        if (_isActive)
        {
            // Handheld.PlayFullScreenMovie pauses the app until the movie ends or input cancels
            // it, as CancelOnInput allows; after that the code waits one frame and restores the
            // settings panel through UIManager.
            yield return Handheld.PlayFullScreenMovie("Movie1.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
            yield return null;
            if (replayMovie != null) replayMovie.SetActive(false);
            UIManager._instance.ReplayMoviePlaneEvent(false);
            UIManager._instance.TransformSettingsPlane(true);
            UIManager._instance.SettingPlaneEvent(true);
        }
    }

    public IEnumerator ReplayMovieEvent(bool _eve)
    {
        return UIController.ListenInputLater(replayMovie, _eve);
    }

    public void ResetGameloadPlane(bool _isActive)
    {
        if (resetGameload != null) resetGameload.SetActive(_isActive);
    }

    public IEnumerator ResetGameloadEvent(bool _eve)
    {
        return UIController.ListenInputLater(resetGameload, _eve);
    }
}
