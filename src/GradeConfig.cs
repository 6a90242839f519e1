using System;
using System.Collections.Generic;

/// <summary>
/// One upgrade level: the attack and hp at that level, and the gold and crystal price of the next
/// level for each upgrade card (index 0 attack, 1 and 2 hp).
/// </summary>
[Serializable]
public class GradeConfig
{
    public int id;
    public int attack;
    public int hp;
    public List<int> gold = new List<int>();
    public List<int> crystal = new List<int>();
}
