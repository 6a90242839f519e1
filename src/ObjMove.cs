using UnityEngine;

/// <summary>
/// Moves an enemy or a drop. The move flies InFlyTime seconds (0: no limit), stops for KeepStopTime
/// seconds and then flies on. The velocity points along InitialAngle (degrees, 0 = +x, 180 = -x)
/// or, with NotAngleSpeed, along MoveOnDirection; cathAcceleration is added to it every second.
/// With _playerFlag the object homes on player, speeding up by Acceleration.
/// </summary>
public class ObjMove : MonoBehaviour
{
    public enum Direction
    {
        None = 0,
        Up = 1,
        Down = 2,
        Left = 3,
        Right = 4
    }

    public float InitialSpeed;
    public float InitialAngle;
    // The facing given by the move config; the velocity follows InitialAngle.
    public float InitialDirection;
    public float Acceleration;
    public Quaternion accAngle = Quaternion.identity;
    public Vector3 cathAcceleration;
    public float InFlyTime;
    public float KeepStopTime;
    public bool NotAngleSpeed;
    public bool objMove;
    public bool _playerFlag;
    public bool _pauseGame;
    public GameObject player;
    public Direction MoveOnDirection;

    bool moving;
    Vector3 velocity;
    float flyTimer;
    float stopTimer;
    bool stopped;
    bool stopDone;

    /// <summary>
    /// Starts the move from the values set on this component.
    /// </summary>
    public void BeginMove()
    {
        Vector3 dir;
        if (NotAngleSpeed)
        {
            dir = DirectionVector(MoveOnDirection);
        }
        else
        {
            dir = new Vector3(Mathf.Cos(InitialAngle * Mathf.Deg2Rad), Mathf.Sin(InitialAngle * Mathf.Deg2Rad), 0f);
        }
        velocity = dir * InitialSpeed;
        flyTimer = 0f;
        stopTimer = 0f;
        stopped = false;
        stopDone = false;
        moving = true;
    }

    /// <summary>
    /// Stops and clears the move; pooled objects are reset on every spawn.
    /// </summary>
    public void Reset()
    {
        moving = false;
        velocity = Vector3.zero;
        InitialSpeed = InitialAngle = InitialDirection = Acceleration = 0f;
        accAngle = Quaternion.identity;
        cathAcceleration = Vector3.zero;
        InFlyTime = KeepStopTime = 0f;
        NotAngleSpeed = objMove = _playerFlag = _pauseGame = false;
        player = null;
        MoveOnDirection = Direction.None;
        enabled = true;
    }

    static Vector3 DirectionVector(Direction d)
    {
        switch (d)
        {
            case Direction.Up: return Vector3.up;
            case Direction.Down: return Vector3.down;
            case Direction.Left: return Vector3.left;
            case Direction.Right: return Vector3.right;
        }
        return Vector3.zero;
    }

    void Update()
    {
        if (_pauseGame)
        {
            return;
        }
        float dt = Time.deltaTime;

        // Homing on a player (gold flying to the nearest player).
        if (_playerFlag && player != null && player.activeInHierarchy)
        {
            InitialSpeed += Acceleration * dt;
            Vector3 to = player.transform.position - transform.position;
            to.z = 0f;
            float step = InitialSpeed * dt;
            if (to.magnitude <= step)
            {
                transform.position = new Vector3(player.transform.position.x, player.transform.position.y, transform.position.z);
            }
            else
            {
                transform.position += to.normalized * step;
            }
            return;
        }

        if (!moving)
        {
            return;
        }
        if (stopped)
        {
            stopTimer += dt;
            // A stop time of 0 or less holds the object until a new move is begun.
            if (KeepStopTime > 0 && stopTimer >= KeepStopTime)
            {
                stopped = false;
                stopDone = true;
            }
            return;
        }
        flyTimer += dt;
        if (InFlyTime > 0 && !stopDone && flyTimer >= InFlyTime)
        {
            stopped = true;
            return;
        }
        velocity += cathAcceleration * dt;
        transform.position += velocity * dt;
    }

    void OnDisable()
    {
        if (Main.gamePauseMgr != null)
        {
            Main.gamePauseMgr.RemoveEnemiesAction(this);
            Main.gamePauseMgr.RemoveItems(this);
        }
    }
}
