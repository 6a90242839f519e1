using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class PlayerData : ScriptableObject
{
    public List<PlayerConfig> allPlayerData = new List<PlayerConfig>();

    /// <summary>
    /// Matches on the config id, not the list index; null if none matches.
    /// </summary>
    public PlayerConfig getPlayerConfigById(int id)
    {
        for (int i = 0; i < allPlayerData.Count; i++)
        {
            if (allPlayerData[i].id == id)
            {
                return allPlayerData[i];
            }
        }
        return null;
    }
}
