/*
 * Parses the LevelConfig XML resource into a list of LevelConfig objects, each holding its
 * StageConfig entries. It then loads the save archive and pushes its values into sound and item
 * state. LoadLevelData starts the coroutine. EndLoadingArchive turns true only after parsing and
 * archive loading both finish, so callers can poll it before using the data. The lookup methods
 * scan the list linearly by id and return the first match.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using System.Xml;


public class LevelManager : MonoBehaviour
{
    //表示游戏是否已经加载完成
    private bool _endLoading;


    /// <summary>
    /// Holds LevelConfig objects in file order.
    /// </summary>
    public System.Collections.ArrayList allLevelCountData = new System.Collections.ArrayList();

    public void LoadLevelData()
    {
        StartCoroutine(LoadLevelXml());
    }

    IEnumerator LoadLevelXml()
    {
        string fileName = "LevelConfig.xml";
        // The extension is dropped because Resources.Load takes a path without one, so this loads
        // "LevelConfig".
        string xmlText = Resources.Load(fileName.Split('.')[0]).ToString();
        // Yielding a plain object makes the coroutine resume on the next frame.
        yield return xmlText;

        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(xmlText);

        // Each child of the Levels root is one level, and each child of a level is one stage.
        XmlNodeList nodeList = xmlDoc.SelectSingleNode("Levels").ChildNodes;
        foreach (XmlElement xe in nodeList)
        {
            LevelConfig lcc = new LevelConfig();
            lcc.levelid = GameDataUtils.ReadInt(xe.GetAttribute("id"));
            lcc.levelcount = GameDataUtils.ReadInt(xe.GetAttribute("count"));
            lcc.name = xe.GetAttribute("name");
            // Only the exact text "1" opens a level; a missing or other value leaves it closed.
            if (xe.GetAttribute("open") == "1")
            {
                lcc._open = true;
            }
            else
            {
                lcc._open = false;
            }

            XmlNodeList stagelist = xe.ChildNodes;
            foreach (XmlElement se in stagelist)
            {
                StageConfig sc = new StageConfig();

                sc.stageid = GameDataUtils.ReadInt(se.GetAttribute("id"));
                sc.name = se.GetAttribute("name");
                sc.des = se.GetAttribute("describe");

                // score, reward and pool are '|'-separated integers with empty pieces skipped, so
                // "10|20||30" gives 10, 20, 30.
                char[] cha = new char[1] { '|' };
                string[] tp = se.GetAttribute("score").Split(cha);
                foreach (string tmp in tp)
                {
                    if (tmp != string.Empty)
                    {
                        sc.score.Add(GameDataUtils.ReadInt(tmp));
                    }
                }

                tp = se.GetAttribute("reward").Split(cha);
                foreach (string tmp in tp)
                {
                    if (tmp != string.Empty)
                    {
                        sc.reward.Add(GameDataUtils.ReadInt(tmp));
                    }
                }

                tp = se.GetAttribute("pool").Split(cha);
                foreach (string tmp in tp)
                {
                    if (tmp != string.Empty)
                    {
                        sc.pool.Add(GameDataUtils.ReadInt(tmp));
                    }
                }

                lcc.allStageConfigs.Add(sc);
            }
            allLevelCountData.Add(lcc);
        }
        // The archive is read only after all levels are parsed; _endLoading is set last, so a true
        // result means both steps are done.
        Main.archiveMgr.ReadArchive();
        LoadValueWhenArchiveIsLoad();
        _endLoading = true;
    }

    /*
        字段临时存档部分，为了之后添加方便，把所有的读档操作都放到这里。
     */
    public void LoadValueWhenArchiveIsLoad()
    {
        //===============
        //加载游戏设置的Music和声效
        Main.soundControl.musicToggle = Main.archiveMgr.currArchive.settingArc.music;
        Main.soundControl.soundToggle = Main.archiveMgr.currArchive.settingArc.sound;

        //加载上次的道具Item数量
        Main.levelControl.items.Clear();
        // Rebuilds levelControl.items with one zero per archive item whose type is 2. For example,
        // five items of which two have type 2 give [0, 0]. It then refreshes the item counts in
        // the UI.
        for (int i = 0; i < Main.archiveMgr.currArchive.itemArc.items.Count; i++)
        {
            if (Main.archiveMgr.currArchive.itemArc.items[i].type == 2)
            {
                Main.levelControl.items.Add(0);
            }
        }
        UIManager._instance.InitialItemControlItemNum();

    }


    public bool EndLoadingArchive()
    {
        return _endLoading;
    }

    /*
        不应该写该私有函数，只应写一个接口给调用放，且不要太乱了。
     */
    #region newInterface

    public int getTopLevelCount()
    {
        return allLevelCountData.Count;
    }

    /// <summary>
    /// Returns 0 when no level has that id.
    /// </summary>
    public int getStageCount(int topid)
    {
        foreach (LevelConfig lc in allLevelCountData)
        {
            if (lc.levelid == topid)
            {
                return lc.levelcount;
            }
        }
        return 0;
    }

    public string getLevelName(int topid)
    {
        foreach (LevelConfig lc in allLevelCountData)
        {
            if (lc.levelid == topid)
            {
                return lc.name;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Returns null if the level or the stage within it is not found.
    /// </summary>
    public StageConfig getStageConfig(int levelid, int stageid)
    {
        for (int i = 0; i < allLevelCountData.Count; i++)
        {
            LevelConfig lc = (LevelConfig)allLevelCountData[i];

            if (lc.levelid == levelid)
            {
                for (int j = 0; j < lc.allStageConfigs.Count; j++)
                {
                    StageConfig stageConfig = (StageConfig)lc.allStageConfigs[j];

                    if (stageConfig.stageid == stageid)
                    {
                        return stageConfig;
                    }

                }
            }

        }

        return null;

    }

    public LevelConfig getLevelConfig(int levelid)
    {
        for (int i = 0; i < allLevelCountData.Count; i++)
        {
            LevelConfig lc = (LevelConfig)allLevelCountData[i];
            if (lc.levelid == levelid)
            {
                return lc;
            }
        }
        return null;
    }

    #endregion
}

/// <summary>
/// One level entry; _open is true only when the XML open attribute is "1".
/// </summary>
public class LevelConfig
{
    public int levelid;
    public string name;
    public bool _open;
    public int levelcount;

    /// <summary>
    /// StageConfig objects in file order.
    /// </summary>
    public System.Collections.ArrayList allStageConfigs = new System.Collections.ArrayList();

}
