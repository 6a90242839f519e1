using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class BackGroundData : ScriptableObject
{
    public List<BackGroundConfig> fullBackGroundData = new List<BackGroundConfig>();

    /// <summary>
    /// Matches on the config id, not the list index; null if none matches.
    /// </summary>
    public BackGroundConfig getBackGroundConfigById(int id)
    {
        for (int i = 0; i < fullBackGroundData.Count; i++)
        {
            if (fullBackGroundData[i].bgid == id)
            {
                return fullBackGroundData[i];
            }
        }
        return null;
    }
}
