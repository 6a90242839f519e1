/*
 * Holds one bullet movement config on a cached child object that Emit searches by id and fills
 * from text.
 */
using UnityEngine;

public class BulletMoveConfigData : MonoBehaviour {

	public int id;
	public float Acceleration;
	public float InitialDirection;
	public float InitialAngle;
	public bool playerDirection;	
	public float accDirection;	
	public float accTime;
	public float radius;	
	public float playerFlagSpeed;	
	public float playerFlagTime;	
	public float rotateSpeed;
	public float delay;
}
