/*
 * Destroys its game object lifeTime seconds after Start runs.
 */
using UnityEngine;

public class BulletLife : MonoBehaviour {

	public float lifeTime;
	
	void Start () {
		Destroy(gameObject,lifeTime);
	}
	
	void Update () {
	
	}
}
