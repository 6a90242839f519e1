// Stand-in for PathologicalGames.PoolManager and its SpawnPoolsDict (the named pools of the scene).
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public class SpawnPoolsDict
    {
        public delegate void OnCreatedDelegate(SpawnPool pool);

        readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();
        readonly Dictionary<string, OnCreatedDelegate> onCreated = new Dictionary<string, OnCreatedDelegate>();

        internal SpawnPoolsDict()
        {
            // Engine.ResetHooks empties both tables, so pools and waiting delegates do not carry
            // over to the next run; the library has no such reset.
            Engine.ResetHooks += () =>
            {
                pools.Clear();
                onCreated.Clear();
            };
        }

        public SpawnPool this[string poolName]
        {
            get
            {
                SpawnPool pool;
                if (!pools.TryGetValue(poolName, out pool))
                {
                    throw new KeyNotFoundException("No SpawnPool named '" + poolName + "'.");
                }
                return pool;
            }
        }

        /// <summary>Calls the delegate each time a pool of that name is created.</summary>
        public void AddOnCreatedDelegate(string poolName, OnCreatedDelegate createdDelegate)
        {
            OnCreatedDelegate d;
            onCreated.TryGetValue(poolName, out d);
            onCreated[poolName] = d + createdDelegate;
        }

        internal void Add(SpawnPool pool)
        {
            pools[pool.poolName] = pool;
            OnCreatedDelegate d;
            if (onCreated.TryGetValue(pool.poolName, out d) && d != null) d(pool);
        }

        internal void Remove(SpawnPool pool)
        {
            SpawnPool p;
            if (pools.TryGetValue(pool.poolName, out p) && p == pool) pools.Remove(pool.poolName);
        }
    }
}
