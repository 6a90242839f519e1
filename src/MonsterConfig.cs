/*
 * Serializable record of a monster id and the pooled prefab it spawns as.
 */
using System;

[Serializable]
public class MonsterConfig
{
    public int id;
    public string res = string.Empty; //prefab name in the enemy (or item) pool
}
