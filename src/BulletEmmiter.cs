/*
 * Fires bullets, or launches a moving emitter, from this object on a heartbeat schedule driven by
 * Main.timeMgr. Init copies pattern and timing values from an EmmiterConfig and picks the
 * controller of whichever player is the parent. Start registers with the time manager, records the
 * starting beat, and fires once right away when startTime is zero and startFlag is already set.
 * handleHeartBeat then fires every intervalTime beats past startTime, within lastTime, while
 * StartEmmit/StopEmmit keep the flag set. Each shot's damage is the parent RoleController's attack
 * scaled by a bullet config's percent.
 */
using UnityEngine;

public class BulletEmmiter : MonoBehaviour,IHeartBeat
{
	PlayerController pc;
	ActionController actionCtrl;
	public int  id;
	int lastId;
	public int bulletId;
	public int startTime;
	public int lastTime;
	public int intervalTime;
	public float minAngle;
	public float maxAngle;
	public float minSpeed;
	public float maxSpeed;
	public float minRadius;
	public float maxRadius;
	public bool flagRandom;
	public int track;
	public int bulletPerTrack;
	public int movingEmitterId;
	public int emitterId;
	public float initialInterval;
	/// <summary>
	/// Beat captured in Start; every timing check in handleHeartBeat measures elapsed beats from
	/// it.
	/// </summary>
	uint startHeartBeat;
	public Transform weaponPos;
	public bool startFlag;
	public  GameObject effect;
	bool _hasEmit;

	public void Init(EmmiterConfig ec,bool _effect) {

		// Objects named "EmitPoint(Clone)" get no ActionController, so Start plays no attack
		// action for them.
		if (gameObject.name != "EmitPoint(Clone)") {
						actionCtrl = gameObject.GetComponentInParent<ActionController> ();

				} else {
			actionCtrl = null;
				}
		id = ec.id;
		lastId = id;
		bulletId = ec.bulletid;
		// Both movingEmitterId and initialInterval nonzero select moving-emitter mode; then the
		// angle, speed, radius and track fields keep whatever values they had, and emitterId is
		// only overwritten when the config's is nonzero.
		if(ec.movingEmitterId!=0 && ec.initialInterval!=0){
			movingEmitterId = ec.movingEmitterId;
			initialInterval = ec.initialInterval;
			if(ec.emitterId != 0){
				emitterId = ec.emitterId;	
			}
		}else{
		minAngle = ec.minAngle;
		maxAngle = ec.maxAngle;
		minSpeed = ec.minSpeed;
		maxSpeed = ec.maxSpeed;
		minRadius = ec.minRadius;
		maxRadius = ec.maxRadius;
		flagRandom = ec.random;
		track = ec.track;
		bulletPerTrack = ec.bulletPerTrack;
			}
		startTime = ec.startTime;
		lastTime = ec.lastTime;
		intervalTime = ec.interval;
		// Init needs a parent transform; if the parent is neither player, pc stays unset and
		// EmmitBullet plays no weapon sound.
		if(transform.parent.gameObject==Main.levelControl.GetPlayer()){
			pc = Main.levelControl.GetPlayerController ();		
		}
		else if(transform.parent.gameObject==Main.levelControl.GetPlayer2()){
			pc = Main.levelControl.GetPlayer2Controller();		
		}
	}

