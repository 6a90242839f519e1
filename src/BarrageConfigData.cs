using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class BarrageConfigData : ScriptableObject
{
    public List<BarrageConfig> allBarrageData = new List<BarrageConfig>();

    /// <summary>
    /// Matches on the config id, not the list index; null if none matches.
    /// </summary>
    public BarrageConfig getBarrConfigById(int id)
    {
        for (int i = 0; i < allBarrageData.Count; i++)
        {
            if (allBarrageData[i].id == id)
            {
                return allBarrageData[i];
            }
        }
        return null;
    }
}
