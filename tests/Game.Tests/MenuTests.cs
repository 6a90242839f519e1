/*
 * Drives the menu screens through the simulated host input, by remote keys, pad buttons or stick
 * pushes, and checks which panels and highlighted buttons are active, which sounds played and what
 * the save holds. Each helper presses, releases and then advances engine time, so every later step
 * meets a menu that is past its input delay. Tests that restart the game call Start on the same
 * boot again, and state kept across that restart is read back from Main.archiveMgr or
 * Main.soundControl.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The menus (title, course, settings, button remapping, languages, debug overlay) driven with
/// the remote's keys or a pad's stick and buttons, as the host drives them.
/// </summary>
public class MenuTests
{
    /// <summary>
    /// Starts a new boot, or restarts the one passed in, then names one joystick and sends
    /// AndroidUpdateJoy with "0-" so the input control takes it as a pad. Passing the existing boot
    /// is how a test reloads the save and has the pad reconnected.
    /// </summary>
    static Boot PadBoot(Boot boot = null)
    {
        boot = (boot ?? new Boot()).Start();
        Input.SetJoystickNames("pad1");
        Main.inputControl.gameObject.SendMessage("AndroidUpdateJoy", "0-");
        return boot;
    }

    /// <summary>
    /// Holds the button down for exactly one step so the press is seen once, then waits half a
    /// second.
    /// </summary>
    static void Button(string b)
    {
        Input.SetButton(b, true); Engine.Step();
        Input.SetButton(b, false); Engine.Run(0.5f);
    }

    // One push of the stick, then the pad's repeat delay runs out.
    static void Stick(float y)
    {
        Input.SetAxis("axisY0", y); Engine.Step();
        Input.SetAxis("axisY0", 0); Engine.Run(0.6f);
    }

    /// <summary>
    /// Gives a remote key through the boot, then waits half a second so the next key is not
    /// swallowed by the menu's input delay.
    /// </summary>
    static void Key(Boot boot, KeyCode key)
    {
        boot.Press(key); Engine.Run(0.5f);
    }

    /// <summary>
    /// GameObject.Find returns only active objects, so a "selectedButton" child found under a
    /// button means the highlight is on that button.
    /// </summary>
    static bool Shown(string path) => GameObject.Find(path) != null;
    /// <summary>
    /// Throws when the object is inactive or missing, so a hidden label fails the test instead of
    /// comparing as empty.
    /// </summary>
    static string Label(string path) => GameObject.Find(path).GetComponent<Text>().text;
    /// <summary>
    /// Counts every play of the named sound since the boot started, so repeated moves add up.
    /// </summary>
    static int Sounds(string name) => Engine.SoundsPlayed.Count(s => s == name);

    [Fact]
    public void RemoteMovesConfirmsAndGoesBack()
    {
        using var boot = new Boot().Start();
        Key(boot, KeyCode.UpArrow);
        Assert.True(Shown("UI/GameStart/Settings/selectedButton"));
        Assert.Equal(1, Sounds("ButtonMoveAudio"));
        // Key 10 confirms the highlighted button, so Settings opens and the title panel closes.
        Key(boot, (KeyCode)10);
        Assert.True(Shown("UI/Settings/Music"));
        Assert.False(Shown("UI/GameStart"));
        // Escape backs out of Settings, and Settings stays the title's selection, as the Down
        // after the unplug shows.
        Key(boot, KeyCode.Escape);
        Assert.True(Shown("UI/GameStart/StartGame"));

        // Two pads join the remote, then both are unplugged: the remote moves the selection again.
        Input.SetJoystickNames("remote", "pad1", "pad2");
        Main.inputControl.gameObject.SendMessage("AndroidUpdateJoy", "0-1-");
        Main.inputControl.gameObject.SendMessage("AndroidUpdateJoy", "");
        // Settings was still selected, so one Down lands on StartGame.
        Key(boot, KeyCode.DownArrow);
        Assert.True(Shown("UI/GameStart/StartGame/selectedButton"));
    }

    [Fact]
    public void PadSkipsCourseOpensChaptersAndLockedChapterPlaysError()
    {
        using var boot = PadBoot();
        // On a fresh save, Start Game opens the course screen first.
        Button("Button0");
        Assert.True(Shown("UI/Course/Play/selectedButton"));
        // Down then confirm takes the option below Play, which returns to the title with Continue
        // Game.
        Stick(-1);
        Button("Button0");
        Assert.True(Shown("UI/GameStart/ContinueGame"));
        // Continue opens the chapter list. The second chapter is locked, so confirming it plays
        // the error sound and leaves it highlighted.
        Button("Button0");
        Stick(-1);
        Button("Button0");
        Assert.Contains("ErrorAudio", Engine.SoundsPlayed);
        Assert.True(Shown("UI/Levels/Level2/selectedButton"));
        // Button1 backs out of the chapter list.
        Button("Button1");
        Assert.True(Shown("UI/GameStart/ContinueGame"));
    }

    [Fact]
    public void PadRepeatsAHeldDirectionOnlyAfterItsDelay()
    {
        using var boot = PadBoot();
        // The stick stays held through the whole test, so this checks the automatic repeat rather
        // than separate pushes.
        Input.SetAxis("axisY0", -1);
        // For the first Pad_CD_Time seconds only the move made at the push happens.
        Engine.Run(InputParam.Pad_CD_Time);
        Assert.Equal(1, Sounds("ButtonMoveAudio"));
        // Just after the delay a second move comes, and two moves down from StartGame reach Shop.
        Engine.Run(0.1f);
        Assert.Equal(2, Sounds("ButtonMoveAudio"));
        Assert.True(Shown("UI/GameStart/Shop/selectedButton"));
    }

    [Fact]
    public void PlayingTheCourseGrantsAnItemAndStartsTheTutorialStage()
    {
        using var boot = new Boot().Start();
        int items = Main.archiveMgr.currArchive.itemArc.items[0].count;
        // The first key opens the course screen. The second is pressed without waiting, so the
        // item grant and the loading panel are checked in the same frame.
        Key(boot, (KeyCode)10);
        boot.Press((KeyCode)10);
        Assert.Equal(items + 1, Main.archiveMgr.currArchive.itemArc.items[0].count);
        Assert.True(Shown("UI/Loading"));
        // Six seconds covers loading and the tutorial stage's start.
        Engine.Run(6f);
        try
        {
            Assert.True(LevelController.LevelStart);
            Assert.True(Shown("UI/Tutorial/0"));
            Assert.False(Main.archiveMgr.currArchive.gameArc._passCourse);
        }
        finally { LevelController.LevelStart = false; }
    }

    [Fact]
    public void MusicAndSoundTogglesAreKeptAcrossARestart()
    {
        using var boot = new Boot().Start();
        // Up to Settings, confirm to open it with Music highlighted, confirm to switch Music off,
        // Down to Sound, confirm to switch Sound off.
        Key(boot, KeyCode.UpArrow);
        Key(boot, (KeyCode)10);
        Key(boot, (KeyCode)10);
        Key(boot, KeyCode.DownArrow);
        Key(boot, (KeyCode)10);
        Assert.True(Shown("UI/Settings/Music/Off"));
        Assert.True(Shown("UI/Settings/Sound/Off"));
        // Restarting reloads the settings from the save, and both toggles must come back off.
        boot.Start();
        Assert.False(Main.soundControl.musicToggle);
        Assert.False(Main.soundControl.soundToggle);
    }

    [Fact]
    public void ReplayMovieCoversTheMenuThenSettingsComeBack()
    {
        using var boot = new Boot().Start();
        // Two Ups from Music move through ResetGame to ReplayMovie.
        Key(boot, KeyCode.UpArrow);
        Key(boot, (KeyCode)10);
        Key(boot, KeyCode.UpArrow);
        Key(boot, KeyCode.UpArrow);
        // Pressed without waiting, so the movie panel is checked while it still covers the menu.
        boot.Press((KeyCode)10);
        Assert.True(Shown("UI/ReplayMovie"));
        Engine.Run(0.5f);
        Assert.False(Shown("UI/ReplayMovie"));
        Assert.True(Shown("UI/Settings/ReplayMovie/selectedButton"));
    }

    [Fact]
    public void ResetGameAsksThenTheSaveIsFreshAgain()
    {
        using var boot = new Boot().Start();
        // Start Game then skip the course, which sets _continueGame in the save.
        Key(boot, (KeyCode)10);
        Key(boot, KeyCode.DownArrow);
        Key(boot, (KeyCode)10);
        Assert.True(Main.archiveMgr.currArchive.gameArc._continueGame);
        // Up to Settings and open it, then Up to ResetGame and confirm. The dialog that opens
        // highlights No.
        Key(boot, KeyCode.UpArrow);
        Key(boot, (KeyCode)10);
        Key(boot, KeyCode.UpArrow);
        Key(boot, (KeyCode)10);
        Assert.True(Shown("UI/ResetGameload/No/selectedButton"));
        // Down moves to the other choice, and confirming it resets the save and returns to the
        // title.
        Key(boot, KeyCode.DownArrow);
        Key(boot, (KeyCode)10);
        Assert.True(Shown("UI/GameStart/StartGame"));
        Assert.True(Shown("UI/GameStart/ResetGameLoad"));
        Assert.False(Main.archiveMgr.currArchive.gameArc._continueGame);
        Assert.False(Main.archiveMgr.currArchive.gameArc._passCourse);
    }

    [Fact]
    public void SettingsFromThePausePanelHideResetAndReplayAndBackReturnsToIt()
    {
        using var boot = StageTests.Stage(1);
        // Menu opens the pause panel, and Up then confirm opens Settings from there.
        StageTests.Key(KeyCode.Menu);
        StageTests.Key(KeyCode.UpArrow);
        StageTests.Key((KeyCode)10);
        Assert.True(Shown("UI/Settings/Music/selectedButton"));
        Assert.False(Shown("UI/Settings/ResetGame"));
        Assert.False(Shown("UI/Settings/ReplayMovie"));
        Assert.False(Shown("UI/Fighting/StopPlane"));
        // Confirm switches Music off before going back, which is why the fight music is silent
        // after the resume.
        StageTests.Key((KeyCode)10);
        StageTests.Key(KeyCode.Escape);
        Assert.False(Shown("UI/Settings"));
        Assert.True(Shown("UI/Fighting/StopPlane/Settings/selectedButton"));
        // A second Menu leaves the pause panel and starts the countdown. After three seconds the
        // game is no longer paused.
        StageTests.Key(KeyCode.Menu);
        Assert.True(Shown("UI/Fighting/DaoShu/3"));
        Engine.Run(3f);
        Assert.False(Main.timeMgr._pauseGame);
        Assert.False(GameObject.Find("AudioParent/FightMusic").GetComponent<AudioSource>().isPlaying);
    }

    // Title > Settings > Button Setting with the pad.
    static void OpenButtonSetting()
    {
        // Up to Settings and open it, then two Downs from Music (Sound, then the button setting
        // row) and confirm.
        Stick(1);
        Button("Button0");
        Stick(-1);
        Stick(-1);
        Button("Button0");
    }

    [Fact]
    public void PadRemapClearsTheDuplicateAndSaveKeepsIt()
    {
        using var boot = PadBoot();
        OpenButtonSetting();
        Assert.Equal("A", Label("UI/ButtonSetting/buttonEmitBullet"));
        // Pressing Button1 on the first row binds it there. UseItem already had Button1, so its
        // label is cleared rather than two rows sharing one button.
        Button("Button1");
        Assert.Equal("B", Label("UI/ButtonSetting/buttonEmitBullet"));
        Assert.Equal("", Label("UI/ButtonSetting/buttonUseItem"));
        // Four Downs from the first row reach Save. Confirming shows the save tip, and after three
        // seconds Settings is shown again.
        for (int i = 0; i < 4; i++) Stick(-1);
        Button("Button0");
        Assert.True(Shown("UI/ButtonSetting/SaveTip"));
        Engine.Run(3f);
        Assert.True(Shown("UI/Settings/Music"));
        // After the restart the save holds button names while the screen shows pad labels: Button0
        // as "A", Button1 as "B", Button4 as "L1", Button5 as "R1", so "Button1" with an empty
        // slot is the remap just made.
        PadBoot(boot);
        Assert.Equal(new[] { "Button1", "", "Button4", "Button5" }, Main.archiveMgr.currArchive.settingArc.button);
    }

    [Fact]
    public void LeavingUnsavedRemapAsksAndTheSaveIsUnchanged()
    {
        using var boot = PadBoot();
        OpenButtonSetting();
        // Binding Button2 leaves an unsaved change, so Escape asks before leaving and highlights
        // KeepEditing.
        Button("Button2");
        Key(boot, KeyCode.Escape);
        Assert.True(Shown("UI/DontSaveButtonSetting/KeepEditing/selectedButton"));
        // Down then confirm takes the other choice and leaves without saving. Settings keeps the
        // row selected, so Button0 reopens the button setting, which shows "A" again.
        Stick(-1);
        Button("Button0");
        Assert.True(Shown("UI/Settings/Music"));
        Button("Button0");
        Assert.Equal("A", Label("UI/ButtonSetting/buttonEmitBullet"));
    }

    [Fact]
    public void BackOnAnUnchangedRowLeavesAndResetGivesTheDefaults()
    {
        using var boot = PadBoot();
        OpenButtonSetting();
        // With nothing changed, Escape leaves at once with no question.
        Key(boot, KeyCode.Escape);
        Assert.True(Shown("UI/Settings/Music"));
        Assert.False(Shown("UI/ButtonSetting"));
        Button("Button0");
        // Button3 shows as "Y".
        Button("Button3");
        Assert.Equal("Y", Label("UI/ButtonSetting/buttonEmitBullet"));
        // One step up from the first row reaches the button that restores the defaults, and
        // confirming it sets all four rows back.
        Stick(1);
        Button("Button0");
        Assert.Equal(new[] { "A", "B", "L1", "R1" }, new[] { "EmitBullet", "UseItem", "ChangeWeapon", "ChangeItem" }.Select(n => Label("UI/ButtonSetting/button" + n)));
    }

    [Fact]
    public void TheTitleClosedDuringItsInputDelayTakesNoInputAndReopensOnce()
    {
        using var boot = new Boot().Start();
        // Close, open, close in the same frame. The open's input hook must not stay active once
        // the last call has closed the panel.
        UIManager._instance.GameStartPlaneEvent(false);
        UIManager._instance.GameStartPlaneEvent(true);
        UIManager._instance.GameStartPlaneEvent(false);
        Engine.Run(1f);
        Key(boot, KeyCode.UpArrow);
        Assert.Equal(0, Sounds("ButtonMoveAudio"));
        // After one reopen, one Up gives exactly one move and one sound, so input is hooked only
        // once.
        UIManager._instance.GameStartPlaneEvent(true);
        Engine.Run(1f);
        Key(boot, KeyCode.UpArrow);
        Assert.True(Shown("UI/GameStart/Settings/selectedButton"));
        Assert.Equal(1, Sounds("ButtonMoveAudio"));
    }

    [Fact]
    public void StageSelectLocalizationLeavesTheChapterNameImage()
    {
        using var boot = StageTests.Select();
        // Relocalizing the stage select must keep the chapter name picture, checked by its texture
        // name.
        MainUI.levelInformation.LocalLanguageLabel();
        Assert.Equal("Level1b", GameObject.Find("UI/LevelInformation/InformationPicture/levelName").GetComponent<RawImage>().texture.name);
    }

    [Fact]
    public void LabelsComeFromLanguagesAndAMissingKeyShowsTheKey()
    {
        using var boot = new Boot().Start();
        Assert.Equal("Start Game", Label("UI/GameStart/StartGame"));
        Assert.Equal("More Chapters: Locked", Main.LanguageMgr.Localize("ChapterLocked"));
        // A key missing from the language table comes back unchanged.
        Assert.Equal("NoSuchKey", Main.LanguageMgr.Localize("NoSuchKey"));
    }

    [Fact]
    public void DebugOverlayShowsItsMessagesOnlyWhileOpen()
    {
        using var boot = PadBoot();
        // The overlay prints what the menus log, and the Escape adds a "gui:" message. Once it is
        // closed, Engine.Show lists none of them.
        Engine.UnitySendMessage("Debug", "OpenCloseDebug", "true");
        Key(boot, KeyCode.Escape);
        Assert.Contains("gui: 返回", Engine.Show());
        Engine.UnitySendMessage("Debug", "OpenCloseDebug", "false");
        Assert.DoesNotContain("gui:", Engine.Show());
    }
}
