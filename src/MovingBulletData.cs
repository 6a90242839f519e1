/*
 * Holds moving bullet configs as a serializable ScriptableObject list. ReadData adds one config
 * per DataTable row, parsed from the row's values, and GetMovingBulletDataById scans for the first
 * matching id, returning null when none match.
 */
using LitJson;
using UnityEngine;
using System;
using System.Data;
using System.Collections.Generic;

[Serializable]
public class MovingBulletData : ScriptableObject 
{
	public List<MovingBulletConfig> movingBulletData = new List<MovingBulletConfig>();


	/// <summary>
	/// Appends without clearing, so reading a table twice duplicates entries.
	/// </summary>
	public void ReadData(DataTable dtData) {
		for (int i = 0; i < dtData.Rows.Count; i++) {
			DataRow drData = dtData.Rows [i];
			MovingBulletConfig  movingBulletConfig = new MovingBulletConfig ();
			movingBulletConfig.getData (drData.ItemArray);
			movingBulletData.Add (movingBulletConfig);
		}
	}

    public MovingBulletConfig GetMovingBulletDataById(int id)
    {
        for (int i = 0; i < movingBulletData.Count; i++)
        {
            MovingBulletConfig movingBulletConfig = movingBulletData[i];
            if (movingBulletConfig.id == id)
            {
                return movingBulletConfig;
            }
        }
        return null;
    }
}
