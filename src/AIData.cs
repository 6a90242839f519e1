using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class AIData : ScriptableObject
{
    public List<AIConfig> allAIData = new List<AIConfig>();

    /// <summary>
    /// Matches on the config id, not the list index; null if none matches.
    /// </summary>
    public AIConfig getAIConfigById(int id)
    {
        for (int i = 0; i < allAIData.Count; i++)
        {
            if (allAIData[i].id == id)
            {
                return allAIData[i];
            }
        }
        return null;
    }
}
