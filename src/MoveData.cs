using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class MoveData : ScriptableObject
{
    public List<MoveConfig> allMoveData = new List<MoveConfig>();

    /// <summary>
    /// Matches on the config id, not the list index; null if none matches.
    /// </summary>
    public MoveConfig getMoveConfigByID(int id)
    {
        for (int i = 0; i < allMoveData.Count; i++)
        {
            if (allMoveData[i].id == id)
            {
                return allMoveData[i];
            }
        }
        return null;
    }
}
