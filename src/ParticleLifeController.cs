using UnityEngine;

/// <summary>
/// Ends an effect lifeTime seconds after it was spawned or shown, counted in heartbeats (ten a
/// second): it goes back to the effect pool if the pool spawned it, else it is destroyed when
/// _destroy is set or hidden when not (a debuff with _destroy removes itself). A
/// lifeTime of 0 or less keeps it until someone else removes it.
/// </summary>
public class ParticleLifeController : MonoBehaviour, IHeartBeat
{
    public float lifeTime;

    public bool _destroy;

    uint startBeat;

    bool registered;

    void OnEnable()
    {
        Reset();
    }

    void OnDisable()
    {
        RemoveHeartBeat();
    }

    /// <summary>
    /// Starts the count again from the current beat; called on every spawn.
    /// </summary>
    public void Reset()
    {
        if (Main.timeMgr == null)
        {
            return;
        }
        startBeat = Main.timeMgr.getHeartBeat();
        if (!registered)
        {
            Main.timeMgr.registComponent(this);
            registered = true;
        }
    }

    /// <summary>
    /// Stops the count, so the effect stays until it is removed or reset.
    /// </summary>
    public void RemoveHeartBeat()
    {
        if (registered && Main.timeMgr != null)
        {
            Main.timeMgr.removeComponent(this);
        }
        registered = false;
    }

    public void handleHeartBeat(uint beat)
    {
        if (lifeTime <= 0 || beat < startBeat || (beat - startBeat) * TimeManager.beatInterval < lifeTime)
        {
            return;
        }
        RemoveHeartBeat();
        if (_destroy && GetComponent<DebuffController>() != null)
        {
            // A debuff icon fades out and removes itself.
            return;
        }
        if (Main.dataLoader != null && Main.dataLoader.effectPool != null && Main.dataLoader.effectPool.IsSpawned(transform))
        {
            Main.dataLoader.effectPool.Despawn(transform);
        }
        else if (_destroy)
        {
            Destroy(gameObject);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
