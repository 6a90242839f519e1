using System;
using System.Collections.Generic;

/// <summary>
/// A barrage: group i is attached to the emit point named EmitPoint(i+1).
/// </summary>
[Serializable]
public class BarrageConfig
{
    public int id;
    public List<BarrageGroup> configs = new List<BarrageGroup>();
}
