/*
 * Handles a collectible item's pickup. While `_gold` is set it pulls the item toward the nearer
 * player within `distance` by configuring `ObjMove`. When collected, it applies the configured
 * effects to player one or two. `GetItemConfig` or `InitialItemEffect` must run first, copying
 * `ItemConfig` values into fields. `ItemActPlayEffect` then calls each effect method in a fixed
 * order, and each one does nothing unless its own value is nonzero or true. Player references are
 * fetched lazily from `Main.levelControl`. Effects change shared state there, such as profit
 * flags, shield objects and stored items, and change the players' controllers directly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using DG.Tweening;

public class ItemController : MonoBehaviour {

	/// <summary>
	/// Source of the copied effect values. Several methods still read it directly (`effect`,
	/// `cantSee`, `notattacktime`, `levelUp`), so assigning a new `ic` without `InitialItemEffect`
	/// leaves the copied fields describing the previous config.
	/// </summary>
	public ItemConfig ic; 
	/// <summary>
	/// Player one's controllers, filled by `GetPlayer_1`; they stay null until the level reports a
	/// player one.
	/// </summary>
	private PlayerController pc;
	private RoleController rc;
	/// <summary>
	/// Player two's controllers, filled by `GetPlayer_2` in the same way.
	/// </summary>
	private PlayerController pc2;
	private RoleController rc2;
	
	/// <summary>
	/// Distances to each player, where 9999 marks a player that is absent, inactive or outside
	/// `distance`.
	/// </summary>
	private float pc1_Distance;
	private float pc2_Distance;
	
	/// <summary>
	/// Player the item is currently flying toward; while it is non-null `Update` stops searching,
	/// and `Reset` clears it.
	/// </summary>
	private GameObject des_Object;

	/// <summary>
	/// Attraction radius, compared against the 2D distance between this item and each player.
	/// </summary>
	public float distance;
	public float goldSpeed;
	public float goldAcceleration;
	public bool _gold;

	public RoleController roleController;

	/// <summary>
	/// Spawn point for the take-up effect and floating numbers, used instead of this transform's
	/// position.
	/// </summary>
	public Vector3 oriPosition;

	/// <summary>
	/// Copies of the `ItemConfig` values; a zero or false value switches the matching effect off.
	/// </summary>
	float attack;
	float attacktime;
	float movespeed;
	float speedtime;
	float bomb;
	float goldprofit;
	float goldtime;
	float scoreprofit;
	float scoretime;
	bool movedirection;
	float directiontime;
	bool notemitbullet;
	float notemittime;
	bool notattack;	
	int score; 
	/// <summary>
	/// Gold range as exactly two entries, minimum then maximum; any other count disables gold.
	/// After `InitialItemEffect` this refers to the same list object as `ic.gold`.
	/// </summary>
	List<int> gold = new List<int>();
	float hp;
	int levelUp;
	public bool cantSee;

	// Use this for initialization
	void Start () {
		// Resolves both players once at start; the effect methods retry when a reference is still
		// null.
		GetPlayer_1 ();
		GetPlayer_2 ();	
	}
	
	// Update is called once per frame
	void Update () {
		// The search repeats every frame until a target has been picked.
		if (_gold&&des_Object == null) {
			CalDistanceBetweenPlayerWithGold();
		}
	}

	/// <summary>
	/// Picks the nearer in-range active player and hands it to `ObjMove`. With distance 5, player
	/// one at 3 and player two at 4, player one is chosen; on a tie player one wins through the
	/// `&lt;=`. With player one at 6 and player two at 4, player one becomes 9999 and player two is
	/// chosen.
	/// </summary>
	private void CalDistanceBetweenPlayerWithGold()
	{
		if (pc != null && pc.gameObject.activeSelf) {
			pc1_Distance = Vector2.Distance(pc.transform.position , transform.position);
			if(pc1_Distance > distance)
			{
				pc1_Distance = 9999;
			}
		}
		else
		{
			pc1_Distance = 9999;
		}
		
		if(pc2 != null&&pc2.gameObject.activeSelf)
		{
			pc2_Distance = Vector2.Distance(pc2.transform.position , transform.position);
			if(pc2_Distance > distance)
			{
				pc2_Distance = 9999;
			}
		}
		else
		{
			pc2_Distance = 9999;
		}
		
		// Both players are in range, so the closer one is chosen.
		if(pc1_Distance != 9999 && pc2_Distance != 9999)
		{
			if(pc1_Distance <= pc2_Distance)
			{
				des_Object = pc.gameObject;
				MoveObject();
			}
			else
			{
				des_Object = pc2.gameObject;
				MoveObject();
			}
		}
		else if(pc1_Distance != 9999)
		{
			des_Object = pc.gameObject;
			MoveObject();
		}
		else if(pc2_Distance != 9999)
		{
			des_Object = pc2.gameObject;
			MoveObject();
		}

	}

	/// <summary>
	/// Sets up the `ObjMove` on this same GameObject to chase `des_Object` with the gold speed and
	/// acceleration, so a target must be set first.
	/// </summary>
	public void MoveObject()
	{
		ObjMove om = GetComponent<ObjMove> ();
		om._playerFlag = true;
		om.player = des_Object;
		om.InitialSpeed = goldSpeed;
		om.Acceleration = goldAcceleration;
	}

	#region Item Effects
	/// <summary>
	/// Stores the config and immediately copies its values, so the item is ready for
	/// `ItemActPlayEffect`.
	/// </summary>
	public void GetItemConfig(ItemConfig ic)
	{
		this.ic = ic;
		InitialItemEffect ();
	}

	public void GetPlayer_1()
	{
		// Queries the level only while a reference is missing; if the level has no player one yet,
		// both fields keep their old values.
		if (pc == null||rc == null)
		{	
			if (Main.levelControl.GetPlayer() != null )
			{
				pc = Main.levelControl.GetPlayerController();
				rc = Main.levelControl.GetRoleController();
			}
		}	
	}
	
	public void GetPlayer_2()
	{
		if (pc2 == null||rc2 == null)
		{			
			if (Main.levelControl.GetPlayer2() != null )
			{
				pc2 = Main.levelControl.GetPlayer2Controller();
				rc2 = Main.levelControl.GetRole2Controller();
			}
		}	
	}
	
	

	/// <summary>
	/// Clearing the target lets `Update` pick a player again when `_gold` is set.
	/// </summary>
	public void Reset()
	{
		des_Object = null;
	}

	// Initial Item Action's Effect
	public void InitialItemEffect()
	{
		// reset the follow object after reset the item

		Reset ();

		// Every effect method reads these copies, so this must run before `ItemActPlayEffect`.
		attack = ic.attack;
		attacktime = ic.attacktime;
		movespeed = ic.movespeed;
		speedtime = ic.speedtime;
		bomb = ic.bomb;
		goldprofit = ic.goldprofit;
		goldtime = ic.goldtime;
		scoreprofit = ic.scoreprofit;
		scoretime = ic.scoretime;
		movedirection = ic.movedirection;
		directiontime = ic.directiontime;
		notemitbullet = ic.notemitbullet;
		notemittime = ic.notemittime;
		notattack = ic.notattack;
		cantSee = ic.cantSee;
		score = ic.score;
		gold = ic.gold;
		hp = ic.hp;
		levelUp = ic.levelUp;

	}

	// Play Item Action's Effect
	public void ItemActPlayEffect(int roleId)
	{

		// For role 1 or 2 the player is refreshed and the whole pickup is abandoned if it is
		// absent. Any other id goes straight to the effects, where `PlayerSpeedUp` and
		// `ChangeDirectionController` treat it as player two.
		if (roleId == 1)
		{
			GetPlayer_1();
			if (pc == null)
			{
				return;
			}
		}
		else if(roleId == 2)
		{
			GetPlayer_2();
			if (pc2 == null)
			{
				return;
			}
		}
		// Each call checks its own value and returns quietly when its effect is off, so one item
		// can trigger several effects in this order.
		PlayerSpeedUp (roleId);  
		BombTimer (roleId);		
		ChangeDirectionController (roleId);
		CantSee (roleId);
		// The coroutine is started on this component, so it stops early if this object is disabled
		// or destroyed.
		StartCoroutine(Main.itemControl.SafeFromAllHarm(roleId,false));
		GetThunderItem ();
		GetScore ();
		GetGold (roleId);
		GetHp (roleId);	
		WeaponPasLevelUp (roleId);

	}

	// Play when player gets the Item is Passive
	public void ItemPasPlayEffect(int id,int roleID)
	{
		// Only resolves the player and swaps `ic` by id; the copied fields are not refreshed here.
		if (roleID == 1)
		{
			GetPlayer_1();
			if (pc == null)
			{
				return;
			}
		}
		else if(roleID == 2)
		{
			GetPlayer_2();
			if (pc2 == null)
			{
				return;
			}
		}
		ic = Main.dataLoader.itemData.getItemConfigById (id);

	}


	/// <summary>
	/// Needs both a speed and a duration. It clears the player's bad effects, attaches a particle
	/// effect whose lifetime equals the boost duration, and passes duration and speed to
	/// `SpeedChange`.
	/// </summary>
	public void PlayerSpeedUp(int roleId)
	{
		if (movespeed != 0 && speedtime != 0)
		{
			Main.soundControl.PlaySound("SpecialItemAudio");

			if (roleId == 1)
			{
				Main.levelControl.ClearPlayerBadEffect(1);
				
				GameObject go = Main.dataLoader.EmitEffect(ic.effect);
				go.GetComponent<ParticleLifeController>().lifeTime = speedtime;
				go.transform.position = pc.transform.position;
				go.transform.parent = pc.transform;
				go.transform.localRotation = Quaternion.Euler(new Vector3(270,0,0));
				pc.SpeedChange(speedtime,movespeed);
			}
			else
			{
				Main.levelControl.ClearPlayerBadEffect(2);
				
				GameObject go = Main.dataLoader.EmitEffect(ic.effect);
				go.GetComponent<ParticleLifeController>().lifeTime = speedtime;
				go.transform.position = pc2.transform.position;
				go.transform.parent = pc2.transform;
				go.transform.localRotation = Quaternion.Euler(new Vector3(270,0,0));
				go.GetComponent<ParticleLifeController>().lifeTime = speedtime;
				pc2.SpeedChange(speedtime,movespeed);
			}


		}
		
	}

	/// <summary>
	/// Always targets player one's `rc` and `pc`. A value below 1 is a fraction of current attack,
	/// floored: attack 40 with 0.25 gives a bonus of 10. A value of 1 or more is a flat bonus.
	/// Either way the same amount is subtracted after `attacktime` seconds.
	/// </summary>
	public IEnumerator PlayerDamageUp()
	{
		if (attack != 0 && attacktime != 0)
		{
			if (attack < 1)
			{
				// The bonus is stored so the restore subtracts exactly what was added, even if
				// `rc.attack` changed in between.
				int _bonus = Mathf.FloorToInt(rc.attack * attack);
				rc.attack += _bonus;
				GameObject go = Main.dataLoader.EmitEffect(ic.effect);
				go.transform.parent = pc.transform;
				go.transform.localPosition = Vector3.zero;
				yield return new WaitForSeconds(attacktime);
				rc.attack -= _bonus;
				Destroy(go);
				yield break;
			}
			else
			{
				rc.attack += (int)attack;
				GameObject go = Main.dataLoader.EmitEffect(ic.effect);
				go.transform.parent = pc.transform;
				go.transform.localPosition = Vector3.zero;
				yield return new WaitForSeconds(attacktime);
				rc.attack -= (int)attack;
				Destroy(go);
				yield break;
			}  
		}
		
	}

	/// <summary>
	/// Sets the player's `enemyBulletAttack` to `maxHp` times `bomb`, truncated: `maxHp` 200 with
	/// bomb 0.5 gives 100. It then passes 3 to `UpdateDaoJiShi`.
	/// </summary>
	public void BombTimer(int roleId)
	{
		if (bomb != 0)
		{
			Main.soundControl.PlaySound("SpecialItemAudio");

			if (roleId == 1)
			{
				Main.levelControl.ClearPlayerBadEffect(1);
				
				// add bomb effect
				GameObject go = Main.dataLoader.EmitEffect(ic.effect);
				go.transform.parent = pc.transform;
				go.transform.position = pc.transform.position;
				
				
				pc.enemyBulletAttack = (int)(pc.role.maxHp * bomb);
				pc.UpdateDaoJiShi(3);
				
			}
			else if(roleId == 2)
			{
				Main.levelControl.ClearPlayerBadEffect(2);
				
				// add bomb effect
				GameObject go = Main.dataLoader.EmitEffect(ic.effect);
				go.transform.parent = pc2.transform;
				go.transform.position = pc2.transform.position;
				
				pc2.enemyBulletAttack = (int)(pc2.role.maxHp * bomb);
				pc2.UpdateDaoJiShi(3);
				
			}
		}
	}

	/// <summary>
	/// Turns on the level's gold multiplier for `goldtime` seconds; only the flag is switched back,
	/// and `goldProfit` keeps the last value set.
	/// </summary>
	public IEnumerator GoldProfit()
	{
		if (goldtime != 0)
		{
			Main.levelControl.goldProfit = goldprofit;
			Main.levelControl._goldPlus = true;
			
			yield return new WaitForSeconds(goldtime);
			Main.levelControl._goldPlus = false;
			
		}
	}

	/// <summary>
	/// Same pattern for score: the multiplier is set, and the flag is on for `scoretime` seconds.
	/// </summary>
	public IEnumerator ScoreProfit()
	{
		if (scoretime != 0)
		{			
			Main.levelControl.scoreProfit = scoreprofit;
			Main.levelControl._scorePlus = true;
			
			yield return new WaitForSeconds(scoretime);
			Main.levelControl._scorePlus = false;			
		}
	}

	/// <summary>
	/// Needs the direction flag and a nonzero duration. The effect sits 3 units above the player
	/// and lives as long as the direction change.
	/// </summary>
	public void ChangeDirectionController(int roleId)
	{
		if (movedirection && directiontime != 0)
		{
			Main.soundControl.PlaySound("SpecialItemAudio");

			if (roleId == 1)
			{
				Main.levelControl.ClearPlayerBadEffect(1);

				GameObject go = Main.dataLoader.EmitEffect(ic.effect);
				go.GetComponent<ParticleLifeController>().lifeTime = directiontime;
				go.transform.parent = pc.transform;
				go.transform.localPosition = new Vector3(0 , 3 , 0);
				go.transform.localRotation = Quaternion.Euler(new Vector3(270,0,0));
				pc.DirectionChange(directiontime);
			}
			else
			{
				Main.levelControl.ClearPlayerBadEffect(2);
				
				GameObject go = Main.dataLoader.EmitEffect(ic.effect);
				go.GetComponent<ParticleLifeController>().lifeTime = directiontime;
				go.transform.parent = pc2.transform;
				go.transform.localPosition = new Vector3(0 , 3 , 0);
				go.transform.localRotation = Quaternion.Euler(new Vector3(270,0,0));
				pc2.DirectionChange(directiontime);
			}
		}
	}
	
	/// <summary>
	/// Removes player one's handler from the static joystick-button event for `notemittime`
	/// seconds, then adds it back. A new delegate for the same method and target compares equal, so
	/// the `-=` removes the existing subscription.
	/// </summary>
	public IEnumerator CantEmitBullet()
	{
		if (notemitbullet && notemittime != 0)
		{			
			GameInputController.On_JoystickButtonDown -= new GameInputController.JoystickButtonDown(pc.HandleOn_JoystickButtonDown);
			
			yield return new WaitForSeconds(notemittime);
			GameInputController.On_JoystickButtonDown += new GameInputController.JoystickButtonDown(pc.HandleOn_JoystickButtonDown);
		}
	}

	/// <summary>
	/// Reads `ic.cantSee` rather than the copied field. The effect lifetime is a fixed 9 seconds,
	/// and the UI blanking is requested for the given role.
	/// </summary>
	public void CantSee(int roleID)
	{
		if (ic.cantSee)
		{
			Main.soundControl.PlaySound("SpecialItemAudio");

			if (roleID == 1)
			{
				Main.levelControl.ClearPlayerBadEffect(1);
				
				GameObject go = Main.dataLoader.EmitEffect(ic.effect);
				go.GetComponent<ParticleLifeController>().lifeTime = 9f;
				go.transform.parent = pc.transform;
				go.transform.localPosition = Vector3.zero;
				go.transform.localRotation = Quaternion.Euler(new Vector3(270,0,0));
				
				UIManager._instance.TransformPlaneBlank(true,1);
			}
			else if(roleID == 2)
			{
				Main.levelControl.ClearPlayerBadEffect(2);

				GameObject go = Main.dataLoader.EmitEffect(ic.effect);
				go.GetComponent<ParticleLifeController>().lifeTime = 9f;
				go.transform.parent = pc2.transform;
				go.transform.localPosition = Vector3.zero;
				go.transform.localRotation = Quaternion.Euler(new Vector3(270,0,0));
				
				UIManager._instance.TransformPlaneBlank(true,2);
			}
		}
	}
	
	/// <summary>
	/// Runs when the config grants protection with a duration, or when `_item` forces it. It
	/// replaces the role's shield with a fresh one built from item config 5 and marks the role
	/// invulnerable. With `notattacktime` 10, the shield starts flashing at 7 s, and the flag is
	/// re-checked at 10.5 s.
	/// </summary>
	public IEnumerator SafeFromAllHarm(int roleID,bool _item)
	{
		if ((ic.notattack && ic.notattacktime != 0)||_item)
		{
			Main.soundControl.PlaySound("ProtectAudio");

			if (roleID == 1)
			{
			// Any existing shield goes back to the pool first, so each call starts a new shield.
			if(Main.levelControl.protectObject != null)
				{
					Main.dataLoader.effectPool.Despawn(Main.levelControl.protectObject.transform, 0f);
					Main.levelControl.protectObject = null;
				}

				if (Main.levelControl.protectObject == null)
				{
					GameObject go = Main.dataLoader.EmitEffect(Main.dataLoader.itemData.getItemConfigById(5).effect);
					Main.levelControl.protectObject = go;
					go.GetComponent<RoleController>().roleId = roleID;
					go.GetComponent<ParticleLifeController>().lifeTime = Main.dataLoader.itemData.getItemConfigById(5).cooldown;
					go.transform.position = rc.transform.position;
					go.transform.parent = rc.transform;
				}

				// The "root" child's particle lifetime is set to the protection duration so the
				// visible shield matches it.
				rc._safeFromAllDamage = true;
				Main.levelControl.protectObject.transform.FindChild("root").gameObject.SetActive(true);
				Main.levelControl.protectObject.transform.FindChild("root").GetComponent<ParticleLifeController>().lifeTime = ic.notattacktime;
				
				// Leaves the last 3 seconds for the flashing; a duration of 3 or less resumes on
				// the next frame.
				yield return new WaitForSeconds(ic.notattacktime - 3);
				if (Main.levelControl.protectObject != null)
				{
					Material _mt = Main.levelControl.protectObject.transform.GetChild(0).renderer.material;
					Color _mtColor = _mt.GetColor("_TintColor");
					float _alpha = _mtColor.a;
					bool _downAplha = true;
					// A 3-second local move to x = 0 serves as a timer. Its `onUpdate` walks the
					// tint alpha down by 0.02 per update to 0, then back up to 1, so one full fade
					// takes 50 updates.
					Main.levelControl.protectObject.transform.DOLocalMoveX(0, 3f, false).onUpdate = delegate {
						if(_downAplha)
						{
							_alpha -= 0.02f;
							_mt.SetColor("_TintColor", new Color(_mtColor.r, _mtColor.g, _mtColor.b, _alpha));
							if(_alpha <= 0)
							{
								_downAplha = false;
							}
						}
						else
						{
							_alpha += 0.02f;
							_mt.SetColor("_TintColor", new Color(_mtColor.r, _mtColor.g, _mtColor.b, _alpha));
							if(_alpha >= 1)
							{
								_downAplha = true;
							}
						}
					};
				}
				yield return new WaitForSeconds(3.5f);

				// Invulnerability is cleared only when the shield is gone or inactive; a newer
				// active shield from a later call keeps it on.
				if (Main.levelControl.protectObject != null)
				{
					if(!Main.levelControl.protectObject.activeSelf)
					{	
						rc._safeFromAllDamage = false;
					}		
				}
				else
				{
					rc._safeFromAllDamage = false;
				}
				yield break;
					
			}
			else if(roleID == 2)
			{					
				// Player two's shield lives in `protectObject_1` and follows the same steps.
				if(Main.levelControl.protectObject_1 != null)
				{
					Main.dataLoader.effectPool.Despawn(Main.levelControl.protectObject_1.transform, 0f);
					Main.levelControl.protectObject_1 = null;
				}
				
				if (Main.levelControl.protectObject_1 == null)
				{
					GameObject go = Main.dataLoader.EmitEffect(Main.dataLoader.itemData.getItemConfigById(5).effect);
					Main.levelControl.protectObject_1 = go;
					go.GetComponent<RoleController>().roleId = roleID;
					go.GetComponent<ParticleLifeController>().lifeTime = Main.dataLoader.itemData.getItemConfigById(5).cooldown;
					go.transform.position = rc2.transform.position;
					go.transform.parent = rc2.transform;
				}
				
				rc2._safeFromAllDamage = true;
				Main.levelControl.protectObject_1.transform.FindChild("root").gameObject.SetActive(true);
				Main.levelControl.protectObject_1.transform.GetChild(0).GetComponent<ParticleLifeController>().lifeTime = ic.notattacktime;
				
				yield return new WaitForSeconds(ic.notattacktime - 3);
				if (Main.levelControl.protectObject_1 != null)
				{
					Material _mt = Main.levelControl.protectObject_1.transform.GetChild(0).renderer.material;
					Color _mtColor = _mt.GetColor("_TintColor");
					float _alpha = _mtColor.a;
					bool _downAplha = true;
					Main.levelControl.protectObject_1.transform.DOLocalMoveX(0, 3f, false).onUpdate = delegate {
						if(_downAplha)
						{
							_alpha -= 0.02f;
							_mt.SetColor("_TintColor", new Color(_mtColor.r, _mtColor.g, _mtColor.b, _alpha));
							if(_alpha <= 0)
							{
								_downAplha = false;
							}
						}
						else
						{
							_alpha += 0.02f;
							_mt.SetColor("_TintColor", new Color(_mtColor.r, _mtColor.g, _mtColor.b, _alpha));
							if(_alpha >= 1)
							{
								_downAplha = true;
							}
						}
					};
				}
				yield return new WaitForSeconds(3.5f);
				
				if (Main.levelControl.protectObject_1 != null)
				{
					if(!Main.levelControl.protectObject_1.activeSelf)
					{	
						rc2._safeFromAllDamage = false;
					}		
				}
				else
				{
					rc2._safeFromAllDamage = false;
				}
				yield break;
			}
		}
	}

	/// <summary>
	/// Plays the take-up effect, fills `pc` if missing, and stores the config with the level when
	/// the item grants protection.
	/// </summary>
	public void GetProtectItem()
	{
		if (notattack)
		{			
			LoadTakeUpEffect();
			if(pc == null)
			{
				pc = Main.levelControl.GetPlayerController();
			}
			Main.levelControl.AddItem(ic);
		}
	}

	public void GetThunderItem()
	{
		// Only a positive attack value stores the item; zero or negative values skip it.
		if (attack > 0)
		{			
			LoadTakeUpEffect();
			if(pc == null)
			{
				pc = Main.levelControl.GetPlayerController();
			}
			Main.levelControl.AddItem(ic);
		}
	}

	public void GetScore()
	{
		// Adds the score to the level and shows it as floating digits with sprite prefix "z". A
		// negative score is still added, but no number is drawn, because `InitialFloatingNum`
		// ignores values of 0 or less.
		if (score != 0)
		{
			Main.soundControl.PlaySound("ScoreTakeUpAudio");
			LoadTakeUpEffect();

			Main.levelControl.AddScore(score);

			InitialFloatingNum ("z", score);
		}
	}

	
	/// <summary>
	/// Needs a two-entry range. `Random.Range` on ints excludes its upper bound, so the +1 makes
	/// the maximum reachable: [5, 10] yields 5 to 10. The gold sound plays only when the item has
	/// no see, direction or speed effect.
	/// </summary>
	public void GetGold(int roleId)
	{
		if (gold.Count == 2)
		{
			int _num = 0;
			if(roleId == 1)
			{
				if(pc == null)
				{
					GetPlayer_1();
				}
				if(!cantSee && !movedirection && movespeed == 0)
				{
					Main.soundControl.PlaySound("GoldTakeUpAudio");
				}
				LoadTakeUpEffect();	
				_num = UnityEngine.Random.Range(gold[0],gold[1]+1);
				Main.levelControl.AddGold(_num);
				InitialFloatingNum("y", _num);
			}
			else if(roleId == 2)
			{
				if(pc2 == null)
				{
					GetPlayer_2();
				}		
				if(!cantSee && !movedirection && movespeed == 0)
				{
					Main.soundControl.PlaySound("GoldTakeUpAudio");
				}
				LoadTakeUpEffect();
				_num = UnityEngine.Random.Range(gold[0],gold[1]+1);
				Main.levelControl.AddGold(_num);
				InitialFloatingNum("y", _num);
			}		
			

		}
	}

	/// <summary>
	/// Builds a floating number from digit sprites named `str` plus the digit in two places, such
	/// as "y05". Even digit counts use the "MulFloatingNum" effect and odd counts use
	/// "SinFloatingNum". Digits fill children from the ones digit upward, and one more child gets
	/// the sprite with suffix "10".
	/// </summary>
	private void InitialFloatingNum(string str, int number)
	{
		if (number <= 0)
		{
			return;
		}
		GameObject go = null;
		int _numLength = number.ToString().Length;

		// The offset keeps the digits centred: for 2 digits (4-2)*0.5 = 1 gives children "1" and
		// "2", with "10" at "3". For 3 digits (5-3)*0.5 = 1 gives 123 as '3' on "1", '2' on "2",
		// '1' on "3", and "10" on "4". The offset is always whole, so the names have no decimals.
		if (_numLength % 2 == 0)
		{
			go = Main.dataLoader.EmitEffect("MulFloatingNum");
			go.transform.position = oriPosition;
			for (int i = 0; i < _numLength; i++)
			{
				Sprite _sprite = Sprite.Create(Resources.Load(GameConst.resUITexturePath + "FloatingObject/" + str + string.Format("{0:D2}", int.Parse(number.ToString()[_numLength - i - 1].ToString()))) as Texture2D, new Rect(0, 0, 30, 40), new Vector2(0.5f,0.5f));
				go.transform.FindChild((((4 - _numLength) * 0.5f) + i) + string.Empty).GetComponent<SpriteRenderer>().sprite = _sprite;
			}
			go.transform.FindChild((((4 - _numLength) * 0.5f) + _numLength) + string.Empty).GetComponent<SpriteRenderer>().sprite = Sprite.Create(Resources.Load(GameConst.resUITexturePath + "FloatingObject/" + str + "10") as Texture2D, new Rect(0, 0, 30, 40), new Vector2(0.5f,0.5f));                                             
		}
		else
		{
			go = Main.dataLoader.EmitEffect("SinFloatingNum");
			go.transform.position = oriPosition;
			for (int i = 0; i < _numLength; i++)
			{
				Sprite _sprite = Sprite.Create(Resources.Load(GameConst.resUITexturePath + "FloatingObject/" + str + string.Format("{0:D2}",int.Parse(number.ToString()[_numLength - 1 - i].ToString()))) as Texture2D, new Rect(0, 0, 30, 40), new Vector2(0.5f,0.5f));
				go.transform.FindChild((((5 - _numLength) * 0.5f) + i) + string.Empty).GetComponent<SpriteRenderer>().sprite = _sprite;
			}
			go.transform.FindChild((((5 - _numLength) * 0.5f) + _numLength) + string.Empty).GetComponent<SpriteRenderer>().sprite = Sprite.Create(Resources.Load(GameConst.resUITexturePath + "FloatingObject/" + str + "10") as Texture2D, new Rect(0, 0, 30, 40), new Vector2(0.5f,0.5f));     
		}
	}

	/// <summary>
	/// A value above 1 heals that many points, and a value of 1 or less heals that fraction of
	/// `maxHp`; both stop at `maxHp`. With `maxHp` 200, hp 50 gives +50, 0.3 gives +60, and exactly
	/// 1 refills fully. The health bar is then updated with hp divided by `maxHp`.
	/// </summary>
	public void GetHp(int roleId)
	{
		if(hp <= 0)
		{
			return;
		}				
		Main.soundControl.PlaySound("HpAudio");
		
		if(roleId == 1)
		{
			GameObject go = Main.dataLoader.EmitEffect(ic.effect);
			go.transform.position = pc.transform.position;
			go.transform.localRotation = Quaternion.identity;
			go.transform.parent = pc.transform;

			if(hp > 1)
			{
				if(rc.hp + hp > rc.maxHp)
				{
					rc.hp = rc.maxHp;
				}
				else
				{
					rc.hp += (int)hp;
				}
				MainUI.fighting.P1_Blood((float)rc.hp/rc.maxHp);
			}
			else
			{
				if(rc.hp + hp * rc.maxHp > rc.maxHp)
				{
					rc.hp = rc.maxHp;
				}
				else
				{
					rc.hp += (int)(hp * rc.maxHp);
				}
				MainUI.fighting.P1_Blood((float)rc.hp/rc.maxHp);
			}
		}
		else if(roleId == 2)
		{
			GameObject go = Main.dataLoader.EmitEffect(ic.effect);
			go.transform.position = pc2.transform.position;
			go.transform.localRotation = Quaternion.identity;
			go.transform.parent = pc2.transform;
			
			if(hp > 1)
			{
				if(rc2.hp + hp > rc2.maxHp)
				{
					rc2.hp = rc2.maxHp;
				}
				else
				{
					rc2.hp += (int)hp;
				}
				MainUI.fighting.P2_Blood((float)rc2.hp/rc2.maxHp);
			}
			else
			{
				if(rc2.hp + hp * rc2.maxHp > rc2.maxHp)
				{
					rc2.hp = rc2.maxHp;
				}
				else
				{
					rc2.hp += (int)(hp * rc2.maxHp);
				}
				MainUI.fighting.P2_Blood((float)rc2.hp/rc2.maxHp);
			}

		}
	}

	/// <summary>
	/// Empty body; calling it has no effect.
	/// </summary>
	public void DeathRecoverPrecent()
	{
	}
	
	/// <summary>
	/// `levelUp` names weapon type 1 to 3. If it matches the current type, that weapon is upgraded
	/// in place; otherwise the type is switched and then upgraded. Any other value only plays the
	/// effect and sound. The effect is emitted before the role check.
	/// </summary>
	public void WeaponPasLevelUp(int roleId)
	{
		if (levelUp == 0)
		{
			return;
		}
		else
		{
			GameObject go = Main.dataLoader.EmitEffect(ic.effect);
			Main.soundControl.PlaySound("LevelUpWeapon02Audio");

			if(roleId == 1)
			{
				go.transform.parent = pc.transform;
				go.transform.position = pc.transform.position;
				
				if (levelUp == pc.typeOfWeapon)
				{
					WeaponActLevelUp(roleId);
					return;
				}
				
				switch(levelUp)
				{
				case 1:
					pc.typeOfWeapon = 1;
					WeaponActLevelUp(roleId);
					break;
				case 2:
					pc.typeOfWeapon = 2;
					WeaponActLevelUp(roleId);
					break;
				case 3:
					pc.typeOfWeapon = 3;
					WeaponActLevelUp(roleId);
					break;				
				}	
			}
			else if(roleId == 2)
			{
				go.transform.parent = pc2.transform;
				go.transform.position = pc2.transform.position;
				
				if (levelUp == pc2.typeOfWeapon)
				{
					WeaponActLevelUp(roleId);
					return;
				}
				
				switch(levelUp)
				{
				case 1:
					pc2.typeOfWeapon = 1;
					WeaponActLevelUp(roleId);
					break;
				case 2:
					pc2.typeOfWeapon = 2;
					WeaponActLevelUp(roleId);
					break;
				case 3:
					pc2.typeOfWeapon = 3;
					WeaponActLevelUp(roleId);
					break;				
				}
			}
		}
	}

	/// <summary>
	/// Moves the current type's weapon index one step along its `nextid` chain, where a `nextid` of
	/// 0 keeps the index. `ChangeWeapon` is called either way. If the player is firing, the emitter
	/// is switched off first and `DelayEmitter` is started on this component.
	/// </summary>
	private void WeaponActLevelUp(int roleID)
	{
		if (ic.levelUp != 0)
		{
			
			if(roleID == 1)
			{
				if (pc._emittingBullet)
				{
					pc.TogglePlayerEmitter(false);
					switch(pc.typeOfWeapon)
					{
					case 1:
						if(Main.dataLoader.weaponData.getWeaponConfigById(pc.indexOfWeapon_1).nextid != 0)
						{
							pc.indexOfWeapon_1 = Main.dataLoader.weaponData.getWeaponConfigById(pc.indexOfWeapon_1).nextid;
						}
						break;
					case 2:
						if(Main.dataLoader.weaponData.getWeaponConfigById(pc.indexOfWeapon_2).nextid != 0)
						{
							pc.indexOfWeapon_2 = Main.dataLoader.weaponData.getWeaponConfigById(pc.indexOfWeapon_2).nextid;
						}
						break;
					case 3:
						if(Main.dataLoader.weaponData.getWeaponConfigById(pc.indexOfWeapon_3).nextid != 0)
						{
							pc.indexOfWeapon_3 = Main.dataLoader.weaponData.getWeaponConfigById(pc.indexOfWeapon_3).nextid;
						}
						break;
					}
					pc.ChangeWeapon(roleID);
					StartCoroutine(pc.DelayEmitter());
				}
				else
				{
					switch(pc.typeOfWeapon)
					{
					case 1:
						if(Main.dataLoader.weaponData.getWeaponConfigById(pc.indexOfWeapon_1).nextid != 0)
						{
							pc.indexOfWeapon_1 = Main.dataLoader.weaponData.getWeaponConfigById(pc.indexOfWeapon_1).nextid;
						}
						break;
					case 2:
						if(Main.dataLoader.weaponData.getWeaponConfigById(pc.indexOfWeapon_2).nextid != 0)
						{
							pc.indexOfWeapon_2 = Main.dataLoader.weaponData.getWeaponConfigById(pc.indexOfWeapon_2).nextid;
						}
						break;
					case 3:
						if(Main.dataLoader.weaponData.getWeaponConfigById(pc.indexOfWeapon_3).nextid != 0)
						{
							pc.indexOfWeapon_3 = Main.dataLoader.weaponData.getWeaponConfigById(pc.indexOfWeapon_3).nextid;
						}
						break;
					}
					pc.ChangeWeapon(roleID);
				}
			}
			else if(roleID == 2)
			{
				if (pc2._emittingBullet)
				{
					pc2.TogglePlayerEmitter(false);
					switch(pc2.typeOfWeapon)
					{
					case 1:
						if(Main.dataLoader.weaponData.getWeaponConfigById(pc2.indexOfWeapon_1).nextid != 0)
						{
							pc2.indexOfWeapon_1 = Main.dataLoader.weaponData.getWeaponConfigById(pc2.indexOfWeapon_1).nextid;
						}
						break;
					case 2:
						if(Main.dataLoader.weaponData.getWeaponConfigById(pc2.indexOfWeapon_2).nextid != 0)
						{
							pc2.indexOfWeapon_2 = Main.dataLoader.weaponData.getWeaponConfigById(pc2.indexOfWeapon_2).nextid;
						}
						break;
					case 3:
						if(Main.dataLoader.weaponData.getWeaponConfigById(pc2.indexOfWeapon_3).nextid != 0)
						{
							pc2.indexOfWeapon_3 = Main.dataLoader.weaponData.getWeaponConfigById(pc2.indexOfWeapon_3).nextid;
						}
						break;
					}
					pc2.ChangeWeapon(roleID);
					StartCoroutine(pc2.DelayEmitter());
				}
				else
				{
					switch(pc2.typeOfWeapon)
					{
					case 1:
						if(Main.dataLoader.weaponData.getWeaponConfigById(pc2.indexOfWeapon_1).nextid != 0)
						{
							pc2.indexOfWeapon_1 = Main.dataLoader.weaponData.getWeaponConfigById(pc2.indexOfWeapon_1).nextid;
						}
						break;
					case 2:
						if(Main.dataLoader.weaponData.getWeaponConfigById(pc2.indexOfWeapon_2).nextid != 0)
						{
							pc2.indexOfWeapon_2 = Main.dataLoader.weaponData.getWeaponConfigById(pc2.indexOfWeapon_2).nextid;
						}
						break;
					case 3:
						if(Main.dataLoader.weaponData.getWeaponConfigById(pc2.indexOfWeapon_3).nextid != 0)
						{
							pc2.indexOfWeapon_3 = Main.dataLoader.weaponData.getWeaponConfigById(pc2.indexOfWeapon_3).nextid;
						}
						break;
					}
					pc2.ChangeWeapon(roleID);
				}
			}
		}
	}

	/// <summary>
	/// Only type 2 configs are handed to the level's item store.
	/// </summary>
	public void InputIntoArchiveItem()
	{
		if (ic.type == 2)
		{
			Main.levelControl.AddItem(ic);
		}
	}
    #endregion


    // load take-up effect
    private void LoadTakeUpEffect()
    {
        // Spawns the generic take-up effect at `oriPosition` with identity rotation.
        GameObject go = Main.dataLoader.EmitEffect("item_01_E");
        go.transform.position = oriPosition;
        go.transform.localRotation = Quaternion.identity;
    }
	
}