	void EmmitBullet()
	{
		BulletConfig bc = Main.dataLoader.bulletData.getBulletConfigById (bulletId);
		if(bc == null)
			return;
		// lastId is only assigned from id in Init, so unless id changes later, an existing effect
		// is reactivated on every shot.
		if (lastId == id && effect!=null) {
			effect.gameObject.SetActive(true);
				}

		float attackDir = 0f;
		// Non-player bullets get 180 degrees added, turning the whole angle range to face the
		// other way.
		if (!bc.playerBullet)
			attackDir = 180f;
		// The emit effect is created once and placed at the emitter's origin; if parenting throws,
		// it is handed back to the effect pool.
		if (effect == null) {
			effect = Main.dataLoader.EmitEffect(bc.effectEmit);
				if (effect != null) {
					try{
					effect.transform.parent = gameObject.transform;
					effect.transform.localPosition = Vector3.zero;
					}catch{
					Main.dataLoader.effectPool.Despawn(effect.transform);
					}
			}
		}
			
		if(bc.resource == "DaoDanM"){
		
			Main.soundControl.PlaySound("DaoDanFaSheAudio");
		}
		if(pc !=null){
			if(pc.typeOfWeapon == 1){
				
			Main.soundControl.PlaySound("JiQiangAudio");
			}
			else if(pc.typeOfWeapon == 2){
				Main.soundControl.PlaySound("JiGuangAudio");
			}
		}
		
		Vector3 center = gameObject.transform.position;
		if(flagRandom)
		{
			// Random mode fires track*bulletPerTrack bullets, e.g. 3 tracks of 2 gives 6, each
			// drawing angle, speed and radius independently.
			for(int i=track*bulletPerTrack,j=0;j<i;j++)
			{
				float angle = Random.Range(minAngle,maxAngle)+attackDir;
				float speed = Random.Range(minSpeed,maxSpeed);
				float radius = Random.Range(minRadius,maxRadius);
				GameObject obj = Main.dataLoader.CreateBullet(bc.resource);
				Vector3 xAxis = new Vector3(1,0,0);
				Quaternion q = Quaternion.Euler(0,0,angle);
				// Rotating the x axis by angle about z gives the flight direction; the bullet
				// starts radius units from the emitter along it.
				Vector3 v = q*xAxis;
				v = Vector3.Normalize(v);
				obj.transform.position = center + v * radius;
				BulletMove bm = null;
				// Pooled bullets keep or gain a BulletMove, and any MovingEmitter left on them is
				// removed.
				if (obj.GetComponent<BulletMove>() == null)
					obj.AddComponent<BulletMove>();
				bm = obj.GetComponent<BulletMove>();
				if(obj.GetComponent<MovingEmitter>()!=null)
					GameObject.Destroy(obj.GetComponent<MovingEmitter>());
			bm.Init (speed, angle, null);
				RoleController rc = obj.GetComponent<RoleController>();
				
					// Damage is truncated to int: parent attack 100 with percent 0.35 gives 35.
					rc.attack = (int)(this.transform.parent.GetComponent<RoleController>().attack * bc.percent);
				rc.InitBulletConfig(bc);
				// parentEmit bullets move with the emitter; others go under the level's shared
				// bulletParent.
				if (bc.parentEmit)
					obj.transform.parent = gameObject.transform;
				else
					obj.transform.parent = Main.levelControl.bulletParent;
			}
		}
		else
		{
			// Fixed mode: track index i spreads the angle, index j within a track spreads speed
			// and radius.
			for(int i=0;i<track;i++)
			{
				for(int j=0;j<bulletPerTrack;j++)
				{
					float angle = 0.0f;
					// With minAngle 0, maxAngle 90 and 3 tracks, angles are 0, 30, 60 (max never
					// reached); with 2 tracks the step is the full range, giving 0 and 90.
					if(track!=2)
						angle = i*(maxAngle-minAngle)/track + minAngle+attackDir;
					else
						angle = i*(maxAngle-minAngle) + minAngle+attackDir;
					// With minSpeed 2, maxSpeed 6 and 4 bullets per track, speeds are 2, 3, 4, 5.
					float speed = j*(maxSpeed-minSpeed)/bulletPerTrack + minSpeed;
					float radius = j*(maxRadius-minRadius)/bulletPerTrack+minRadius;
					GameObject obj = Main.dataLoader.CreateBullet(bc.resource);
					Vector3 xAxis = new Vector3(1,0,0);
					Quaternion q = Quaternion.Euler(0,0,angle);
					Vector3 v = q*xAxis;
					v = Vector3.Normalize(v);
					obj.transform.position = center + v * radius;
					BulletMove bm = null;
					if (obj.GetComponent<BulletMove>() == null)
						obj.AddComponent<BulletMove>();
					bm = obj.GetComponent<BulletMove>();
					if(obj.GetComponent<MovingEmitter>()!=null)
						GameObject.Destroy(obj.GetComponent<MovingEmitter>());

					BulletMoveConfig bmc = null;
					// Each track i uses the i-th bullet move of this emitter's config; tracks past
					// the end of that list get null.
					EmmiterConfig ec = Main.dataLoader.emmiterData.getEmmiterConfigById(id);
					if(ec!=null)
					{
						if(ec.bulletMoves.Count>i)
							bmc = Main.dataLoader.bulletMoveData.getBMCbyId(ec.bulletMoves[i]);
					}
					bm.Init(speed,angle,bmc);
					RoleController rc = obj.GetComponent<RoleController>();
					
						rc.attack = (int)(this.transform.parent.GetComponent<RoleController>().attack * bc.percent);
					rc.InitBulletConfig(bc);
					if (bc.parentEmit)
						obj.transform.parent = gameObject.transform;
					else
						obj.transform.parent = Main.levelControl.bulletParent;
				}
			}
		}
	}

