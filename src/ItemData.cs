using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class ItemData : ScriptableObject
{
    public List<ItemConfig> allItemData = new List<ItemConfig>();

    /// <summary>
    /// Matches on the config id, not the list index; null if none matches.
    /// </summary>
    public ItemConfig getItemConfigById(int id)
    {
        for (int i = 0; i < allItemData.Count; i++)
        {
            if (allItemData[i].id == id)
            {
                return allItemData[i];
            }
        }
        return null;
    }
}
