using UnityEngine;
using System.Collections;
using PathologicalGames;

/// <summary>
/// This really simple example allows you to select a pool and a prefab and then spawns therm on an interval.
/// </summary>
public class ReallySimpleParticleSpawner : MonoBehaviour
{
	public string poolName;            // The pool identifier
	public ParticleSystem prefab;    // The prefab that will be spawned		
	public float spawnInterval = 1f;    // How often to spawn
	
	private void Start()
	{
		StartCoroutine(ParticleSpawner());
	}
	
	/// <summary>
	/// Spawn an instance of the particle prefab.
	/// </summary>
	private IEnumerator ParticleSpawner()
	{
		// The first spawn happens immediately; the wait comes after it.
		while (true)
		{
			// The pool is looked up by name on every spawn, so poolName must name an existing
			// pool.
			PoolManager.Pools[poolName].Spawn(prefab, transform.position, transform.rotation);
			yield return new WaitForSeconds(spawnInterval);
		}
	}
}
