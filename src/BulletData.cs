using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class BulletData : ScriptableObject
{
    public List<BulletConfig> allBulletData = new List<BulletConfig>();

    /// <summary>
    /// Matches on the config id, not the list index; null if none matches.
    /// </summary>
    public BulletConfig getBulletConfigById(int id)
    {
        for (int i = 0; i < allBulletData.Count; i++)
        {
            if (allBulletData[i].id == id)
            {
                return allBulletData[i];
            }
        }
        return null;
    }
}
