using System;

/// <summary>
/// One level of a weapon. Levels chain by nextid (0 at the last); level 0 is a weapon not yet
/// bought, price is the cost of the next level.
/// </summary>
[Serializable]
public class WeaponConfig
{
    public int id;
    public int type;      //1 gun, 2 laser, 3 missile
    public int level;
    public string name = string.Empty;
    public string icon = string.Empty;
    public string bigicon = string.Empty;
    public int attack;
    public int maxAttack;
    public int count;
    public int price;
    public int nextid;
    public int configid;  //BarrageConfig id it fires
}
