using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class DropData : ScriptableObject
{
    public List<DropConfig> allDropData = new List<DropConfig>();

    /// <summary>
    /// Matches on the config id, not the list index; null if none matches.
    /// </summary>
    public DropConfig getDropConfigById(int id)
    {
        for (int i = 0; i < allDropData.Count; i++)
        {
            if (allDropData[i].id == id)
            {
                return allDropData[i];
            }
        }
        return null;
    }
}
