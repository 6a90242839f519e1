using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class WeaponData : ScriptableObject
{
    public List<WeaponConfig> allWeaponData = new List<WeaponConfig>();

    /// <summary>
    /// How many weapons there are: the rows that start a level chain (no row's nextid names
    /// them). Those rows come first in allWeaponData.
    /// </summary>
    public int weaponCount
    {
        get
        {
            int count = 0;
            for (int i = 0; i < allWeaponData.Count; i++)
            {
                bool start = true;
                for (int j = 0; j < allWeaponData.Count; j++)
                {
                    if (allWeaponData[j].nextid == allWeaponData[i].id)
                    {
                        start = false;
                    }
                }
                if (start)
                {
                    count++;
                }
            }
            return count;
        }
    }

    /// <summary>
    /// Matches on the config id, not the list index; null if none matches.
    /// </summary>
    public WeaponConfig getWeaponConfigById(int id)
    {
        for (int i = 0; i < allWeaponData.Count; i++)
        {
            if (allWeaponData[i].id == id)
            {
                return allWeaponData[i];
            }
        }
        return null;
    }
}
