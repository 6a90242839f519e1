using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The barrage design scene's moving emitter: it goes its MovingEmitterPath like MovingEmitter
/// and every initialInterval seconds fires one preview bullet with the given sprite. It is
/// removed after maxBullet shots or after lifeTime seconds.
/// </summary>
public class MovingEmitterBarCon : MonoBehaviour
{
    public int id;
    public int bulletId;
    // The emitter config named by the moving-emitter entry, kept as given.
    public int emitterId;
    public float initialInterval;
    public float lifeTime = 10f;
    public List<int> bulletMoves = new List<int>();
    public Sprite spriteTex;

    MovingEmitterConfig mec;
    MovingEmitterPath path;
    bool running;

    public void Initial(int id, MovingEmitterConfig mec, int bulletId, int emitterId, float initialInterval, List<int> bulletMoves, Vector3 pos, Sprite sprite)
    {
        this.id = id;
        this.mec = mec;
        this.bulletId = bulletId;
        this.emitterId = emitterId;
        this.initialInterval = initialInterval;
        this.bulletMoves = bulletMoves ?? new List<int>();
        spriteTex = sprite;
        if (mec == null)
        {
            Destroy(gameObject);
            return;
        }
        path = new MovingEmitterPath(mec, transform, pos);
        running = true;
        Destroy(gameObject, lifeTime);
    }

    void Update()
    {
        if (!running)
        {
            return;
        }
        // Like Emit, every direction is offset by 180 so that 0 points toward -x.
        if (path.Move(transform, 180f, initialInterval, Time.deltaTime))
        {
            Fire();
        }
    }

    void Fire()
    {
        GameObject pf = Instantiate(Resources.Load("Prefabs/BarrageConfig/bullet", typeof(GameObject))) as GameObject;
        if (pf == null)
        {
            return;
        }
        SpriteRenderer sr = pf.GetComponent<SpriteRenderer>();
        if (sr != null)
        {
            sr.sprite = spriteTex;
        }
        pf.transform.position = transform.position;
        pf.transform.parent = BarrageController.bulletParent;
        if (pf.GetComponent<MovingEmitterBarCon>() != null)
        {
            Destroy(pf.GetComponent<MovingEmitterBarCon>());
        }
        BulletMoveBarCon bc = pf.GetComponent<BulletMoveBarCon>();
        if (bc == null)
        {
            bc = pf.AddComponent<BulletMoveBarCon>();
        }
        float angle = Random.Range(mec.bulletMinAngle, mec.bulletMaxAngle) + 180f;
        float speed = Random.Range(mec.bulletMinSpeed, mec.bulletMaxSpeed);
        bc.Init(speed, angle, bulletMoves.Count > 0 ? CachedMove(bulletMoves[0]) : null);

        if (path.Shot())
        {
            running = false;
            Destroy(gameObject);
        }
    }

    // The bullet move the emit point has already read and cached under "BulletMoveConfig".
    BulletMoveConfig CachedMove(int moveId)
    {
        Transform cache = transform.parent != null ? transform.parent.FindChild("BulletMoveConfig") : null;
        if (cache == null)
        {
            return null;
        }
        foreach (Transform child in cache)
        {
            BulletMoveConfigData d = child.GetComponent<BulletMoveConfigData>();
            if (d != null && d.id == moveId)
            {
                BulletMoveConfig bmc = new BulletMoveConfig();
                bmc.id = d.id;
                bmc.playerFlag = d.playerDirection;
                bmc.playerFlagSpeed = d.playerFlagSpeed;
                bmc.playerFlagTime = d.playerFlagTime;
                bmc.angle = d.InitialAngle;
                bmc.acceleration = d.Acceleration;
                bmc.accAngle = d.accDirection;
                bmc.accTime = d.accTime;
                bmc.radius = d.radius;
                bmc.rotateSpeed = d.rotateSpeed;
                bmc.startTime = d.delay;
                return bmc;
            }
        }
        return null;
    }
}
