/*
 * Endlessly spawns a particle prefab from a named pool at the prefab's own position and rotation,
 * waits until it finishes, spawns a second copy the pool despawns after two seconds, then spawns a
 * third after another two-second wait.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class ParticleWaitTest:MonoBehaviour
{
	public string particlesPoolName;    // The name of the pool
	public ParticleSystem particleSystemPrefab;
	public float spawnInterval = 0.25f;
	
	
	IEnumerator Start()
	{
		SpawnPool particlesPool = PoolManager.Pools[particlesPoolName];
		ParticleSystem prefab = particleSystemPrefab;
		Vector3 prefabXform = particleSystemPrefab.transform.position;
		Quaternion prefabRot = particleSystemPrefab.transform.rotation;
		
		while(true)
		{
			yield return new WaitForSeconds(spawnInterval);
			ParticleSystem emitter = particlesPool.Spawn(prefab, prefabXform, prefabRot);
			
			// IsAlive(true) includes child systems; polling every three seconds means the end can
			// be noticed up to three seconds late.
			while (emitter.IsAlive(true))
				yield return new WaitForSeconds(3f);
			
			ParticleSystem inst = particlesPool.Spawn(prefab, prefabXform, prefabRot);
			particlesPool.Despawn(inst.transform, 2f);
			
			// Wait for a while
			yield return new WaitForSeconds(2f);
			
			// Spawn this particle emitter again, resetting the particles
			particlesPool.Spawn(prefab, prefabXform, prefabRot);
		}
	}
}
