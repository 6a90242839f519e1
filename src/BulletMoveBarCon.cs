using UnityEngine;
using System.Collections;

/// <summary>
/// Drives one bullet: straight travel with optional acceleration, homing toward the player after a
/// delay, or orbiting a moving centre. Movement starts only once Init has run and canMove is set.
/// </summary>
public class BulletMoveBarCon : MonoBehaviour {
	
	public bool canMove;
	private Vector3 vc;
	/// <summary>
	/// The identifier.
	/// </summary>
	public int id;
	
	/// <summary>
	/// The initial acceleration.
	/// </summary>
	public float Acceleration;
	/// <summary>
	/// The initial direction.
	/// </summary>
	public float InitialDirection;
	/// <summary>
	/// The initial speed.
	/// </summary>
	public float InitialSpeed;	
	/// <summary>
	/// The initial angle.
	/// </summary>
	public float InitialAngle;	
	/// <summary>
	/// The player direction.
	/// </summary>
	public bool playerDirection;	
	/// <summary>
	/// The acceleration direction.
	/// </summary>
	public float accDirection;	
	/// <summary>
	/// The acc time.
	/// </summary>
	public float accTime;	
	/// <summary>
	/// The current acc.
	/// </summary>
	private Vector3 currAcc = new Vector3(0,0,0);	
	/// <summary>
	/// The acc flag.
	/// </summary>
	private bool accFlag;
	/// <summary>
	/// The start time.
	/// </summary>
	private float startTime;
	/// <summary>
	/// The v3 acceleration.
	/// </summary>
	private Vector3 v3Acceleration;	
	/// <summary>
	/// Decide the bullet direction using the bullet's euler angles y.
	/// </summary>
	public bool changeBulletMoveDirection;	
	/// <summary>
	/// The radius.
	/// </summary>
	public float radius;	
	/// <summary>
	/// The rotate speed.
	/// </summary>
	public float rotateSpeed;	
	/// <summary>
	/// The rotate point.
	/// </summary>
	private Vector3 rotatePoint;	
	/// <summary>
	/// The direction of the rotation.
	/// </summary>
	private Vector3 rotateDirection;	
	/// <summary>
	/// The rot flag.
	/// </summary>
	private bool _rotFlag;	
	/// <summary>
	/// The totla dis x.
	/// </summary>
	private float totlaDisX;	
	/// <summary>
	/// The totla dis y.
	/// </summary>
	private float totlaDisY;	
	/// <summary>
	/// The rote angle.
	/// </summary>
	private float roteAngle;	
	/// <summary>
	/// The start point.
	/// </summary>
	private Vector3 startPoint;	
	/// <summary>
	/// The player flag.
	/// </summary>
	private bool _playerFlag;
	
	/// <summary>
	/// The delay.
	/// </summary>
	public float delay;
	private float origAngle;
	private bool alwaysPlayerFlag;
	private float playerFlagSpeed;
	private float playerFlagTime;
	private bool CreateFlag;

	
	/// <summary>
	/// begin the bullet to move;
	/// </summary>
	public void BeginMove()
	{
		// Acceleration is built only when positive; a zero or negative value leaves v3Acceleration
		// at zero, so the bullet keeps its initial speed.
		if (Acceleration > 0)
		{
			//if the initialDirection = 0
			Vector3 initialDirection = new Vector3(1,0,0);
			//if the accDirection = 0;
			Vector3 CurrDirection = Vector3.zero;
			
			//bullet moving option:a = 0 a ~= 0 playerFlag
			if (accDirection != 0)
			{
				Quaternion q = Quaternion.Euler(0, 0, accDirection);
				
				CurrDirection = q* initialDirection;
			}
			else
			{
				// With no acceleration angle, the push follows the spawn angle mirrored by 180,
				// e.g. origAngle 200 gives a push at -20 degrees.
				Quaternion qr = Quaternion.Euler(0, 0, 180.0f - origAngle);
				if (!playerDirection)
				{					
					CurrDirection = qr * initialDirection;
				}
				else
				{
					// Player-aimed bullets take the push along local x, which Translate turns
					// along the bullet's own facing.
					CurrDirection = initialDirection;
				}
			}
			
			CurrDirection = Vector3.Normalize(CurrDirection);
			v3Acceleration = CurrDirection*Acceleration;
		}
		
		
		// AdjustRotate must run before canMove is set, since it fixes startPoint, the orbit centre
		// and startTime that Update reads.
		AdjustRotate();	
		
		canMove = true;

	}
	
	void Start()
	{
		CreateFlag = true;
		
	}

	/// <summary>
	/// Does anything only after Start has run, so a bullet that is still being created keeps the
	/// values it was given.
	/// </summary>
	public void Reset()
	{
		if (CreateFlag)
		{
			currAcc = new Vector3(0,0,0);
			v3Acceleration = new Vector3(0,0,0);
			Acceleration = 0;
			
			canMove = false;
			changeBulletMoveDirection = false;			
			_playerFlag = false;		
			accFlag = false;
			playerDirection = false;
			playerFlagSpeed = 0;	
			alwaysPlayerFlag = false;
						
			rotateSpeed = 0;
			radius = 0;
			_rotFlag = false;
			vc = Vector3.zero;
			roteAngle = 0;
			totlaDisX = 0;
			totlaDisY = 0;
						
		}

	}
		
