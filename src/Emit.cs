/*
 * Spawns bullet patterns or moving sub-emitters on a shared heartbeat clock. Init copies an
 * emitter config, Start registers with the time manager and records the starting beat, and
 * handleHeartBeat fires on beats aligned with startTime and intervalTime while startFlag is set.
 * Plain bullets are placed around the emitter by angle and radius and driven by a
 * BulletMoveBarCon. Per-track movement configs come from children of "BulletMoveConfig" or are
 * loaded from text resources and cached there. Moving emitters use the same lookup-then-cache
 * pattern under "MovingEmitterConfig".
 */
using UnityEngine;
using System.Collections.Generic;


///the bulet emmiter
public class Emit : MonoBehaviour,IHeartBeat {
	
	private PlayerController pc;
	/// <summary>
	/// The identifier.
	/// </summary>
	public int id;
	private int lastId;
	
	/// <summary>
	/// The bullet identifier.
	/// </summary>
	public int bulletId;
	/// <summary>
	/// The start time.
	/// </summary>
	public int startTime;
	/// <summary>
	/// The last time.
	/// </summary>
	public int lastTime;	
	/// <summary>
	/// The interval time.
	/// </summary>
	public int intervalTime;
	/// <summary>
	/// The minimum angle.
	/// </summary>
	public float minAngle;
	/// <summary>
	/// The max angle.
	/// </summary>
	public float maxAngle;
	/// <summary>
	/// The minimum speed.
	/// </summary>
	public float minSpeed;
	/// <summary>
	/// The max speed.
	/// </summary>
	public float maxSpeed;	
	/// <summary>
	/// The minimum radius.
	/// </summary>
	public float minRadius;	
	/// <summary>
	/// The max radius.
	/// </summary>
	public float maxRadius;	
	/// <summary>
	/// The flag random.
	/// </summary>
	public bool flagRandom;	
	/// <summary>
	/// The track.
	/// </summary>
	public int track;	
	/// <summary>
	/// The bullet per track.
	/// </summary>
	public int bulletPerTrack;
	
	
	/// <summary>
	/// A nonzero movingEmitterId makes every firing spawn a moving emitter instead of plain
	/// bullets.
	/// </summary>
	public int movingEmitterId;
	public int emitterId;
	public float initialInterval;
	/// <summary>
	/// The bullet moves.
	/// </summary>
	public List<int> bulletMoves = new List<int>();
	
	/// <summary>
	/// Beat captured in Start; startTime, lastTime and each interval are counted in beats from
	/// here, not from StartEmmit.
	/// </summary>
	private uint startHeartBeat;
	
	/// <summary>
	/// The weapon position.
	/// </summary>
	public Transform weaponPos;
	/// <summary>
	/// The start flag.
	/// </summary>
	public bool startFlag;

	/// <summary>
	/// The effect.
	/// </summary>
	public GameObject effect;

	/// <summary>
	/// The _has emit.
	/// </summary>
	private bool _hasEmit;

	/// <summary>
	/// The sprite tex.
	/// </summary>
	public Sprite spriteTex;

	public void Init(EmmiterConfig ec,bool _effect)
	{
		id = ec.id;
		lastId = id;
		bulletId = ec.bulletid;
		// The moving-emitter branch needs both values nonzero; it leaves the angle, speed, radius,
		// spread and bulletMoves fields as they were.
		if (ec.movingEmitterId != 0 && ec.initialInterval != 0)
		{
			movingEmitterId = ec.movingEmitterId;
			initialInterval = ec.initialInterval;
			if (ec.emitterId != 0)
			{
				emitterId = ec.emitterId;
			}
		}
		else
		{
			
			minAngle = ec.minAngle;
			maxAngle = ec.maxAngle;
			minSpeed = ec.minSpeed;
			maxSpeed = ec.maxSpeed;
			
			minRadius = ec.minRadius;
			maxRadius = ec.maxRadius;
			flagRandom = ec.random;
			
			track = ec.track;
			bulletPerTrack = ec.bulletPerTrack;
			
			// An empty list keeps the current bulletMoves; a non-empty one is the config's own
			// list, shared by reference.
			if (ec.bulletMoves.Count > 0)
			{
				bulletMoves = ec.bulletMoves;
			}
		}
		
		startTime = ec.startTime;
		lastTime = ec.lastTime;
		intervalTime = ec.interval;
		
	}
	
