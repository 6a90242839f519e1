using System;
using System.Collections.Generic;

/// <summary>
/// A player: its prefab, speed, first weapon and the starting money and items of a fresh save
/// (items[i] given counts[i] times).
/// </summary>
[Serializable]
public class PlayerConfig
{
    public int id;
    public string res = string.Empty; //prefab under Prefabs/Characters
    public float speed;
    public int configid;              //WeaponConfig id
    public int gold;
    public int crystal;
    public int diamond;
    public List<int> items = new List<int>();
    public List<int> counts = new List<int>();
}
