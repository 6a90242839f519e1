using System;

/// <summary>
/// One movement setting for an ObjMove (enemy phases and drops). Angles are in degrees from +x.
/// </summary>
[Serializable]
public class MoveConfig
{
    public int id;
    public float speed;
    public float angular;
    public float direction;
    public float acceleration;
    public float accAngle;
    public float flyTime;
    public float stopTime;
    public bool objMove;     //true: aim at the player when the phase starts
    public int noAngleMove;  //above 0: an ObjMove.Direction
}