	/// <summary>
	/// Emmit bullets
	/// </summary>
	private void EmmitBullet()
	{
		
		// Fixed offset added to every angle, so a configured angle of 0 aims along -x, since
		// rotating (1,0,0) by 180 degrees gives (-1,0,0).
		float enemyAngle = 180;
		
		Object bulletPrefab =Resources.Load("Prefabs/BarrageConfig/bullet", typeof(GameObject));			

		
		Vector3 originPosition = gameObject.transform.position;
		
		if (flagRandom)
		{
			// Random mode ignores track order: track 3 with bulletPerTrack 4 gives 12 bullets,
			// each with its own random angle, speed and spawn radius.
			int total = track*bulletPerTrack;
			for(int i= 0;i < total;i++)
			{
				
				float angle = Random.Range(minAngle,maxAngle)+enemyAngle;
				float speed = Random.Range(minSpeed,maxSpeed);
				float initRadius = Random.Range(minRadius,maxRadius);	
				
				GameObject pf = Instantiate(bulletPrefab) as GameObject;
				pf.GetComponent<SpriteRenderer>().sprite =  spriteTex;
				
				
				Vector3 initialDirection = new Vector3(1,0,0);
				
				Quaternion q = Quaternion.Euler(0,0,angle);
				Vector3 currDirection = q*initialDirection;
				currDirection = Vector3.Normalize(currDirection);
				
				// Spawns the bullet initRadius units out along its firing angle; angle 180 with
				// radius 2 puts it 2 units left of the emitter.
				pf.transform.position =  originPosition + currDirection * initRadius;
				pf.transform.parent =  BarrageController.bulletParent;
				
				//add the bulletMoveBarCon class
				BulletMoveBarCon bc = null;
				if (pf.GetComponent<BulletMoveBarCon>() == null)
				{
					pf.AddComponent<BulletMoveBarCon>();
				}
				bc = pf.GetComponent<BulletMoveBarCon>();
				
				//remove the component moving emitter
				if (pf.GetComponent<MovingEmitter>() != null)
				{
					// Removes any MovingEmitter so the instance moves only through bc; Destroy
					// takes effect at the end of the frame.
					Destroy(pf.GetComponent<MovingEmitter>());
				}
				
				// With a null config, Init uses the passed speed and angle and skips the
				// config-driven settings.
				bc.Init(speed,angle,null);
				
				
				
			}
			
		}
		else
		{
			// Track index i sets the angle and picks the bulletMoves entry; j sets speed and spawn
			// radius within the track.
			for(int i= 0;i < track;i++)
			{
				for (int j = 0;j<bulletPerTrack;j++)
				{
					float angle = 0;
					if (track != 2)
					{
						// The span is cut into track equal steps and maxAngle itself is never
						// reached: min 0, max 360, track 4 gives 180, 270, 360, 450 after the
						// offset.
						angle = (maxAngle - minAngle)*i/(track)+minAngle+enemyAngle;
					}
					else
					{
						// With exactly two tracks the pair lands on both ends: min -30, max 30
						// gives 150 and 210.
						angle = (maxAngle - minAngle)*i+minAngle+enemyAngle;
					}
					// Min 2, max 6, bulletPerTrack 4 gives speeds 2, 3, 4, 5, so the last bullet
					// stays below maxSpeed; initRadius steps the same way.
					float speed = (maxSpeed - minSpeed)*j/bulletPerTrack+minSpeed;
					float initRadius = (maxRadius - minRadius)*j/bulletPerTrack+minRadius;	
					
					GameObject pf = Instantiate(bulletPrefab) as GameObject;
					pf.GetComponent<SpriteRenderer>().sprite =  spriteTex;
					
					
					Vector3 initialDirection = new Vector3(1,0,0);
					
					Quaternion q = Quaternion.Euler(0,0,angle);
					Vector3 currDirection = q*initialDirection;
					currDirection = Vector3.Normalize(currDirection);
					
					pf.transform.position =  originPosition + currDirection *initRadius;
					pf.transform.parent = BarrageController.bulletParent;
					
					//add the bulletMoveBarCon class
					BulletMoveBarCon bc = null;
					if (pf.GetComponent<BulletMoveBarCon>() == null)
					{
						pf.AddComponent<BulletMoveBarCon>();
					}
					bc = pf.GetComponent<BulletMoveBarCon>();		
					
					//remove the component moving emitter
					if (pf.GetComponent<MovingEmitter>() != null)
					{
						Destroy(pf.GetComponent<MovingEmitter>());
					}

					//add the compoent for specific 
					BulletMoveConfig bmc = null;
					// Tracks past the end of bulletMoves get a null config.
					if (bulletMoves.Count > i)
					{
						bmc = new BulletMoveConfig();
						BulletMoveConfigData bmcd = null;
						bool getFlag = false;
						
						// Needs a child named "BulletMoveConfig" whose children each carry a
						// BulletMoveConfigData; the first one matching the id is copied, with
						// playerDirection mapped to playerFlag and delay to startTime.
						for (int j2 = 0; j2<transform.FindChild("BulletMoveConfig").childCount;j2++)
						{
							if (transform.FindChild("BulletMoveConfig").GetChild(j2).GetComponent<BulletMoveConfigData>().id == bulletMoves[i])
							{
								bmcd = transform.FindChild("BulletMoveConfig").GetChild(j2).GetComponent<BulletMoveConfigData>();
								bmc.id = bmcd.id;
								
								bmc.playerFlag = bmcd.playerDirection;
								bmc.playerFlagSpeed = bmcd.playerFlagSpeed;
								bmc.playerFlagTime = bmcd.playerFlagTime;
								
								// Always false on this path, so these bullets never take
								// BulletMoveBarCon's enemy-aiming branch.
								bmc.enemyFlag = false;
								
								bmc.angle = bmcd.InitialAngle;
								
								bmc.acceleration = bmcd.Acceleration;
								bmc.accAngle = bmcd.accDirection;
								bmc.accTime = bmcd.accTime;
								
								bmc.radius = bmcd.radius;
								bmc.rotateSpeed = bmcd.rotateSpeed;
								
								bmc.startTime = bmcd.delay;
								
								getFlag = true;
								break;
							}
						}
						
						// On a cache miss a BulletMove prefab is parented under BulletMoveConfig
						// and named by the id. Its id is set before the read, so even a failed
						// read leaves an entry that later emissions find, while this bmc keeps its
						// constructor zeros.
						if (!getFlag)
						{
							GameObject go = Instantiate(Resources.Load("Prefabs/BarrageConfig/BulletMove")) as GameObject;
							
							go.name = bulletMoves[i]+"";
							go.transform.parent = transform.FindChild("BulletMoveConfig");
							
							
							bmcd = go.GetComponent<BulletMoveConfigData>();
							bmcd.id = bulletMoves[i];
							
							
							LocalIzationBMC localIzationBMC = go.GetComponent<LocalIzationBMC>();
							
							// A missing key comes back as an empty string, which the Parse calls
							// reject with a FormatException.
							if (localIzationBMC.ReadBulletMoveText(bulletMoves[i]))
							{
								bmc.id = int.Parse(localIzationBMC.LocalizeBMC("id"));
								
								if (localIzationBMC.LocalizeBMC("playerFlag") == "1")
								{
									bmc.playerFlag = true;
								}
								else
								{
									bmc.playerFlag = false;
								}
								
								bmc.playerFlagSpeed = float.Parse(localIzationBMC.LocalizeBMC("playerFlagSpeed"));
								bmc.playerFlagTime = float.Parse(localIzationBMC.LocalizeBMC("playerFlagTime"));
								
								bmc.enemyFlag = false;
								
								bmc.angle = float.Parse(localIzationBMC.LocalizeBMC("angle"));
								
								bmc.acceleration = float.Parse(localIzationBMC.LocalizeBMC("acceleration"));
								bmc.accAngle = float.Parse(localIzationBMC.LocalizeBMC("accAngle"));
								bmc.accTime = float.Parse(localIzationBMC.LocalizeBMC("accTime"));
								
								bmc.radius = float.Parse(localIzationBMC.LocalizeBMC("radius"));
								// rotateSpeed is read from the key "angleSpeed".
								bmc.rotateSpeed = float.Parse(localIzationBMC.LocalizeBMC("angleSpeed"));
				
								bmc.startTime = float.Parse(localIzationBMC.LocalizeBMC("startTime"));
								
								
								
								
								
								// Writes the parsed values back into the cached component, so the
								// next emission of this id takes the lookup branch above instead
								// of reading the resource again.
								bmcd.id = bmc.id;
								
								bmcd.playerDirection = bmc.playerFlag;
								bmcd.playerFlagSpeed = bmc.playerFlagSpeed;
								bmcd.playerFlagTime = bmc.playerFlagTime;
								
						
								
								bmcd.InitialAngle = bmc.angle;
								
								bmcd.Acceleration = bmc.acceleration;
								bmcd.accDirection = bmc.accAngle;
								bmcd.accTime = bmc.accTime;
								
								bmcd.radius = bmc.radius;
								bmcd.rotateSpeed = bmc.rotateSpeed;
								
								bmcd.delay = bmc.startTime;
							}
							
						}
						
					}
					
				
				
					
					bc.Init(speed,angle,bmc);
				}
				
			}
		}
		

	}

