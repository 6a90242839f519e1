using UnityEngine;

/// <summary>
/// Caches one moving-emitter setting as a child object, so later emits with the same id skip
/// parsing the text again.
/// </summary>
public class MovingEmitterConfigData : MonoBehaviour {

	public int memitterId;
	public int bulletId;
	public float initialInterval;
	public float x_Offset;
	public float y_Offset;
	public bool lineMove;
	public bool rotateMove;
	public float lineSpeed;
	public float rotateSpeed;
	public float accerlation;
	public float accerlationRotate;
	public int maxBullet;
	public int maxEmitter;
	public float lineMoveAngle;
	public bool lineMoveDirection;
	public bool rotateMoveDirection;
	public float maxBulletSpeed;
	public float minBulletSpeed;
	public float maxBulletAngle;
	public float minBulletAngle;
}
