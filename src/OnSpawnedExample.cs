/*
 * Writes a log line naming this object and its pool each time that pool spawns or despawns it.
 */
using UnityEngine;
using PathologicalGames;

/// <summary>
/// Test that demonstrates OnSpawned and OnDespawned messages
/// </summary>
public class OnSpawnedExample:MonoBehaviour
{
	void OnSpawned(SpawnPool pool)
	{
		Debug.Log( string.Format( "OnSpawnedExample | OnSpawned running for '{0}' in pool '{1}'.", name, pool.poolName ) );
	}
	
	void OnDespawned(SpawnPool pool)
	{
		Debug.Log( string.Format( "OnSpawnedExample | OnDespawned unning for '{0}' in pool '{1}'.", name, pool.poolName ) );
	}
}
