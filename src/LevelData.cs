using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// One level file: its entries in tick order.
/// </summary>
[Serializable]
public class LevelData : ScriptableObject
{
    public List<LevelMonster> fullLevelData = new List<LevelMonster>();
}