	void EmmitMovingEmitter()
	{
		MovingEmitterConfig mec = Main.dataLoader.movingEmitterData.GetMovingEmitterDataById (movingEmitterId);
		GameObject obj = null;
		// A nonzero bulletId reuses that bullet's resource, removes its BulletMove and ensures a
		// MovingEmitter; otherwise a plain "MovingEmitter" resource is spawned.
		if (mec.bulletId != 0) {
			obj = Main.dataLoader.CreateBullet (Main.dataLoader.bulletData.getBulletConfigById (mec.bulletId).resource);
			GameObject.Destroy(obj.GetComponent<BulletMove>());
			if (obj.GetComponent<MovingEmitter> () == null)
				obj.AddComponent<MovingEmitter> ();
		}
		else
			obj = Main.dataLoader.CreateBullet ("MovingEmitter");
		RoleController rc;
		obj.transform.parent = transform;
		rc = obj.GetComponent<RoleController> ();
		// The damage scale comes from the moving emitter's bullet (bulletId's when it has none),
		// while the bullet config itself comes from bulletId.
		rc.attack = (int)(this.transform.parent.GetComponent<RoleController>().attack * Main.dataLoader.bulletData.getBulletConfigById(mec.bulletId != 0 ? mec.bulletId : bulletId).percent);
		rc.InitBulletConfig (Main.dataLoader.bulletData.getBulletConfigById (bulletId));
		rc._movEmi = true;
		EmmiterConfig ec = Main.dataLoader.emmiterData.getEmmiterConfigById (id);
		if (ec != null) {
			// The flag passed says whether this emitter's config lists any bullet moves; the
			// launch position is this emitter's.
			if(ec.bulletMoves.Count != 0)
				obj.GetComponent<MovingEmitter> ().Initial (id, movingEmitterId, bulletId, emitterId, initialInterval,true,transform.position);
			else 
				obj.GetComponent<MovingEmitter> ().Initial (id, movingEmitterId, bulletId, emitterId, initialInterval,false,transform.position);
		
		} else 
			Debug.LogError ("不存在该发射器的id");
		// Launching a moving emitter turns off the parent's ObjMove component.
		transform.parent.GetComponent<ObjMove> ().enabled = false;
	}

	public void handleHeartBeat(uint beat)
	{
		if (!startFlag)
			return;
		// A lastTime of zero or less means firing never stops by time.
		if (lastTime > 0 && (beat - startHeartBeat)>lastTime)
			return;

		// Subtracting the int startTime promotes the uint difference to long, so this negative
		// check can succeed.
		if ((beat - startHeartBeat) - startTime < 0)
			return ;

		// With startTime 10 and intervalTime 5, shots fire at elapsed beats 10, 15, 20 and so on.
		if (((beat - startHeartBeat) - startTime) % intervalTime == 0) {
			if (movingEmitterId == 0)
				EmmitBullet ();
			else
				EmmitMovingEmitter ();
		}
	}
	public void StartEmmit()
	{
		startFlag = true;
	}

	/// <summary>
	/// The effect is only hidden, so EmmitBullet reuses it on the next shot.
	/// </summary>
	public void StopEmmit()
	{
		startFlag = false;
		if(effect!=null){
			effect.gameObject.SetActive(false);
	}
		}

	// Use this for initialization
	void Start () {
		// startTime and startFlag are read here, so Init and StartEmmit only affect this immediate
		// shot if they run before Start.
		Main.timeMgr.registComponent(this);
		weaponPos = gameObject.transform;
		startHeartBeat = Main.timeMgr.getHeartBeat();
		
		if (startTime == 0) {
			if(startFlag){
				if(actionCtrl != null){
					actionCtrl.SetAttackAction();
				}
			if(movingEmitterId ==0)
				EmmitBullet();
			else
				EmmitMovingEmitter();
			}
		}
	}
}