	/// <summary>
	/// Spawns one moving emitter per firing from the bullet prefab, swapping its bullet components
	/// for a MovingEmitterBarCon. It is parented under this emitter rather than the shared bullet
	/// parent and given this emitter's ids, interval, bulletMoves, position and sprite.
	/// </summary>
	private void EmmitMovingEmitter()
	{		
		// Null when the id has neither a cached child nor a readable resource; it is passed on as
		// is.
		MovingEmitterConfig mec = InitialMovingEmitterData(movingEmitterId);
		

		GameObject go = null;
		go = Instantiate(Resources.Load("Prefabs/BarrageConfig/bullet")) as GameObject;

		Destroy(go.GetComponent<BulletMoveBarCon>());
		Destroy(go.GetComponent<BulletLife>());
		go.AddComponent<MovingEmitterBarCon>();

		go.transform.parent = transform;

		go.GetComponent<MovingEmitterBarCon>().Initial(id,mec,bulletId,emitterId,initialInterval,bulletMoves,gameObject.transform.position,spriteTex);

	}
	
	
	/// <summary>
	/// Builds a moving-emitter config from a cached child under "MovingEmitterConfig" whose
	/// memitterId matches, or loads it from text and caches the result.
	/// </summary>
	public MovingEmitterConfig InitialMovingEmitterData(int movingEmiId)
	{
		MovingEmitterConfig mec = new MovingEmitterConfig();
		
		MovingEmitterConfigData mecd = null;
		
		bool getFlag = false;
		for (int i = 0; i<transform.FindChild("MovingEmitterConfig").childCount;i++)
		{
			if (transform.FindChild("MovingEmitterConfig").GetChild(i).GetComponent<MovingEmitterConfigData>().memitterId == movingEmiId)
			{
				mecd = transform.FindChild("MovingEmitterConfig").GetChild(i).GetComponent<MovingEmitterConfigData>();
				
				mec.id = mecd.memitterId;
				mec.bulletId = mecd.bulletId;
				mec.initialInterval = mecd.initialInterval;
				mec.x_offset = mecd.x_Offset;
				mec.y_offset = mecd.y_Offset;
				mec.lineMove = mecd.lineMove;
				mec.rotateMove = mecd.rotateMove;
				
				mec.line_speed = mecd.lineSpeed;
				mec.rotate_speed = mecd.rotateSpeed;
				
				mec.accerlation = mecd.accerlation;
				mec.accerlationRoate = mecd.accerlationRotate;
				
				mec.maxBullet = mecd.maxBullet;
				mec.maxEmitter = mecd.maxEmitter;
				
				mec.lineMoveAngle = mecd.lineMoveAngle;
				
				mec.lineMoveDirection = mecd.lineMoveDirection;
				mec.rotateMoveDirection = mecd.rotateMoveDirection;
				
				mec.bulletMaxSpeed = mecd.maxBulletSpeed;
				mec.bulletMinSpeed = mecd.minBulletSpeed;
				
				mec.bulletMaxAngle = mecd.maxBulletAngle;
				mec.bulletMinAngle = mecd.minBulletAngle;
				
				
				
				
				
				getFlag = true;
				
				break;
				
				
			}
		}

		
		
		// A failed read destroys the new child and returns null, so nothing is cached for that id.
		if (!getFlag)
		{
			GameObject go = Instantiate(Resources.Load("Prefabs/BarrageConfig/MovingEmitter")) as GameObject;
			
			go.name = movingEmiId+"";
			go.transform.parent = transform.FindChild("MovingEmitterConfig");
			
			
			mecd = go.GetComponent<MovingEmitterConfigData>();
			
			
			LocalIzationMovingEmi localIzationMovingEmi = go.GetComponent<LocalIzationMovingEmi>();
			
			if (localIzationMovingEmi.ReadMovingEmitterText(movingEmiId))
			{
				mec.id = int.Parse(localIzationMovingEmi.LocalizeMovingEmitter("id"));
				mec.bulletId = int.Parse(localIzationMovingEmi.LocalizeMovingEmitter("bulletId"));
				mec.initialInterval = float.Parse(localIzationMovingEmi.LocalizeMovingEmitter("initialInterval"));
				mec.x_offset = float.Parse(localIzationMovingEmi.LocalizeMovingEmitter("x_offset"));
				mec.y_offset = float.Parse(localIzationMovingEmi.LocalizeMovingEmitter("y_offset"));
				if (localIzationMovingEmi.LocalizeMovingEmitter("lineMove") == "1")
				{
					mec.lineMove = true;
				}
				else
				{
					mec.lineMove = false;
				}
				
				if (localIzationMovingEmi.LocalizeMovingEmitter("rotateMove") == "1")
				{
					mec.rotateMove = true;
				}
				else
				{
					mec.rotateMove = false;
				}
				
				mec.line_speed = float.Parse(localIzationMovingEmi.LocalizeMovingEmitter("line_speed"));
				mec.rotate_speed = float.Parse(localIzationMovingEmi.LocalizeMovingEmitter("rotate_speed"));			
				
				mec.accerlation = float.Parse(localIzationMovingEmi.LocalizeMovingEmitter("accerlation"));
				// The key "accerlationRotate" fills the field accerlationRoate.
				mec.accerlationRoate = float.Parse(localIzationMovingEmi.LocalizeMovingEmitter("accerlationRotate"));
				
				
				mec.maxBullet = int.Parse(localIzationMovingEmi.LocalizeMovingEmitter("maxBullet"));
				mec.maxEmitter = int.Parse(localIzationMovingEmi.LocalizeMovingEmitter("maxEmitter"));
				
				mec.lineMoveAngle = float.Parse(localIzationMovingEmi.LocalizeMovingEmitter("lineMoveAngle"));
				
				if (localIzationMovingEmi.LocalizeMovingEmitter("lineMoveDirection") == "1")
				{
					mec.lineMoveDirection = true;
				}
				else
				{
					mec.lineMoveDirection = false;
				}
				
				if (localIzationMovingEmi.LocalizeMovingEmitter("rotateMoveDirection") == "1")
				{
					mec.rotateMoveDirection = true;
				}
				else
				{
					mec.rotateMoveDirection = false;
				}
				
				
				mec.bulletMaxSpeed = float.Parse(localIzationMovingEmi.LocalizeMovingEmitter("bulletMaxSpeed"));
				mec.bulletMinSpeed = float.Parse(localIzationMovingEmi.LocalizeMovingEmitter("bulletMinSpeed"));
				
				mec.bulletMaxAngle = float.Parse(localIzationMovingEmi.LocalizeMovingEmitter("bulletMaxAngle"));
				mec.bulletMinAngle = float.Parse(localIzationMovingEmi.LocalizeMovingEmitter("bulletMinAngle"));
	
				
				mecd.memitterId = mec.id;
				mecd.bulletId = mec.bulletId;
				mecd.initialInterval = mec.initialInterval;
				mecd.x_Offset = mec.x_offset;
				mecd.y_Offset = mec.y_offset;
				mecd.lineMove = mec.lineMove;
				mecd.rotateMove = mec.rotateMove;
				
				mecd.lineSpeed = mec.line_speed;
				mecd.rotateSpeed = mec.rotate_speed;
				
				mecd.accerlation = mec.accerlation;
				mecd.accerlationRotate = mec.accerlationRoate;
				
				mecd.maxBullet = mec.maxBullet;
				mecd.maxEmitter = mec.maxEmitter;
				
				mecd.lineMoveAngle = mec.lineMoveAngle;
				
				mecd.lineMoveDirection = mec.lineMoveDirection;
				mecd.rotateMoveDirection = mec.rotateMoveDirection;
				
				mecd.maxBulletSpeed = mec.bulletMaxSpeed;
				mecd.minBulletSpeed = mec.bulletMinSpeed;
				
				mecd.maxBulletAngle = mec.bulletMaxAngle;
				mecd.minBulletAngle = mec.bulletMinAngle;
				
				return mec;
			}
			else
			{
				Destroy(go);
				return null;
			}
			
		}
		
		// Reached only after a cache hit, since both cache-miss outcomes return earlier.
		return mec;
	}
	
	
	
