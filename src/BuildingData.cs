using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class BuildingData : ScriptableObject
{
    public List<BuildingConfig> allBuildingData = new List<BuildingConfig>();

    /// <summary>
    /// Matches on the config id, not the list index; null if none matches.
    /// </summary>
    public BuildingConfig getBuildingConfigById(int id)
    {
        for (int i = 0; i < allBuildingData.Count; i++)
        {
            if (allBuildingData[i].id == id)
            {
                return allBuildingData[i];
            }
        }
        return null;
    }
}
