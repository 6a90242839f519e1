using System;
using System.Collections.Generic;

/// <summary>
/// A chapter's scrolling background. The bgb lists hold one entry per background building
/// (posx, posy, desposx, layer) or per group of buildings (num, speed, single).
/// </summary>
[Serializable]
public class BackGroundConfig
{
    public int bgid;
    public string bgname = string.Empty;
    public float speed;
    public List<int> bgbNum = new List<int>();
    public List<float> bgbSpeed = new List<float>();
    public List<bool> single = new List<bool>();
    public List<float> bgbPosx = new List<float>();
    public List<float> bgbPosy = new List<float>();
    public List<float> bgbDesPosx = new List<float>();
    public List<int> bgbLayer = new List<int>();
}
