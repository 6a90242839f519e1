/*
 * Moves a bullet each frame in one of two modes. In the first it travels straight along its local
 * right axis, with optional acceleration and homing. In the second it circles a centre point that
 * drifts at the bullet's speed. Init picks the heading from a BulletMoveConfig (aim at the player,
 * at the first blocking enemy, or use the config angle). BeginMove then builds the acceleration,
 * and AdjustRotate starts motion immediately or, when delay is nonzero, in a coroutine after that
 * delay. Reset clears motion state only after Start has run.
 */
using UnityEngine;
using System.Collections;

public class BulletMove : MonoBehaviour {

	/// <summary>
	/// Update does nothing until BeginMove sets this.
	/// </summary>
	public bool canMove;
	Vector3 vc;
	
	public int id;
	public float Acceleration = 0f;
	public float InitialDirection = 0f;
	public float InitialSpeed = 0f;
	public float InitialAngle=0f;
	public bool playerDirection = false;
	public float accDirection=0f;
	public float accTime;
	private bool accFlag;
	/// <summary>
	/// Velocity gained from acceleration, added to the base speed on each frame.
	/// </summary>
	private Vector3 currAcc = new Vector3(0,0,0); 
	//true 时，子弹技能可以根据 InitialDirection 改变方向
	public bool changeBulletMoveDirection;
	private float startTime;
	private Vector3 v3Acceleration;
	
	public float radius;
	public float rotateSpeed;
	private Vector3 rotatePoint;
	private Vector3 rotateDirection;
	private bool _rotFlag;
	
	private float totlaDisX;
	private float totlaDisY;
	private float roteAngle;
	private Vector3 startPoint;
	private bool _playerFlag;
	public float delay;
	private float origAngle;
	private bool alwaysPlayerFlag = false;
	private float playerFlagSpeed = 0f;
	private float playerFlagTime = 0f;
	/// <summary>
	/// Set in Start; until then Reset leaves every field untouched.
	/// </summary>
	private bool CreateFlag = false;
	/// <summary>
	/// The acceleration direction is the +x axis rotated by accDirection when that is nonzero.
	/// Otherwise it is rotated by 180-origAngle, or left unrotated when the bullet is player-aimed.
	/// With origAngle 90 the vector is rotated by 90 degrees. It stays in local space because
	/// Translate applies it relative to the bullet.
	/// </summary>
	public void BeginMove()
	{
		//init speed.
		if(Acceleration>0)
		{
			Vector3 vA = new Vector3(1,0,0);
			Vector3 vB = Vector3.zero;
			if(accDirection!=0)
			{
				Quaternion  q = Quaternion.Euler(0,0,accDirection);
				vB = q*vA;
			}
			else{
				Quaternion  q = Quaternion.Euler(0,0,180-origAngle);
				if(!playerDirection)
				{
					vB = q*vA;
				}
				else{
					vB = vA;
				}
			}
			vB = Vector3.Normalize(vB);
			v3Acceleration = vB*Acceleration;
		}
		//rotate
		AdjustRotate();
		canMove = true;
	}
	void Start()
	{
		CreateFlag = true;
	}
	public void Reset()
	{
		if(CreateFlag) { 
			currAcc = new Vector3(0,0,0);
			v3Acceleration = new Vector3(0,0,0);
			Acceleration = 0f;
			canMove = false;
			changeBulletMoveDirection = false;
			_playerFlag = false;
			accFlag = false;
			playerDirection = false;
			playerFlagSpeed = 0f;
			alwaysPlayerFlag = false;
			rotateSpeed = 0f;
			radius = 0f;
			_rotFlag = false;
			vc = Vector3.zero;
			roteAngle = 0f;
			totlaDisX = 0f;
			totlaDisY = 0f;
		}
	}
	
