using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class MonsterData : ScriptableObject
{
    public List<MonsterConfig> allMonsterData = new List<MonsterConfig>();

    /// <summary>
    /// Matches on the config id, not the list index; null if none matches.
    /// </summary>
    public MonsterConfig getMonsterConfigByID(int id)
    {
        for (int i = 0; i < allMonsterData.Count; i++)
        {
            if (allMonsterData[i].id == id)
            {
                return allMonsterData[i];
            }
        }
        return null;
    }
}