	/// <summary>
	/// Handles the heart beat.
	/// </summary>
	/// <param name='beat'>
	/// Beat.
	/// </param>
	public void handleHeartBeat(uint beat)
	{
		//if the current emitter is running?
		if (!startFlag)
		{			
			return ;
		}
		
		//if the current emitter has passed its lastTime, return
		if (lastTime > 0 && ((beat - startHeartBeat) > lastTime) )
		{
			// lastTime 0 means no end; otherwise firing stops once elapsed beats exceed lastTime,
			// so lastTime 20 allows elapsed 0 through 20.
			return ;
		}
		
		//if the current bullet has't come :startTime
		if ((beat - startHeartBeat) - startTime < 0)
		{
			// The uint elapsed count and the int startTime combine as long, so this can go
			// negative and holds firing back until startTime beats have passed.
			return ;
		}
		
		// Fires every intervalTime beats from startTime: startTime 5 and intervalTime 3 fire at
		// elapsed 5, 8, 11. intervalTime must be nonzero, as a zero modulus throws
		// DivideByZeroException.
		if (((beat - startHeartBeat) - startTime)%intervalTime == 0)
		{
			if (movingEmitterId == 0)
			{
				EmmitBullet();
			}
			else
			{
				EmmitMovingEmitter();
			}
			
		}

	}
	

	
	public void StartEmmit()
	{
		// Only enables firing; beats still count from Start, so firing resumes on the next beat
		// aligned with that origin.
		startFlag  = true;
	}
	
	public void StopEmmit()
	{
		// Bullets already fired keep moving; only future firings and the effect stop.
		startFlag = false;
		//Stop the effect
		if (effect != null) 
		{
			effect.gameObject.SetActive(false);
		}
	}
	
	
	void Start () {
		// Registers this IHeartBeat with Main.timeMgr and records the current beat as the zero
		// point for all timing.
		Main.timeMgr.registComponent(this);
	
		weaponPos = gameObject.transform;
		startHeartBeat = Main.timeMgr.getHeartBeat();
		
		//emmit the bullet at the very beginning

		if (startTime == 0 && startFlag)
		{
			// With startTime 0 and startFlag already set, the first volley fires here in Start
			// rather than waiting for a heartbeat.
			if (movingEmitterId == 0)
			{
				EmmitBullet();
			}
			else
			{
				EmmitMovingEmitter();
			}
			
		}
	
		
	}
	

	

}
