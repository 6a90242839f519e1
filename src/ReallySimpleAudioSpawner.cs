using UnityEngine;
using System.Collections;
using PathologicalGames;

/// <summary>
/// This really simple example
/// </summary>
public class ReallySimpleAudioSpawner : MonoBehaviour
{
	public AudioSource prefab;        // The prefab that will be spawned
	
	private SpawnPool pool;                // The pool that owns this component
	public float spawnInterval = 2f;    // How often to spawn
	
	
	private void Start()
	{
		// The SpawnPool must sit on this same GameObject; otherwise pool is null and the first
		// Spawn throws.
		pool = GetComponent<SpawnPool>();
		StartCoroutine(Spawner());
	}
	
	/// <summary>
	/// Spawn this prefab on an interval
	/// </summary>
	private IEnumerator Spawner()
	{
		while (true)
		{
			AudioSource instance = pool.Spawn(prefab, transform.position, transform.rotation);
			
			// Adjust the isntance
			instance.pitch = Random.Range(0.7f, 1.4f);
			
			// Wait for the duration
			yield return new WaitForSeconds(spawnInterval);
		}
	}
}
