using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class MovingEmitterData : ScriptableObject
{
    public List<MovingEmitterConfig> allMovingEmitterData = new List<MovingEmitterConfig>();

    /// <summary>
    /// Matches on the config id, not the list index; null if none matches.
    /// </summary>
    public MovingEmitterConfig GetMovingEmitterDataById(int id)
    {
        for (int i = 0; i < allMovingEmitterData.Count; i++)
        {
            if (allMovingEmitterData[i].id == id)
            {
                return allMovingEmitterData[i];
            }
        }
        return null;
    }
}
