using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 游戏存档 
/// </summary>
public class ArchiveManager : MonoBehaviour
{
    public Archive currArchive;

    private string ArchiveName = "UserData.save";
    private BinarySaver BS = new BinarySaver();

    public void SaveArchive()
    {
        //可以存储在任何平台下，只是存储的路径不同而已。
        string path = Application.persistentDataPath + "/" + ArchiveName;

        if (currArchive != null)
        {
            BS.SerializeObject(currArchive, path);
        }
    }

    public Archive ReadArchive()
    {
        string path = Application.persistentDataPath + "/" + ArchiveName;

        //如果存在存档
        if (BS.hasFile(path))
        {
#if UNITY_EDITOR
#elif UNITY_ANDROID
                Main.platStat.PlayerLogin();
#endif

            currArchive = BS.DeserializeObject(path);

            return currArchive;
        }

        Main.platStat.ActivateGame();
        ResetGameArchive();

        return null;
    }

    public void HeHe(string path)
    {
        currArchive = BS.DeserializeObject(path);
        ResetGameArchive();
    }

    /// <summary>
    /// 玩家存档 游戏初始化时 没有存储数据调用该方法
    /// 需要重置存档时调用该方法
    /// </summary>
    public void ResetGameArchive()
    {
        PlayerConfig playerConfig = Main.dataLoader.playerData.getPlayerConfigById(1);

        string path = Application.persistentDataPath + "/" + ArchiveName;

        int diamond = 0;

        //如果不存在存档
        if (!BS.hasFile(path))
        {
            diamond = playerConfig.diamond;
        }
        else
        { //如果不是第一次登陆

            diamond = currArchive.gameArc.diamond;
        }




        Archive gameArchive = new Archive(true);
        gameArchive.gameArc = new GameArchive();
        gameArchive.gameArc.speed = playerConfig.speed;
        gameArchive.gameArc.weapon = playerConfig.configid;
        gameArchive.gameArc.gold = playerConfig.gold;
        gameArchive.gameArc.crystal = playerConfig.crystal;
        gameArchive.gameArc.diamond = diamond;
        gameArchive.gameArc._continueGame = false;
        gameArchive.gameArc._firstLogin = true;
        gameArchive.gameArc._passCourse = false;


        //Player Attribute
        gameArchive.gameArc.playerAttribute = new List<int>();
        gameArchive.playerArchive = new PlayerAttributeArchive();
        gameArchive.playerArchive.attackId = 1;
        gameArchive.gameArc.playerAttribute.Add(gameArchive.playerArchive.attackId);

        gameArchive.playerArchive.hpId = 1;
        gameArchive.gameArc.playerAttribute.Add(gameArchive.playerArchive.hpId);

        gameArchive.gameArc.exTime = 0;

        gameArchive.gameArc.loginTime = 0;

        //Item
        gameArchive.itemArc = new ItemArchive();
        gameArchive.itemArc.items = new List<ItemInfoArchive>();

        for (int i = 0; i < Main.dataLoader.playerData.getPlayerConfigById(1).items.Count; i++)
        {
            if (Main.dataLoader.itemData.getItemConfigById(Main.dataLoader.playerData.getPlayerConfigById(1).items[i]).type == 2)
            {
                ItemInfoArchive item = new ItemInfoArchive();
                item.id = Main.dataLoader.itemData.getItemConfigById(Main.dataLoader.playerData.getPlayerConfigById(1).items[i]).id;

                item.type = Main.dataLoader.itemData.getItemConfigById(Main.dataLoader.playerData.getPlayerConfigById(1).items[i]).type;
                item.count = Main.dataLoader.playerData.getPlayerConfigById(1).counts[i];
                gameArchive.itemArc.items.Add(item);
            }
        }
        //玩家拥有的武器
        for (int i = 0; i < Main.dataLoader.playerData.getPlayerConfigById(1).items.Count; i++)
        {
            if (Main.dataLoader.itemData.getItemConfigById(Main.dataLoader.playerData.getPlayerConfigById(1).items[i]).type == 4)
            {
                ItemInfoArchive item = new ItemInfoArchive();
                item.id = Main.dataLoader.itemData.getItemConfigById(Main.dataLoader.playerData.getPlayerConfigById(1).items[i]).id;
                item.type = Main.dataLoader.itemData.getItemConfigById(Main.dataLoader.playerData.getPlayerConfigById(1).items[i]).type;
                item.count = Main.dataLoader.playerData.getPlayerConfigById(1).counts[i];
                gameArchive.itemArc.items.Add(item);
            }
        }


        //Level Stage
        gameArchive.levelArc = new LevelArchive();
        gameArchive.levelArc.levelScores = new List<LevelInfoArchive>();
        gameArchive.levelArc.updateLevelID = 1;

        //为stageId 初始化
        Main.levelControl.stageID = 0;

        for (int i = 0; i < Main.levelMgr.allLevelCountData.Count; i++)
        {
            LevelConfig level = (LevelConfig)Main.levelMgr.allLevelCountData[i];
            LevelInfoArchive newLevel = new LevelInfoArchive();
            newLevel.levelid = level.levelid;

            if (i == 0)
            {
                newLevel.isLock = false;
            }
            else
            {
                newLevel.isLock = true;
            }

            gameArchive.levelArc.levelScores.Add(newLevel);

            gameArchive.levelArc.levelScores[i].stageScores = new List<StageInfoArchive>();

            for (int j = 0; j < level.levelcount; j++)
            {
                StageConfig stage = (StageConfig)level.allStageConfigs[j];
                StageInfoArchive newStage = new StageInfoArchive();
                newStage.stageid = stage.stageid;
                newStage.score = 0;

                if (i == 0 && j == 0)
                {
                    newStage.isLock = false;
                }
                else
                {
                    newStage.isLock = true;
                }

                gameArchive.levelArc.levelScores[i].stageScores.Add(newStage);
            }
        }

        //Weapon
        gameArchive.weaponArc = new WeaponArchive();
        gameArchive.weaponArc.weaponId = 1;
        gameArchive.weaponArc.weapons = new List<WeaponInfoArchive>();

        //遍历所有武器配置,添加到gameArchive.weaponArc.weapons中
        for (int i = 0; i < Main.dataLoader.weaponData.weaponCount; i++)
        {
            WeaponConfig config = Main.dataLoader.weaponData.allWeaponData[i];
            WeaponInfoArchive newWeapon = new WeaponInfoArchive();
            newWeapon.id = config.id;
            gameArchive.weaponArc.weapons.Add(newWeapon);
        }


        //Setting 
        gameArchive.settingArc = new SettingArchive();

        gameArchive.settingArc.music = true;
        gameArchive.settingArc.sound = true;

        gameArchive.settingArc.button = new List<string>();
        gameArchive.settingArc.button.Add(AxisAndButton.A);
        gameArchive.settingArc.button.Add(AxisAndButton.B);
        gameArchive.settingArc.button.Add(AxisAndButton.L1);
        gameArchive.settingArc.button.Add(AxisAndButton.R1);

        //In the end bind the memory data to disk.
        currArchive = gameArchive;

        SaveArchive();
    }
}