	public void Init(float speed,float angle,BulletMoveConfig bmc)
	{
		origAngle = angle;
		InitialDirection = angle;
		InitialSpeed = speed;

		InitialAngle = 0f;
		if(bmc!=null)
		{
			playerFlagSpeed = bmc.playerFlagSpeed;
			playerFlagTime = bmc.playerFlagTime;
			if(bmc.playerFlag)
			{
				//朝向自机
				InitialDirection = getPlayerAngle();
				accDirection = 0f;
				playerDirection = true;
				// Set only for player-aimed bullets that also orbit; Update uses it to pick the
				// drift direction.
				if(bmc.radius !=0f && bmc.rotateSpeed !=0f)
				{
					_playerFlag = true;
				}
			}
			else if(bmc.enemyFlag)
			{
				InitialDirection = getEnemyAngle();
				accDirection = 0f;
			}
			else{
				//根据通过BulletMoveConfig的 angle来变化方向
				InitialAngle = bmc.angle ;
				// Example: bmc.angle 30 gives InitialDirection 210. An angle outside -180 to 180,
				// such as 999, keeps the passed angle instead.
				if(InitialAngle<=180f && InitialAngle>=-180f)
				{
					InitialDirection = InitialAngle+180f;//BulletMoveConfig 里已经把方向反了
				}else{
					InitialDirection = angle;
				}
				accDirection = bmc.accAngle;
			}
			delay = bmc.startTime;
			id = bmc.id;
			Acceleration = bmc.acceleration;
			accTime = bmc.accTime;
			
			radius = bmc.radius;
			rotateSpeed = bmc.rotateSpeed;
		}
		if(changeBulletMoveDirection)
		{
			transform.rotation = Quaternion.Euler(0,0,InitialDirection);
		}
		BeginMove();
	}
	//获得玩家坐标角度
	float getPlayerAngle()
	{
		Vector3 dir = Vector3.zero;
		if(Main.levelControl.GetPlayer()!=null && Main.levelControl.GetPlayer().activeSelf)
		{
			dir = Main.levelControl.GetPlayer().transform.position - gameObject.transform.position;
		}
		else if(Main.levelControl.GetPlayer2()!=null && Main.levelControl.GetPlayer2().activeSelf)
		{
			dir = Main.levelControl.GetPlayer2().transform.position - gameObject.transform.position;
		}
		else{
			return 180f;
		}

		dir.z = 0;
		Vector3 da = new Vector3(-1f,0f,0f);

		float angle = Mathf.Acos(Vector3.Dot(dir.normalized,da.normalized))* Mathf.Rad2Deg;
		
		//判断角度
		if(da.normalized.y  <dir.normalized.y)
		{
			angle = 180f - angle;
		}
		else{
			angle =  180f+angle;
		}
		return angle;
	}
	//获取敌军角度
	float getEnemyAngle()
	{
		
		if(Main.levelControl.allBlockEnemys.Count>0)
		{
			Vector3  dir = Main.levelControl.allBlockEnemys[0].transform.position - gameObject.transform.position;
			dir.z = 0;
			Vector3 da = new Vector3(1f,0f,0f);

			float angle = 0f;
			
			//判断角度
			if(da.normalized.y  <dir.normalized.y)
			{
				 angle = Mathf.Acos(Vector3.Dot(dir.normalized,da.normalized))* Mathf.Rad2Deg;
			}
			else{
				 angle = Mathf.Asin(Vector3.Dot(dir.normalized,da.normalized))* Mathf.Rad2Deg-90f;
			}
			return angle;
		}
		return 0f;
	}
	void AdjustRotate()
	{
		if(delay!=0){
			transform.rotation = Quaternion.Euler(transform.rotation.x,transform.rotation.y,origAngle);
			StartCoroutine(AdjustBulletAngle());
		}else{
			// Only when both radius and rotateSpeed are nonzero. Otherwise vc stays zero and
			// startPoint equals the current position.
			if(radius !=0f && rotateSpeed !=0f)
			{
				vc=transform.rotation*new Vector3(radius,0f,0f);
				rotatePoint=transform.position+vc;
				_rotFlag = true;
			}
			if(InitialDirection!=0)
			{
				transform.rotation = Quaternion.Euler(0,0,InitialDirection);
			}
			startPoint = transform.position-vc;
			accFlag = true;
			// Real time ignores Time.timeScale; accTime and playerFlagTime are measured against
			// this value.
			startTime = Time.realtimeSinceStartup;
		}
	}
	
