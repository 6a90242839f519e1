using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class EmmiterData : ScriptableObject
{
    public List<EmmiterConfig> allEmmiterData = new List<EmmiterConfig>();

    /// <summary>
    /// Matches on the config id, not the list index; null if none matches.
    /// </summary>
    public EmmiterConfig getEmmiterConfigById(int id)
    {
        for (int i = 0; i < allEmmiterData.Count; i++)
        {
            if (allEmmiterData[i].id == id)
            {
                return allEmmiterData[i];
            }
        }
        return null;
    }
}
