// Stand-in for PathologicalGames.PrefabPool (the instances of one prefab inside a SpawnPool).
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class PrefabPool
    {
        public Transform prefab;
        public int preloadAmount = 1;
        public bool limitInstances = false;
        public int limitAmount = 100;
        public bool limitFIFO = false;
        public bool cullDespawned = false;
        public int cullAbove = 50;
        public int cullDelay = 60;
        public int cullMaxPerPass = 5;
        public SpawnPool spawnPool;

        internal readonly List<Transform> spawned = new List<Transform>();
        internal readonly List<Transform> despawned = new List<Transform>();
        internal bool culling;
        int made;

        public PrefabPool() { }

        public PrefabPool(Transform prefab) { this.prefab = prefab; }

        public string prefabName { get { return SpawnPool.ShortName(prefab.name); } }

        public int totalCount { get { return spawned.Count + despawned.Count; } }

        internal void Preload()
        {
            int amount = limitInstances ? System.Math.Min(preloadAmount, limitAmount) : preloadAmount;
            while (totalCount < amount)
            {
                despawned.Add(MakeInstance());
            }
        }

        /// <summary>An inactive copy of the prefab under the pool, named prefab name + number.</summary>
        Transform MakeInstance()
        {
            Transform inst = (Transform)Object.Instantiate(prefab);
            made++;
            inst.name = prefabName + made.ToString("000");
            inst.SetParent(spawnPool.transform);
            inst.gameObject.SetActive(false);
            return inst;
        }

        /// <summary>Takes a despawned instance or makes one; null when the limit is reached (the oldest is taken back with FIFO).</summary>
        internal Transform Take()
        {
            spawned.RemoveAll(t => !t);
            despawned.RemoveAll(t => !t);
            if (limitInstances && limitFIFO && spawned.Count > 0 && spawned.Count >= limitAmount)
            {
                spawnPool.Despawn(spawned[0]);
            }
            Transform inst;
            if (despawned.Count > 0)
            {
                inst = despawned[0];
                despawned.RemoveAt(0);
            }
            else if (limitInstances && totalCount >= limitAmount)
            {
                return null;
            }
            else
            {
                inst = MakeInstance();
            }
            spawned.Add(inst);
            return inst;
        }
    }
}
