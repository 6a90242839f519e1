using System;
using System.Collections.Generic;

/// <summary>
/// An item: a pickup (type 1), a stock item the player carries (type 2), a debuff (type 3) or a
/// weapon item (type 4). Each non-zero effect field applies when the item is taken or used.
/// </summary>
[Serializable]
public class ItemConfig
{
    public int id;
    public int type;
    public string name = string.Empty;
    public string des = string.Empty;
    public string icon = string.Empty;
    public string bigIcon = string.Empty;
    public List<int> price = new List<int>(); //gold, crystal
    public string resource = string.Empty;    //prefab name in the item pool
    public int moveid;
    public string effect = string.Empty;
    public float cooldown;

    public float attack;
    public float attacktime;
    public float movespeed;
    public float speedtime;
    public float bomb;
    public float goldprofit;
    public float goldtime;
    public float scoreprofit;
    public float scoretime;
    public bool movedirection;
    public float directiontime;
    public bool notemitbullet;
    public float notemittime;
    public bool notattack;
    public float notattacktime;
    public bool cantSee;
    public int score;
    public List<int> gold = new List<int>(); //min, max
    public float hp;
    public int levelUp;
}
