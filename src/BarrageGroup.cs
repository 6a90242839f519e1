/*
 * Holds the emitter config ids that make up one barrage group, as written to BarrConf files.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class BarrageGroup
{
    public List<int> Group = new List<int>(); //EmmiterConfig ids
}
