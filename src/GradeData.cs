using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class GradeData : ScriptableObject
{
    public List<GradeConfig> allGradeData = new List<GradeConfig>();

    /// <summary>
    /// The highest attack level: the number of grades that give an attack.
    /// </summary>
    public int attackLevelCount
    {
        get
        {
            int count = 0;
            for (int i = 0; i < allGradeData.Count; i++)
            {
                if (allGradeData[i].attack > 0)
                {
                    count++;
                }
            }
            return count;
        }
    }

    /// <summary>
    /// The highest hp level: the number of grades that give hp.
    /// </summary>
    public int hpLevelCount
    {
        get
        {
            int count = 0;
            for (int i = 0; i < allGradeData.Count; i++)
            {
                if (allGradeData[i].hp > 0)
                {
                    count++;
                }
            }
            return count;
        }
    }

    /// <summary>
    /// Matches on the config id, not the list index; null if none matches.
    /// </summary>
    public GradeConfig getGradeConfigById(int id)
    {
        for (int i = 0; i < allGradeData.Count; i++)
        {
            if (allGradeData[i].id == id)
            {
                return allGradeData[i];
            }
        }
        return null;
    }
}
