using System;
using System.Collections.Generic;

/// <summary>
/// The prefabs of one spawn pool and, at the same index, how many to preload, the most alive and
/// how many to keep.
/// </summary>
[Serializable]
public class PoolConfig
{
    public int id;
    public List<string> name = new List<string>();
    public List<int> initcount = new List<int>();
    public List<int> maxcount = new List<int>();
    public List<int> keepcount = new List<int>();
}
