/*
 * Plain serializable records that make up one saved game. The root Archive holds one section each
 * for game progress, player attributes, items, levels, weapons and settings, and each level nests
 * its stage entries. Every class is marked Serializable so the whole tree can be written and read
 * as one object.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Archive
/// That data we need to storage.
/// </summary>

[System.Serializable]
public class Archive {
    public bool init;
    public GameArchive gameArc;
    
    public PlayerAttributeArchive playerArchive;
    public ItemArchive itemArc;
    public LevelArchive levelArc;
    public WeaponArchive weaponArc;
    public SettingArchive settingArc;

    public Archive() {
    }

    /// <summary>
    /// Sets init from the argument; the parameterless constructor leaves init false and every
    /// section null.
    /// </summary>
    public Archive(bool hasdata) {
        init = hasdata;
    }
}

[System.Serializable]
public class GameArchive {
    public bool _continueGame; //继续游戏
    public bool _firstLogin; //第一次登陆

    public bool _passCourse;    //Quick Course

    public float speed;
    public int weapon;
    public int diamond;
    public int gold;
    public int crystal;

    public int resurgence;    //存储玩家是否满足重生条件

    public int exTime;
    public int loginTime;

    public System.DateTime date;
    public System.DateTime loginRewardDate;
    public List<int> playerAttribute;
}

[System.Serializable]
public class ItemArchive {
    public List<ItemInfoArchive> items;
}

[System.Serializable]
public class ItemInfoArchive {
    public int id; //道具Id
    public int type;
    public int count; //道具使用累计多少次
}

[System.Serializable]
public class LevelArchive {
    public int updateLevelID; //玩家当前更新到的关卡;
    public List<LevelInfoArchive> levelScores;
}

[System.Serializable]
public class LevelInfoArchive {
    public int levelid; //关卡Id
    public bool isLock;
    /// <summary>
    /// One entry per stage of this level, in the same order as the level's stage configs when the
    /// archive is reset.
    /// </summary>
    public List<StageInfoArchive> stageScores;
}
