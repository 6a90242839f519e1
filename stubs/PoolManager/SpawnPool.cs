// Stand-in for PathologicalGames.SpawnPool (a named pool whose instances live under its transform).
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";
        public List<PrefabPool> _perPrefabPoolOptions = new List<PrefabPool>();
        readonly List<PrefabPool> prefabPools = new List<PrefabPool>();
        readonly Dictionary<string, Transform> prefabs = new Dictionary<string, Transform>();
        readonly Dictionary<Transform, int> spawnStamp = new Dictionary<Transform, int>();

        public Transform group { get { return transform; } }

        void Awake()
        {
            if (string.IsNullOrEmpty(poolName))
            {
                poolName = name.Replace("(Clone)", "").Replace("Pool", "");
            }
            foreach (PrefabPool pp in _perPrefabPoolOptions.ToArray())
            {
                CreatePrefabPool(pp);
            }
            PoolManager.Pools.Add(this);
        }

        void OnDestroy()
        {
            PoolManager.Pools.Remove(this);
        }

        internal static string ShortName(string name)
        {
            return name.Substring(name.LastIndexOf('/') + 1);
        }

        /// <summary>Adds the prefab pool and preloads its instances; a prefab that already has a pool is ignored.</summary>
        public void CreatePrefabPool(PrefabPool prefabPool)
        {
            if (prefabPool == null || prefabPool.prefab == null || GetPrefabPool(prefabPool.prefab) != null) return;
            prefabPool.spawnPool = this;
            prefabPools.Add(prefabPool);
            prefabs[prefabPool.prefabName] = prefabPool.prefab;
            prefabPool.Preload();
        }

        public PrefabPool GetPrefabPool(Transform prefab)
        {
            foreach (PrefabPool pp in prefabPools)
            {
                if (pp.prefab == prefab) return pp;
            }
            return null;
        }

        public Transform Spawn(string prefabName)
        {
            Transform prefab;
            if (!prefabs.TryGetValue(ShortName(prefabName), out prefab))
            {
                throw new KeyNotFoundException("Pool '" + poolName + "' has no prefab named '" + prefabName + "'.");
            }
            return Spawn(prefab);
        }

        public Transform Spawn(Transform prefab)
        {
            return Spawn(prefab, Vector3.zero, Quaternion.identity);
        }

        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
        {
            return Spawn(prefab, pos, rot, null);
        }

        /// <summary>Reuses or makes an instance, places it under parent (the pool by default), activates it and sends OnSpawned.</summary>
        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot, Transform parent)
        {
            PrefabPool pp = GetPrefabPool(prefab);
            if (pp == null)
            {
                pp = new PrefabPool(prefab);
                CreatePrefabPool(pp);
            }
            Transform inst = pp.Take();
            if (inst == null) return null;
            spawnStamp[inst] = Stamp(inst) + 1;
            inst.SetParent(parent != null ? parent : group);
            inst.position = pos;
            inst.rotation = rot;
            inst.gameObject.SetActive(true);
            inst.gameObject.SendMessage("OnSpawned", this, SendMessageOptions.DontRequireReceiver);
            return inst;
        }

        /// <summary>Plays the spawned source and takes it back when it stops.</summary>
        public AudioSource Spawn(AudioSource prefab, Vector3 pos, Quaternion rot)
        {
            return SpawnPlaying(prefab, pos, rot, src => src.Play(), src => src.isPlaying);
        }

        /// <summary>Plays the spawned particle system and takes it back when it is no longer alive.</summary>
        public ParticleSystem Spawn(ParticleSystem prefab, Vector3 pos, Quaternion rot)
        {
            return SpawnPlaying(prefab, pos, rot, ps => ps.Play(), ps => ps.IsAlive(true));
        }

        T SpawnPlaying<T>(T prefab, Vector3 pos, Quaternion rot, System.Action<T> play, System.Func<T, bool> busy) where T : Component
        {
            Transform inst = Spawn(prefab.transform, pos, rot);
            if (inst == null) return null;
            T c = inst.GetComponent<T>();
            play(c);
            StartCoroutine(DespawnWhen(inst, () => busy(c)));
            return c;
        }

        IEnumerator DespawnWhen(Transform inst, System.Func<bool> busy)
        {
            int stamp = Stamp(inst);
            do
            {
                yield return null;
                if (!inst || Stamp(inst) != stamp || !IsSpawned(inst)) yield break;
            }
            while (busy());
            Despawn(inst);
        }

        int Stamp(Transform inst)
        {
            int stamp;
            spawnStamp.TryGetValue(inst, out stamp);
            return stamp;
        }

        public bool IsSpawned(Transform instance)
        {
            foreach (PrefabPool pp in prefabPools)
            {
                if (pp.spawned.Contains(instance)) return true;
            }
            return false;
        }

        /// <summary>Sends OnDespawned, puts the instance back under the pool and deactivates it.</summary>
        public void Despawn(Transform instance)
        {
            PrefabPool pp = null;
            foreach (PrefabPool p in prefabPools)
            {
                if (p.spawned.Contains(instance)) pp = p;
            }
            if (pp == null) return;
            pp.spawned.Remove(instance);
            pp.despawned.Add(instance);
            if (!instance) return;
            instance.gameObject.SendMessage("OnDespawned", this, SendMessageOptions.DontRequireReceiver);
            instance.SetParent(group);
            instance.gameObject.SetActive(false);
            if (pp.cullDespawned && !pp.culling)
            {
                pp.culling = true;
                StartCoroutine(Cull(pp));
            }
        }

        /// <summary>Despawns after the given seconds, unless it was despawned (or respawned) meanwhile.</summary>
        public void Despawn(Transform instance, float seconds)
        {
            StartCoroutine(DespawnAfter(instance, seconds));
        }

        IEnumerator DespawnAfter(Transform inst, float seconds)
        {
            int stamp = Stamp(inst);
            while (seconds > 0)
            {
                yield return null;
                seconds -= Time.deltaTime;
            }
            if (inst && Stamp(inst) == stamp) Despawn(inst);
        }

        public void DespawnAll()
        {
            foreach (PrefabPool pp in prefabPools)
            {
                foreach (Transform inst in pp.spawned.ToArray())
                {
                    Despawn(inst);
                }
            }
        }

        /// <summary>Every cullDelay seconds destroys up to cullMaxPerPass despawned instances while the total is above cullAbove.</summary>
        IEnumerator Cull(PrefabPool pp)
        {
            while (true)
            {
                yield return new WaitForSeconds(pp.cullDelay);
                for (int i = 0; i < pp.cullMaxPerPass && pp.totalCount > pp.cullAbove && pp.despawned.Count > 0; i++)
                {
                    Transform inst = pp.despawned[0];
                    pp.despawned.RemoveAt(0);
                    spawnStamp.Remove(inst);
                    Destroy(inst.gameObject);
                }
                if (pp.totalCount <= pp.cullAbove || pp.despawned.Count == 0)
                {
                    pp.culling = false;
                    yield break;
                }
            }
        }
    }
}
