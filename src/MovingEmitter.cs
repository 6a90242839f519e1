using UnityEngine;

/// <summary>
/// A bullet that fires bullets. It goes its MovingEmitterPath from its emitter's position and
/// every initialInterval seconds fires one bullet of bulletId with a speed and angle picked from
/// the configured ranges. After maxBullet shots (0: no limit) it dies.
/// </summary>
public class MovingEmitter : MonoBehaviour
{
    public bool _pauseGame;

    public int id;
    public int movingEmitterId;
    public int bulletId;
    // The emitter config named by the moving-emitter entry, kept as given.
    public int emitterId;
    public float initialInterval;
    public bool hasBulletMoves;

    MovingEmitterConfig mec;
    MovingEmitterPath path;
    RoleController roleCtrl;
    bool running;

    public void Initial(int id, int movingEmitterId, int bulletId, int emitterId, float initialInterval, bool hasBulletMoves, Vector3 pos)
    {
        this.id = id;
        this.movingEmitterId = movingEmitterId;
        this.bulletId = bulletId;
        this.emitterId = emitterId;
        this.initialInterval = initialInterval;
        this.hasBulletMoves = hasBulletMoves;
        roleCtrl = GetComponent<RoleController>();

        mec = Main.dataLoader.movingEmitterData.GetMovingEmitterDataById(movingEmitterId);
        if (mec == null)
        {
            Finish();
            return;
        }
        path = new MovingEmitterPath(mec, transform, pos);
        running = true;
        _pauseGame = Main.timeMgr._pauseGame;
        Main.gamePauseMgr.RegistMovingEmitters(this);
    }

    void Update()
    {
        if (!running || _pauseGame)
        {
            return;
        }
        BulletConfig bc = Main.dataLoader.bulletData.getBulletConfigById(bulletId);
        float facing = (bc != null && bc.playerBullet) ? 0f : 180f;
        if (path.Move(transform, facing, initialInterval, Time.deltaTime))
        {
            Fire(bc, facing);
        }
    }

    void Fire(BulletConfig bc, float facing)
    {
        if (bc == null)
        {
            return;
        }
        float angle = Random.Range(mec.bulletMinAngle, mec.bulletMaxAngle) + facing;
        float speed = Random.Range(mec.bulletMinSpeed, mec.bulletMaxSpeed);
        GameObject obj = Main.dataLoader.CreateBullet(bc.resource);
        obj.transform.position = transform.position;
        if (obj.GetComponent<MovingEmitter>() != null)
            Destroy(obj.GetComponent<MovingEmitter>());
        BulletMove bm = obj.GetComponent<BulletMove>();
        if (bm == null)
            bm = obj.AddComponent<BulletMove>();

        BulletMoveConfig bmc = null;
        EmmiterConfig ec = Main.dataLoader.emmiterData.getEmmiterConfigById(id);
        if (hasBulletMoves && ec != null && ec.bulletMoves.Count > 0)
        {
            bmc = Main.dataLoader.bulletMoveData.getBMCbyId(ec.bulletMoves[0]);
        }
        bm.Init(speed, angle, bmc);

        RoleController rc = obj.GetComponent<RoleController>();
        if (rc != null)
        {
            rc.attack = roleCtrl != null ? roleCtrl.attack : 0;
            rc.InitBulletConfig(bc);
        }
        obj.transform.parent = Main.levelControl.bulletParent;

        if (path.Shot())
        {
            Finish();
        }
    }

    /// <summary>
    /// Ends this emitter before its owner starts a new pattern: it fires no more and leaves.
    /// </summary>
    public void DealLeastBullet()
    {
        Finish();
    }

    void Finish()
    {
        running = false;
        if (roleCtrl != null)
            roleCtrl.Deading(false);
        else
            gameObject.SetActive(false);
    }

    void OnDisable()
    {
        running = false;
        if (Main.gamePauseMgr != null)
        {
            Main.gamePauseMgr.RemoveMovingEmitters(this);
        }
    }
}
