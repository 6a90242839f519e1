using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstStartBuildsFreshSaveAndShowsStartGame()
    {
        using var boot = new Boot().Start();
        Assert.Empty(Engine.Errors);
        Assert.True(File.Exists(Path.Combine(boot.SaveDir, "UserData.save")));

        Archive arc = Main.archiveMgr.currArchive;
        PlayerConfig player = Main.dataLoader.playerData.getPlayerConfigById(1);
        Assert.Equal(player.gold, arc.gameArc.gold);
        Assert.Equal(player.diamond, arc.gameArc.diamond);
        Assert.True(arc.gameArc._firstLogin);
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

        boot.Start();
        Assert.Equal(4321, Main.archiveMgr.currArchive.gameArc.gold);
        Assert.False(Main.soundControl.musicToggle);
        Assert.NotNull(GameObject.Find("UI/GameStart/ContinueGame"));
        Assert.Null(GameObject.Find("UI/GameStart/StartGame"));
    }
}
