using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class PoolData : ScriptableObject
{
    public List<PoolConfig> allPoolData = new List<PoolConfig>();

    /// <summary>
    /// Matches on the config id, not the list index; null if none matches.
    /// </summary>
    public PoolConfig getPoolConfigById(int id)
    {
        for (int i = 0; i < allPoolData.Count; i++)
        {
            if (allPoolData[i].id == id)
            {
                return allPoolData[i];
            }
        }
        return null;
    }
}
