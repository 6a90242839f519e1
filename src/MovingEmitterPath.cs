using UnityEngine;

/// <summary>
/// The way a moving emitter goes (MovingEmitter in a stage, MovingEmitterBarCon in the design
/// scene): it starts at its start point plus the configured offset, drifts along lineMoveAngle
/// and/or circles its start point (each speeding up by its acceleration), is due to fire every
/// interval seconds, and is spent after maxBullet shots (0: no limit).
/// </summary>
public class MovingEmitterPath
{
    MovingEmitterConfig mec;
    Vector3 center;
    float radius, rotAngle, lineSpeed, rotateSpeed, timer;
    int fired;

    public MovingEmitterPath(MovingEmitterConfig mec, Transform t, Vector3 pos)
    {
        this.mec = mec;
        center = pos;
        Vector3 offset = new Vector3(mec.x_offset, mec.y_offset, 0f);
        radius = offset.magnitude;
        rotAngle = Mathf.Atan2(offset.y, offset.x) * Mathf.Rad2Deg;
        lineSpeed = mec.line_speed;
        rotateSpeed = mec.rotate_speed;
        t.position = center + offset;
    }

    /// <summary>
    /// Moves t on by dt seconds, facing added to the drift angle; true when a shot is due.
    /// </summary>
    public bool Move(Transform t, float facing, float interval, float dt)
    {
        if (mec.lineMove)
        {
            lineSpeed += mec.accerlation * dt;
            float a = (mec.lineMoveAngle + facing) * Mathf.Deg2Rad;
            center += new Vector3(Mathf.Cos(a), Mathf.Sin(a), 0f) * lineSpeed * dt * (mec.lineMoveDirection ? 1f : -1f);
        }
        if (mec.rotateMove)
        {
            rotateSpeed += mec.accerlationRoate * dt;
            rotAngle += rotateSpeed * dt * (mec.rotateMoveDirection ? 1f : -1f);
        }
        float r = rotAngle * Mathf.Deg2Rad;
        t.position = center + new Vector3(Mathf.Cos(r), Mathf.Sin(r), 0f) * radius;

        timer += dt;
        if (interval > 0 && timer >= interval)
        {
            timer -= interval;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Counts a shot; true once the emitter is spent.
    /// </summary>
    public bool Shot()
    {
        fired++;
        return mec.maxBullet > 0 && fired >= mec.maxBullet;
    }
}