	/// <summary>
	/// angle is the emitter's spawn angle in degrees; bmc may be null, and then the bullet flies
	/// straight at that angle and speed.
	/// </summary>
	public void Init(float speed,float angle,BulletMoveConfig bmc)
	{
		origAngle = angle;
		
		InitialDirection = angle;
		InitialSpeed = speed;
		InitialAngle = 0;
		if (bmc != null)
		{		
			playerFlagSpeed = bmc.playerFlagSpeed;
			playerFlagTime = bmc.playerFlagTime;
			//player flag
			if (bmc.playerFlag)
			{
				
				// Aims at the player from the bullet's current position, so the position must be
				// set before Init is called.
				InitialDirection = getPlayerAngle();
				accDirection = 0;
				playerDirection = true;
		
				//change the player's direction

				if (bmc.radius != 0 && bmc.rotateSpeed != 0)
				{
					
					// Records that an orbiting bullet was aimed at the player, so Update moves its
					// centre along InitialDirection without the 180 offset.
					_playerFlag = true;
				}
				
			}
			//the enemyFlag
			else if (bmc.enemyFlag)
			{
				InitialDirection = getEnemyAngle();
				accDirection = 0;
			}
			else
			 {
				//the bullet's angle = bmc.angle;
				InitialAngle = bmc.angle;
			
				// Only angles in -180..180 count as an override, shifted by 180 to match the
				// emitter's frame (0 becomes 180); anything outside keeps the spawn angle.
				if (InitialAngle <= 180 && InitialAngle >= -180)
				{
					InitialDirection = InitialAngle + 180;
				}
				//the bullet's angle = the bullet's angle;
				else
				{
					InitialDirection = angle;
				}
				accDirection = bmc.accAngle;
			
			}


			//delay
			delay = bmc.startTime;
			//acceleration
			id = bmc.id;
			Acceleration = bmc.acceleration;
			accTime = bmc.accTime;
			
			//rotation
			radius = bmc.radius;
			rotateSpeed = bmc.rotateSpeed;			
		}
		
		//after judgement,make the pattern's x-axis to point to the InitialDirection,because in user's 
		//mind the x - axis is the angle 0.
		if (changeBulletMoveDirection)
		{
			transform.rotation = Quaternion.Euler(0, 0, InitialDirection);
		}
		
		// Init always ends by starting movement, so every setting has to be in place before this
		// call.
		BeginMove();
		
	}
	/// <summary>
	/// Gets the player angle.
	/// </summary>
	private float getPlayerAngle()
	{
		Vector3 playerDirection = Vector3.zero;
		if (BarrageController._instance.player != null)
		{
			playerDirection = (BarrageController._instance.player.transform.position - gameObject.transform.position);
		}
		else
		{
			return 180.0f;
		}
		playerDirection.z = 0;
		
		Vector3 xAxis = new Vector3(-1,0,0);
		
		float angle = Mathf.Acos(Vector3.Dot(playerDirection.normalized,xAxis.normalized)) * Mathf.Rad2Deg;
		
		// Acos only gives 0..180, so the sign of y chooses the half-plane. Example: player
		// straight above gives acos 90 and an angle of 90.
		if (xAxis.normalized.y < playerDirection.normalized.y)
		{
			angle = 180 - angle;
		}
		else
		{
			angle = 180 + angle;
			
		}
		
		return angle;
	}
	
	/// <summary>
	/// Aims at the first enemy in allBlockEnemys and returns 0 when the list is empty.
	/// </summary>
	private float getEnemyAngle()
	{
		
		if (Main.levelControl.allBlockEnemys.Count > 0)
		{
			Vector3 enemyDerection = Main.levelControl.allBlockEnemys[0].transform.position-gameObject.transform.position;
			enemyDerection.z = 0;
			
			Vector3 xAxis = new Vector3(1,0,0);
			
			float angle = 0;
			if (xAxis.normalized.y < enemyDerection.normalized.y)
			{
				angle = Mathf.Acos(Vector3.Dot(enemyDerection.normalized,xAxis.normalized))* Mathf.Rad2Deg ;
			}
			else
			{
				angle = Mathf.Asin(Vector3.Dot(enemyDerection.normalized,xAxis.normalized))* Mathf.Rad2Deg -90;
				
			}
			
			return angle;
		}
		
		return 0.0f;

				
		
	}
	
