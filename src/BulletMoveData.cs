using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class BulletMoveData : ScriptableObject
{
    public List<BulletMoveConfig> allBulletMoveData = new List<BulletMoveConfig>();

    /// <summary>
    /// Matches on the config id, not the list index; null if none matches.
    /// </summary>
    public BulletMoveConfig getBMCbyId(int id)
    {
        for (int i = 0; i < allBulletMoveData.Count; i++)
        {
            if (allBulletMoveData[i].id == id)
            {
                return allBulletMoveData[i];
            }
        }
        return null;
    }
}
