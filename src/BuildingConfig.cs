/*
 * Serializable record for a building: its prefab name, a position and a speed.
 */
using System;

[Serializable]
public class BuildingConfig
{
    public int id;
    public string bulgname = string.Empty; //prefab under Prefabs/Buildings
    public float posx;
    public float posy;
    public float speed;
}