	/// <summary>
	/// Adjusts the rotate.
	/// </summary>
	private void AdjustRotate()
	{

		//if the bullet has delay before moving
		if (delay != 0)
		{
			//angle recorr to the original angle	
			
			transform.rotation = Quaternion.Euler(transform.rotation.x,transform.rotation.y,origAngle);
			
			// A delayed bullet does not start accelerating or orbiting until the coroutine sets
			// accFlag and startTime.
			StartCoroutine(AdjustBulletAngle());
			
		}
		else
		{
			//if the bullet is rotating
			if (radius != 0 && rotateSpeed != 0)
			{
				// The orbit centre sits radius units along the bullet's current facing, so it has
				// to be found before the rotation is changed below.
				vc = transform.rotation* new Vector3(radius,0,0);
				rotatePoint = transform.position + vc;
				
				_rotFlag = true;
				
			}
			
			if (InitialDirection != 0)
			{
				transform.rotation = Quaternion.Euler(0,0,InitialDirection);;
			}
		
			// vc stays zero for bullets that do not orbit, so startPoint is then just the current
			// position.
			startPoint = transform.position - vc;
			
			accFlag = true;
			startTime = Time.realtimeSinceStartup;
		}
		

	}
	// Update is called once per frame
	void Update () {
		
		if (canMove)
		{
			//if the bullet is accelerat
			if (accFlag)
			{
				// An accTime of zero or less means the acceleration never stops.
				if (accTime <= 0)
				{
					accFlag = false;
				}
				
				// Uses real time rather than scaled time, so pausing through timeScale does not
				// halt the acceleration countdown.
				if (accTime > 0 && Time.realtimeSinceStartup-startTime > accTime)
				{
					v3Acceleration = new Vector3(0,0,0);					
					accFlag = false;
				}
			}
			
			// currAcc is an accumulated velocity, not a position, and Translate adds it to the
			// base speed each frame.
			currAcc +=  Time.deltaTime* v3Acceleration;
			
			//if the bullet is rotating
			if (!_rotFlag)
			{
				
				//flagSpeed: change the angle of the bullet
				if (alwaysPlayerFlag)
				{
					// A playerFlagTime of zero or less means homing lasts for the bullet's whole
					// life.
					if (playerFlagTime > 0 && Time.realtimeSinceStartup-startTime > playerFlagTime)
					{
						playerFlagSpeed = 0;				
						alwaysPlayerFlag = false;
					}
					transform.rotation = Quaternion.Slerp(transform.rotation,Quaternion.Euler(0,0,getPlayerAngle()),playerFlagSpeed*Time.deltaTime);
				}
				// Translate works in local space, so the bullet moves along its own facing plus
				// the accumulated acceleration.
				transform.Translate(Vector3.right*Time.deltaTime * InitialSpeed + currAcc * Time.deltaTime);
				
			}
			else
			{
				
				//rotate the bullet along the center,firstly initial the center point: totalDisX and totalDisY
				
				roteAngle += rotateSpeed*Time.deltaTime;
				
				
				// The orbit centre drifts in a straight line, and InitialDirection 0 is taken as
				// unset, so it falls back to origAngle.
				if (InitialDirection == 0)
				{
					totlaDisX += Time.deltaTime*InitialSpeed*Mathf.Cos(Mathf.PI*origAngle/180);
					totlaDisY += Time.deltaTime*InitialSpeed*Mathf.Sin(Mathf.PI*origAngle/180);
					
				}
				else
				{
					if (_playerFlag)
					{
						totlaDisX += Time.deltaTime*InitialSpeed*Mathf.Cos(Mathf.PI*InitialDirection/180);
						totlaDisY += Time.deltaTime*InitialSpeed*Mathf.Sin(Mathf.PI*InitialDirection/180);
					}
					else
					{
						totlaDisX += Time.deltaTime*InitialSpeed*Mathf.Cos(Mathf.PI*(InitialDirection-180)/180);
						totlaDisY += Time.deltaTime*InitialSpeed*Mathf.Sin(Mathf.PI*(InitialDirection-180)/180);
					}
					
				}
				
				
				// Position is the centre, minus the accumulated drift, plus a point on the circle
				// at roteAngle.
				rotatePoint.x = radius*Mathf.Cos(Mathf.PI*roteAngle/180)- totlaDisX+startPoint.x;
				rotatePoint.y = radius*Mathf.Sin(Mathf.PI*roteAngle/180)- totlaDisY+startPoint.y;
				
				transform.position = rotatePoint;
			}
		
		}
	}

	/// <summary>
	/// Runs after the delay. Player-aimed bullets take a fresh aim here, and homing is switched on
	/// only if playerFlagSpeed is positive.
	/// </summary>
	IEnumerator AdjustBulletAngle()
	{
		yield return new WaitForSeconds(delay);
		
		if (InitialDirection != 0)
		{
			if (playerDirection)
			{
				InitialDirection = getPlayerAngle();
			}
			transform.rotation = Quaternion.Euler(0,0,InitialDirection);
		}	
		
		if (radius != 0 && rotateSpeed != 0)
		{
			vc = transform.rotation* new Vector3(radius,0,0);
			rotatePoint = transform.position + vc;
			_rotFlag = true;
		}
		
		if (playerFlagSpeed > 0)
		{
			alwaysPlayerFlag = true;
		}
		
		// The bullet starts its circle where it stands, at angle 0, as on the undelayed path.
		startPoint = transform.position - new Vector3(radius,0,0);
		
		//if the bullet is accelerate
		accFlag = true;
		startTime = Time.realtimeSinceStartup;
	}
	
	
	
}
