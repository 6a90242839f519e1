/*
 * Serializable record of a moving emitter: its bullet id, initial interval and offset, its
 * straight and rotating motion with their speeds and accelerations, caps on bullets and emitters,
 * and the speed and angle ranges of what it fires.
 */
using System;

/// <summary>
/// A bullet that moves and fires bullets itself.
/// </summary>
[Serializable]
public class MovingEmitterConfig
{
    public int id;
    public int bulletId;
    public float initialInterval;
    public float x_offset;
    public float y_offset;
    public bool lineMove;
    public bool rotateMove;
    public float line_speed;
    public float rotate_speed;
    public float accerlation;
    public float accerlationRoate;
    public int maxBullet;
    public int maxEmitter;
    public float lineMoveAngle;
    public bool lineMoveDirection;
    public bool rotateMoveDirection;
    public float bulletMaxSpeed;
    public float bulletMinSpeed;
    public float bulletMaxAngle;
    public float bulletMinAngle;
}
