using System;
using System.Collections.Generic;

/// <summary>
/// One entry of a level file: what appears at tickcount (seconds from the start) and where
/// (viewport posx, posy on layer). An hp of 0 makes a pickup whose score is an item id.
/// </summary>
[Serializable]
public class LevelMonster
{
    public int monsterid;
    public int tickcount;
    public float posx;
    public float posy;
    public int layer;
    public int hp;
    public int attack;
    public int score;
    public int initai;
    public int dropid;
    public bool stayFlag;
    public bool end;
    public bool showflag;
    public bool alreadyshow;
    public int maxTickCount;
    public List<float> bgbSpeed = new List<float>();
}
