/*
 * Holds one bullet's movement settings: aiming flags, fixed angle, acceleration, circling radius
 * and speed, and start delay. The constructor zeroes them all, and BulletMoveBarCon.Init reads
 * them.
 */
using UnityEngine;

public class BulletMoveConfig 
{

	
	public int id;
		
	public bool playerFlag;
	public float playerFlagSpeed;	
	public float playerFlagTime;	
	
	public bool enemyFlag;
	public float angle;
	
	public float acceleration;	
	public float accAngle;	
	public float accTime;	
	
	public float radius;	
	public float rotateSpeed;
	
	public float startTime;
	
	public BulletMoveConfig()
	{
		id = 0;
		playerFlag = false;
		playerFlagSpeed = 0f;
		playerFlagTime = 0f;
		enemyFlag = false;
		angle = 0f;
		
		acceleration = 0f;
		accAngle = 0f;
		accTime = 0f;
		
		radius = 0f;
		rotateSpeed = 0f;
		
		startTime = 0f;
	}

}
