using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class ShopData : ScriptableObject
{
    public List<ShopConfig> allShopData = new List<ShopConfig>();

    /// <summary>
    /// Matches on the config id, not the list index; null if none matches.
    /// </summary>
    public ShopConfig getShopConfigById(int id)
    {
        for (int i = 0; i < allShopData.Count; i++)
        {
            if (allShopData[i].id == id)
            {
                return allShopData[i];
            }
        }
        return null;
    }
}
