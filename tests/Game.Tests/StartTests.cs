/*
 * Boots the game through Boot, then checks the state that startup leaves behind. The first start
 * should write a fresh save seeded from player config 1 and show only the start-game button. Later
 * starts should read the save back and show the continue button instead. A daily login reward
 * should be shown and paid once per day before the course screen opens.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstStartBuildsFreshSaveAndShowsStartGame()
    {
        using var boot = new Boot().Start();
        Assert.Empty(Engine.Errors);
        // Every table read from its bundle is still alive once the bundle is unloaded.
        Assert.All(typeof(DataLoader).GetFields().Where(f => typeof(ScriptableObject).IsAssignableFrom(f.FieldType)),
            f => Assert.True((ScriptableObject)f.GetValue(Main.dataLoader) != null, f.Name));
        Assert.True(File.Exists(Path.Combine(boot.SaveDir, "UserData.save")));

        Archive arc = Main.archiveMgr.currArchive;
        PlayerConfig player = Main.dataLoader.playerData.getPlayerConfigById(1);
        Assert.Equal(player.gold, arc.gameArc.gold);
        Assert.Equal(player.diamond, arc.gameArc.diamond);
        Assert.True(arc.gameArc._firstLogin);
        // On a fresh save, only the first stage of the first level is unlocked.
        Assert.False(arc.levelArc.levelScores[0].stageScores[0].isLock);
        Assert.True(arc.levelArc.levelScores[0].stageScores[1].isLock);

        Assert.NotNull(GameObject.Find("UI/GameStart/StartGame"));
        Assert.Null(GameObject.Find("UI/GameStart/ContinueGame"));
    }

    [Fact]
    public void SecondStartReadsTheSaveBack()
    {
        using var boot = new Boot().Start();
        Main.archiveMgr.currArchive.gameArc.gold = 4321;
        Main.archiveMgr.currArchive.gameArc._continueGame = true;
        Main.archiveMgr.currArchive.settingArc.music = false;
        Main.archiveMgr.SaveArchive();

        // Starting the same Boot again re-runs startup against the save written just above.
        boot.Start();
        Assert.Equal(4321, Main.archiveMgr.currArchive.gameArc.gold);
        Assert.False(Main.soundControl.musicToggle);
        Assert.NotNull(GameObject.Find("UI/GameStart/ContinueGame"));
        Assert.Null(GameObject.Find("UI/GameStart/StartGame"));
    }

    [Fact]
    public void ANewDayGivesThatDaysLoginRewardOnceWhenTheCourseOpens()
    {
        using var boot = new Boot().Start(loginRewardGiven: false);
        StageTests.Key((KeyCode)10);
        Assert.Equal("Day 1 login reward: 100 gold, 0 crystals, 0 diamonds", StageTests.Label("UI/LoginReward/Message"));
        Assert.False(StageTests.Shown("UI/Course"));
        // The second press dismisses the reward message and moves on to the course screen.
        StageTests.Key((KeyCode)10);
        Assert.True(StageTests.Shown("UI/Course/Play/selectedButton"));

        boot.Start(loginRewardGiven: false);
        StageTests.Key((KeyCode)10);
        Assert.False(StageTests.Shown("UI/LoginReward"));
        // 1100 is the gold after the day 1 reward of 100. A repeat start on the same day pays
        // nothing more.
        Assert.Equal(1100, Main.archiveMgr.currArchive.gameArc.gold);

        boot.Start(loginRewardGiven: false);
        // Backdating the reward date by a day makes a reward due again, now as day 2.
        Main.archiveMgr.currArchive.gameArc.loginRewardDate = System.DateTime.Now.Date.AddDays(-1);
        StageTests.Key((KeyCode)10);
        Assert.Equal("Day 2 login reward: 200 gold, 0 crystals, 0 diamonds", StageTests.Label("UI/LoginReward/Message"));
        // 1300 is 1100 plus the 200 day 2 reward.
        Assert.Equal(1300, Main.archiveMgr.currArchive.gameArc.gold);
    }
}