	void Update () {
		if(canMove)
		{
			// When accTime is 0 or less, the flag clears but the acceleration is kept forever.
			// With accTime 0.5, acceleration is zeroed after 0.5 real seconds, and currAcc keeps
			// the speed already gained.
			if(accFlag)
			{
				if(accTime<=0){
					accFlag = false;
				}
				if(accTime>0 && Time.realtimeSinceStartup - startTime>accTime)
				{
					v3Acceleration = new Vector3(0,0,0);
					accFlag = false;
				}
			}
			currAcc += Time.deltaTime*v3Acceleration;
			if(!_rotFlag)
			{
				// Homing turns toward the player by playerFlagSpeed*deltaTime each frame and stops
				// for good after playerFlagTime.
				if(alwaysPlayerFlag)
				{
					if(playerFlagTime>0 && Time.realtimeSinceStartup - startTime>playerFlagTime)
					{
						playerFlagSpeed = 0f;
						alwaysPlayerFlag = false;
					}
					transform.rotation = Quaternion.Slerp(transform.rotation,Quaternion.Euler(0,0,getPlayerAngle()),playerFlagSpeed*Time.deltaTime);
				}
				transform.Translate(Vector3.right*Time.deltaTime*InitialSpeed +  currAcc*Time.deltaTime);
				
			}else{
				roteAngle+=rotateSpeed*Time.deltaTime;
				//根据玩家方向判断子弹的输出方向
				if(InitialDirection==0)
				{
					totlaDisX += Time.deltaTime*InitialSpeed*Mathf.Cos(Mathf.PI*origAngle/180);
					totlaDisY += Time.deltaTime*InitialSpeed*Mathf.Sin(Mathf.PI*origAngle/180);
				}else{
					if(_playerFlag)
					{
						totlaDisX += Time.deltaTime*InitialSpeed*Mathf.Cos(Mathf.PI*InitialDirection/180);
						totlaDisY += Time.deltaTime*InitialSpeed*Mathf.Sin(Mathf.PI*InitialDirection/180);
					}else{
						totlaDisX += Time.deltaTime*InitialSpeed*Mathf.Cos(Mathf.PI*(InitialDirection-180)/180);
						totlaDisY += Time.deltaTime*InitialSpeed*Mathf.Sin(Mathf.PI*(InitialDirection-180)/180);
					}
				}
						
				// Position is startPoint plus the radius at roteAngle, minus the accumulated
				// drift.
				rotatePoint.x=radius*Mathf.Cos(Mathf.PI*roteAngle/180) - totlaDisX+startPoint.x;
				rotatePoint.y=radius*Mathf.Sin(Mathf.PI*roteAngle/180)- totlaDisY+startPoint.y;
				transform.position=rotatePoint;
			}
		}
	}
	/// <summary>
	/// Runs only when delay is nonzero. It re-aims at the player at this moment and is the only
	/// place that enables homing.
	/// </summary>
	IEnumerator AdjustBulletAngle()
	{
		yield return new WaitForSeconds(delay);
		if(InitialDirection!=0)
		{
			if(playerDirection)
			{
				InitialDirection = getPlayerAngle();
			}
			transform.rotation = Quaternion.Euler(0,0,InitialDirection);
		}
		if(radius !=0f && rotateSpeed !=0f)
		{
			vc=transform.rotation*new Vector3(radius,0f,0f);
			rotatePoint=transform.position+vc;
			_rotFlag = true;
		}
		if(playerFlagSpeed>0)
		{
			alwaysPlayerFlag = true;
		}
		// Offsets by radius along world x, whereas the immediate path uses the rotated vc.
		startPoint = transform.position-new Vector3(radius,0f,0f);
		accFlag = true;
		startTime = Time.realtimeSinceStartup;
	}

	void OnDisable()
	{
		// Removes this bullet from the pause manager's records when it is disabled.
		if(Main.gamePauseMgr!=null)
		{
			Main.gamePauseMgr.RemoveBullets(this);
		}
	}
}
