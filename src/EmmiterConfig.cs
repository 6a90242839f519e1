using System;
using System.Collections.Generic;

/// <summary>
/// One bullet pattern. Times are in heartbeats; bulletMoves gives the BulletMoveConfig of each
/// track. With movingEmitterId and initialInterval set it launches moving emitters instead.
/// </summary>
[Serializable]
public class EmmiterConfig
{
    public int id;
    public int bulletid;
    public int movingEmitterId;
    public int emitterId;
    public float initialInterval;
    public int startTime;
    public int lastTime;
    public int interval;
    public float minAngle;
    public float maxAngle;
    public float minSpeed;
    public float maxSpeed;
    public float minRadius;
    public float maxRadius;
    public bool random;
    public int track;
    public int bulletPerTrack;
    public List<int> bulletMoves = new List<int>();
}
