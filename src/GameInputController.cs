/*
 * Turns Unity joystick axes and buttons, plus remote-control keys, into static events, mapping up
 * to three input channels onto a main pad, a sub pad and a remote. A dash-separated id string
 * passed to AndroidUpdateJoy rebuilds the current id list. It lets CheckSecondDeveice decide
 * whether to prompt a second player, then assigns mainJoy, subJoy and _usingRemote. Every frame
 * Update polls in a fixed order: sticks through UpdateAxis, then the three button channels, then
 * remote keys or Escape. Each channel reads axis and button names with its own suffix, and the
 * role it holds picks the MainJoy slot or joystick tag its events carry.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Direction or button state kept in a pad slot. NONE (-1) marks a slot with no direction yet.
/// UpdateAxis stores only UP, DOWN, LEFT and RIGHT, while UpdateKeyboard uses NORMAL and NONE.
/// </summary>
public enum JoyEvent
{
	NONE = -1,
	NORMAL = 0,
	UP,
	DOWN,
	LEFT,
	RIGHT,
	A,
	B,
	X,
	Y,
	L1,
	L2,
	R1,
	R2
}

public class GameInputController : MonoBehaviour {
	public delegate void JoystickButtonDown(ButtonParam param);
	public delegate void JoystickButtonUp(ButtonParam param);
	public delegate void JoystickMove(JoyParam param);
	public delegate void JoystickPad(JoyParam param);
	
	/// <summary>
	/// Remote events carry a RemoteParam whose button is an AxisAndButton remote entry and whose
	/// beEvent is down or up.
	/// </summary>
	public delegate void RemoteButtonDown(RemoteParam param);
	public delegate void RemoteButtonUp(RemoteParam param);

	/// <summary>
	/// Static, so listeners subscribe without a reference to the component. Button and remote
	/// events are invoked without a null check, so a listener must be attached before the first
	/// press or the call throws; move and pad events are checked for null first.
	/// </summary>
	public static event JoystickButtonDown On_JoystickButtonDown;
	public static event JoystickButtonUp On_JoystickButtonUp;
	public static event JoystickMove On_JoystickMove;
	public static event JoystickPad On_JoystickPad;

	public static event RemoteButtonDown On_RemoteButtonDown;
	public static event RemoteButtonUp On_RemoteButtonUp;

	private int JoyCount = 0;//手柄个数
	/// <summary>
	/// Start fills this with three slots. Index 0 serves the main pad role, 1 the sub pad and 2 the
	/// remote. UpdateAxis and UpdateKeyboard index it directly, so Start must have run first.
	/// </summary>
	public List<JoyParam> MainJoy;//手柄数组
	
	/// <summary>
	/// Holds the non-empty joystick names gathered by CheckEquipment, in Unity's order; left
	/// unchanged when none are found.
	/// </summary>
	private string[] joy;
	/// <summary>
	/// Scratch counter for CheckEquipment: first the number of names, then the write index into
	/// joy.
	/// </summary>
	private int num;
	private ButtonParam lastButtonParam;
	/// <summary>
	/// Shared by the three button scans; each scan replaces it with a new ButtonParam before
	/// tagging and sending it.
	/// </summary>
	private ButtonParam bp;
	

	public void TestDevice(string param)
	{
	}
	
	/// <summary>
	/// When true, Update also polls Menu and Enter. A channel holding no pad role then feeds the
	/// remote slot and the Joy3 tag.
	/// </summary>
	private bool _usingRemote = false;//是否正在用遥控器
	/// <summary>
	/// Expects ids joined by '-', e.g. "3-5-" gives [3, 5]. A non-numeric piece makes int.Parse
	/// throw before any role changes. The old list moves to lastJoyStickID first, and
	/// CheckSecondDeveice runs before roles are reassigned, so it compares both counts against
	/// _usingRemote as it stood.
	/// </summary>
	public void AndroidUpdateJoy(string param)
	{
		lastJoyStickID = currJoyStickID;
		currJoyStickID = new List<int>();
		string[] joyStickID = param.Split('-');
		for(int i = 0;i < joyStickID.Length;++i)
		{
			// Empty pieces come from leading, trailing or doubled dashes and are skipped.
			if(joyStickID[i]!= string.Empty)
			{
				currJoyStickID.Add(int.Parse(joyStickID[i]));
			}
		}
		CheckSecondDeveice();
		// Roles depend on how many names Unity reports compared with how many ids were passed.
		// With one name, any id makes channel 0 the main pad.
		if(Input.GetJoystickNames().Length == 1)//支持4个手柄，目前支持主遥控器
		{
			if(currJoyStickID.Count == 0)//全部拔掉
			{
				mainJoy = -1;
				subJoy = -1;
				_usingRemote = true;
			}
			else//至少有一个
			{
				mainJoy = 0;
				subJoy = -1;
				_usingRemote = false;
			}
		}
		else if(Input.GetJoystickNames().Length == 2)//支持4个手柄，目前支持2个
		{
			// One id under two names. If a main pad is already assigned, the other pad was
			// removed, so the remote takes over while mainJoy keeps its value. If the remote was
			// in use instead, channel 1 becomes main.
			if(currJoyStickID.Count == 1)
			{
				if(mainJoy != -1)//拔掉了主手柄
				{
					_usingRemote = true;
				}
				else if(_usingRemote)
				{
					mainJoy = 1;
					_specialTogether = false;
				}
				subJoy = -1;
			}
			else if(currJoyStickID.Count == 2)
			{
				mainJoy = 0;
				subJoy = 1;
				_specialTogether = false;
				_usingRemote = false;
			}
			else
			{
				mainJoy = -1;
				subJoy = -1;
				_usingRemote = true;
			}
		}
		else if(Input.GetJoystickNames().Length >2)//支持4个手柄
		{
			// Two or more ids: with a sub pad already assigned, the remote is switched on without
			// clearing roles; coming from the remote, channels 1 and 2 become main and sub.
			if(currJoyStickID.Count >=2)
			{
				if(subJoy != -1)//拔掉了副手柄
				{
					_usingRemote = true;
				}
				else if(_usingRemote)//拔掉了遥控器才有效
				{
					mainJoy = 1;
					subJoy = 2;
					_specialTogether = false;
				}
			}
			else if(currJoyStickID.Count != 1)
			{
				mainJoy = -1;
				subJoy = -1;
				_usingRemote = true;
			}
		}
		else if(LevelController.LevelStart)//全没有
		{
			mainJoy = -1;
			subJoy = -1;
			_usingRemote = false;
			_specialTogether = true;
			
			MainUI.fighting.GetComponent<UIController>().PauseGame();
			UIManager._instance.ShowNoDeveice(true);
		}
		else if(Input.GetJoystickNames().Length == 0)
		{
			UIManager._instance.ShowNoDeveice(true);
		}
		
	}
	
	private void Awake()
	{

	}
	// Use this for initialization
	private void Start () {
		MainJoy = new List<JoyParam>();
		for(int i = 0;i < 3;++ i)
		{
			JoyParam param = new JoyParam();
			
			param.joystick = "Joy" + (i+1).ToString() ;
			param.type = JoyState.NORMAL;
			param.value = new Vector2(0,0);
			param.jeEvent = JoyEvent.NONE;
			
			MainJoy.Add(param);
		}
		
		Initialized = true;
	}

	private bool Initialized = false;

	private bool _p2HaveConnected = false;

	private bool _haveStartHeartBeat = false;

	/// <summary>
	/// Runs HeartBeat now and then every 2 seconds; the flag stops a second call from stacking
	/// another repeat.
	/// </summary>
	public void StartHeartBeat()
	{
		if(!_haveStartHeartBeat)
		{
			InvokeRepeating("HeartBeat", 0f, 2f);
			_haveStartHeartBeat = true;
		}
	}

	/// <summary>
	/// Cancels the repeat and clears the flag so StartHeartBeat can start it again.
	/// </summary>
	public void StopHeartBeat()
	{
		CancelInvoke("HeartBeat");
		_haveStartHeartBeat = false;
	}

	/// <summary>
	/// Rescans joystick names only while the level has no second player.
	/// </summary>
	private void HeartBeat()
	{
		if(Main.levelControl.GetPlayer2() == null)
		{
			CheckEquipment();
		}
	}

	/// <summary>
	/// -1 means unassigned. Otherwise 0, 1 or 2 names the input channel whose axes and buttons
	/// report as slot 0 and tag Joy1.
	/// </summary>
	private int mainJoy = -1;//主手柄id

	/// <summary>
	/// Same scheme as mainJoy, reporting as slot 1 and tag Joy2.
	/// </summary>
	private int subJoy = -1;//副手柄id

	private string remoteName = string.Empty;

	/// <summary>
	/// Ids from the previous AndroidUpdateJoy call, used only for the count comparison in
	/// CheckSecondDeveice.
	/// </summary>
	private List<int> lastJoyStickID = new List<int>();
	
	private List<int> currJoyStickID = new List<int>();

	
	/// <summary>
	/// True for any assigned id, including channel 0.
	/// </summary>
	public bool GetSubJoy()
	{
		if(subJoy == -1)
			return false;
		else
			return true;
	}
	
	public bool GetMainJoy()
	{
		if(mainJoy == -1)
			return false;
		else
			return true;
	}

	public int GetSubJoyId()
	{
		return subJoy;
	}

	public int GetMainJoyId()
	{
		return mainJoy;
	}

	/// <summary>
	/// Returns how many ids were last reported, not an id.
	/// </summary>
	public int GetCurrJoyStick()
	{
		return currJoyStickID.Count;
	}
	
	/// <summary>
	/// Changes only mainJoy; subJoy, _usingRemote and the id lists are left as they are.
	/// </summary>
	public void SetMainJoy(int id)
	{
		mainJoy = id;
	}
	
	public void SetSpecialTogether(bool _st)
	{
		_specialTogether = _st;
	}
	
	public bool GetUsingRemote()
	{
		return _usingRemote;
	}
	
	/// <summary>
	/// While set, UpdateAxis returns early, and each button scan also watches its button 10. The
	/// first such press sends a down event with no joystick tag and clears the flag. Other buttons
	/// are still scanned as usual.
	/// </summary>
	private bool _specialTogether = false;//标记一下一起按qsytdy键的特殊情况
	
	public bool GetSpecialTogether()
	{
		return _specialTogether;
	}
	// Update is called once per frame
	void Update () {

		UpdateAxis();
		
		UpdateButton();
		
		UpdateButton1();

		UpdateButton2();
		
		// Remote mode polls Menu, Escape and Enter; otherwise only Escape is mapped to the remote
		// back event.
		if(_usingRemote)
		{
			UpdateRemote();
		}
		else
		{
			//测试 遥控器 过来                                     默认是 Esc
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				DebugController.ShowDebugMsg_1("返回");
				RemoteParam param = new RemoteParam();
				param.button = AxisAndButton.Remote_Escape;
				param.beEvent = ButtonEvent.BUTTON_DOWN;
				On_RemoteButtonDown(param);
			}
			
			if(Input.GetKeyUp(KeyCode.Escape))
			{
				RemoteParam param = new RemoteParam();
				param.button = AxisAndButton.Remote_Escape;
				param.beEvent = ButtonEvent.BUTTON_UP;
				On_RemoteButtonUp(param);
			}
		}
	}

	/// <summary>
	/// Shows or hides the second-player join prompt. Before a level it starts the Show2PJoin
	/// coroutine; during a level with no player 2 it calls UpdateP2Join. A join is mostly judged by
	/// the id count growing since the last call, e.g. [4] then [4, 7] while on pads.
	/// </summary>
	public void CheckSecondDeveice()
	{
		
		if(_usingRemote)
		{
			// On the remote, only a rise to exactly one id announces a join; any other count hides
			// the in-level prompt.
			if(currJoyStickID.Count == 1)
			{
				if(currJoyStickID.Count > lastJoyStickID.Count)//有追加进来
				{
					if(!LevelController.LevelStart)
					{
						StartCoroutine(UIManager._instance.Show2PJoin());
					}
					else if (Main.levelControl.GetPlayer2()==null)
					{
						UIManager._instance.UpdateP2Join(true);
					}
				}
			}
			else
			{
				if (LevelController.LevelStart && Main.levelControl.GetPlayer2()==null)
				{
					UIManager._instance.UpdateP2Join(false);
				}
			}
		}
		else
		{
			if(currJoyStickID.Count == 1)
			{
				// One id with more names than ids, e.g. two names and one id, counts as a pad
				// being added; otherwise the in-level prompt is hidden.
				if(Input.GetJoystickNames().Length > currJoyStickID.Count)//有追加进来
				{
					if(!LevelController.LevelStart)
					{
						StartCoroutine(UIManager._instance.Show2PJoin());
					}
					else if (Main.levelControl.GetPlayer2()==null)
					{
						UIManager._instance.UpdateP2Join(true);
					}
				}
				else
				{
					if (LevelController.LevelStart && Main.levelControl.GetPlayer2()==null)
					{
						UIManager._instance.UpdateP2Join(false);
					}
				}
			}
			else if(currJoyStickID.Count == 2)
			{
				if(currJoyStickID.Count > lastJoyStickID.Count)//有追加进来
				{
					if(!LevelController.LevelStart)
					{
						StartCoroutine(UIManager._instance.Show2PJoin());
					}
					else if(Main.levelControl.GetPlayer2()==null)
					{
						UIManager._instance.UpdateP2Join(true);
					}
				}
				else
				{
					if (LevelController.LevelStart && Main.levelControl.GetPlayer2()==null)
					{
						UIManager._instance.UpdateP2Join(false);
					}
				}
			}
		
		}
	}

	/// <summary>
	/// Makes two passes over Unity's names. The first counts non-empty entries and returns without
	/// touching joy if there are none. The second copies them in order, so joy holds no empty name.
	/// </summary>
	public void CheckEquipment()
	{
		num = 0;
		for(int i = 0 ;i < Input.GetJoystickNames ().Length ;++i)
		{
			if(Input.GetJoystickNames ()[i] != string.Empty)
			{
				num++;
			}
		}
		
		if(num!=0)
		{
			joy = new string[num];
			num = 0;
		}
		else
		{
			return ;
		}
		
		for(int i = 0 ;i < Input.GetJoystickNames ().Length ;++i)
		{
			if(Input.GetJoystickNames ()[i] != string.Empty)
			{
				joy[num] = Input.GetJoystickNames()[i];
				num++;
			}
		}
		CheckP2Conect();
	}
	
	public void CheckP2Conect()
	{
	}
	
	/// <summary>
	/// Visits channels 0 to currJoyStickID.Count, one more than the id count, because channel 0 is
	/// always polled. Each channel reads its raw axes, and its role then picks the MainJoy slot. A
	/// channel with no role is skipped unless the remote is in use.
	/// </summary>
	private void UpdateAxis()
	{
		if(_specialTogether)
		{
			return;
		}
		
		for(int i = 0 ;i < currJoyStickID.Count + 1 ;++i)
		{
			float pX = 0;
			float pY = 0;
			
			JoyParam param = new JoyParam();
			if(i == 0)
			{
				pX = Input.GetAxisRaw(InputParam.AxisPreX+"0");
				pY = Input.GetAxisRaw(InputParam.AxisPreY+"0");

				// When both raw values sit strictly inside ±Min_Axis, the smoothed axes of the
				// alternate name are used instead. For example, with Min_Axis at 0.2, raw (0.1,
				// -0.1) falls back.
				if(pX<InputParam.Min_Axis && pX>-InputParam.Min_Axis && pY>-InputParam.Min_Axis && pY<InputParam.Min_Axis)
				{
					pX = Input.GetAxis(InputParam.AxisPreX+"1");
					pY = Input.GetAxis(InputParam.AxisPreY+"1");
				}
				
				if(mainJoy == 0)
				{
					param = MainJoy[0];
				}
				else if(subJoy == 0)
				{
					param = MainJoy[1];
				}
				else if(_usingRemote)
				{
					param = MainJoy[2];
				}
				else
				{
					continue;
				}
				// An exactly centred stick on the remote slot hands over to the arrow keys and
				// sends no move or pad event for this channel.
				if(param == MainJoy[2] && pX == 0 && pY == 0)
				{
					UpdateRemoteAxis();
					continue;
				}
			}
			else if(i == 1)
			{
				pX = Input.GetAxisRaw(InputParam.AxisPreX+"01");
				pY = Input.GetAxisRaw(InputParam.AxisPreY+"01");
				
				if(pX<InputParam.Min_Axis && pX>-InputParam.Min_Axis && pY>-InputParam.Min_Axis && pY<InputParam.Min_Axis)
				{
					pX = Input.GetAxis(InputParam.AxisPreX+"11");
					pY = Input.GetAxis(InputParam.AxisPreY+"11");
				}

				if(mainJoy == 1)
				{
					param = MainJoy[0];
				}
				else if(subJoy == 1)
				{
					param = MainJoy[1];
				}
				else if(_usingRemote)
				{
					param = MainJoy[2];
				}
				else
				{
					continue;
				}
				if(param == MainJoy[2] && pX == 0 && pY == 0)
				{
					UpdateRemoteAxis();
					continue;
				}
			}
			else if(i == 2)
			{
				pX = Input.GetAxisRaw(InputParam.AxisPreX+"02");
				pY = Input.GetAxisRaw(InputParam.AxisPreY+"02");
				
				if(pX<InputParam.Min_Axis && pX>-InputParam.Min_Axis && pY>-InputParam.Min_Axis && pY<InputParam.Min_Axis)
				{
					pX = Input.GetAxis(InputParam.AxisPreX+"12");
					pY = Input.GetAxis(InputParam.AxisPreY+"12");
				}
				
				if(mainJoy == 2)
				{
					param = MainJoy[0];
				}
				else if(subJoy == 2)
				{
					param = MainJoy[1];
				}
				else if(_usingRemote)
				{
					param = MainJoy[2];
				}
				else
				{
					continue;
				}
				if(param == MainJoy[2] && pX == 0 && pY == 0)
				{
					UpdateRemoteAxis();
					// break ends the loop here rather than moving on to any later channel.
					break;
				}
			}
			
			// value is set before the move event fires, so listeners see this pass's stick.
			param.value = new Vector2(pX,pY);
			
			if (On_JoystickMove != null) On_JoystickMove(param);
			
			// UP needs pY above Min_Axis_Pad with |pX| under Max_AntiAxis_pad. A new direction
			// fires at once and stamps cdTime. Holding the same one repeats only after Pad_CD_Time
			// seconds of realtimeSinceStartup, which keeps running while Time.timeScale is zero.
			if(pY>InputParam.Min_Axis_Pad && pX<InputParam.Max_AntiAxis_pad && pX>-InputParam.Max_AntiAxis_pad)
			{
				if(param.jeEvent != JoyEvent.UP)
				{
					param.jeEvent = JoyEvent.UP;
					if (On_JoystickPad != null) On_JoystickPad(param);
					param.cdTime = Time.realtimeSinceStartup;
				}
				else
				{
					if(param.cdTime + InputParam.Pad_CD_Time < Time.realtimeSinceStartup)
					{
						if (On_JoystickPad != null) On_JoystickPad(param);
						param.cdTime = Time.realtimeSinceStartup;
					}
				}
				
			}
						
			// DOWN mirrors UP for negative pY. jeEvent is not reset when the stick recentres, so
			// pushing the same direction again waits out the cooldown, while a different direction
			// fires at once.
			if(pY<-InputParam.Min_Axis_Pad && pX<InputParam.Max_AntiAxis_pad && pX>-InputParam.Max_AntiAxis_pad)
			{

				if(param.jeEvent != JoyEvent.DOWN)
				{
					param.jeEvent = JoyEvent.DOWN;

					if (On_JoystickPad != null) On_JoystickPad(param);

					param.cdTime = Time.realtimeSinceStartup;
				}
				else
				{
					if(param.cdTime + InputParam.Pad_CD_Time < Time.realtimeSinceStartup)
					{

						if (On_JoystickPad != null) On_JoystickPad(param);

						param.cdTime = Time.realtimeSinceStartup;
					}
				}
			}
			
			// Positive X reports LEFT and negative X reports RIGHT, matching UpdateKeyboard, where
			// A adds +1 to X.
			if(pX > InputParam.Min_Axis_Pad && pY < InputParam.Max_AntiAxis_pad && pY > -InputParam.Max_AntiAxis_pad)
			{
				if(param.jeEvent != JoyEvent.LEFT)
				{
					param.jeEvent = JoyEvent.LEFT;

					if (On_JoystickPad != null) On_JoystickPad(param);

					param.cdTime = Time.realtimeSinceStartup;
				}
				else
				{
					if(param.cdTime + InputParam.Pad_CD_Time < Time.realtimeSinceStartup)
					{
						if (On_JoystickPad != null) On_JoystickPad(param);

						param.cdTime = Time.realtimeSinceStartup;
					}
				}
			}
			
			if(pX < -InputParam.Min_Axis_Pad && pY < InputParam.Max_AntiAxis_pad && pY > -InputParam.Max_AntiAxis_pad)
			{
				if(param.jeEvent != JoyEvent.RIGHT)
				{
					param.jeEvent = JoyEvent.RIGHT;

					if (On_JoystickPad != null) On_JoystickPad(param);

					param.cdTime = Time.realtimeSinceStartup;
				}
				else
				{
					if(param.cdTime + InputParam.Pad_CD_Time < Time.realtimeSinceStartup)
					{
						if (On_JoystickPad != null) On_JoystickPad(param);

						param.cdTime = Time.realtimeSinceStartup;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Channel 0 buttons use ButtonPre plus the index alone. When neither role is on channel 0,
	/// only button 0 is forwarded, tagged Joy3 and only in remote mode. Otherwise buttons 0 to
	/// ButtonNumber-1 are scanned and tagged Joy1 or Joy2 by role; a press and release in one frame
	/// raise both events.
	/// </summary>
	private void UpdateButton()
	{
		if(_specialTogether)
		{
			if(Input.GetButtonDown(InputParam.ButtonPre+"10"))
			{
				bp = new ButtonParam();
				bp.button = InputParam.ButtonPre+"10";
				
				bp.beEvent = ButtonEvent.BUTTON_DOWN;
				On_JoystickButtonDown(bp);
				
				_specialTogether = false;
				return;
			}
		}
		bp = new ButtonParam();
		if(mainJoy != 0 && subJoy != 0)
		{
			if(_usingRemote)
			{
				if(Input.GetButtonDown(InputParam.ButtonPre+"0"))
				{					
					bp.joystick = "Joy3";
					bp.button = InputParam.ButtonPre+"0";
					bp.beEvent = ButtonEvent.BUTTON_DOWN;
					On_JoystickButtonDown(bp);
				}
				if(Input.GetButtonUp(InputParam.ButtonPre+"0"))
				{
					bp.joystick = "Joy3";
					bp.button = InputParam.ButtonPre+"0";
					bp.beEvent = ButtonEvent.BUTTON_UP;
					On_JoystickButtonUp(bp);
				}
			}
			return;
		}
		if(mainJoy == 0)
		{
			bp.joystick = "Joy1";
		}
		else if(subJoy == 0)
		{
			bp.joystick = "Joy2";
		}
		
		for( int i = 0;i < InputParam.ButtonNumber ;++i)
		{
			if(Input.GetButtonDown(InputParam.ButtonPre+i.ToString()))
			{
				
				bp.button = InputParam.ButtonPre+i.ToString();
				bp.beEvent = ButtonEvent.BUTTON_DOWN;
				On_JoystickButtonDown(bp);
				
			}
			if(Input.GetButtonUp(InputParam.ButtonPre+i.ToString()))
			{
				bp.button = InputParam.ButtonPre+i.ToString();
				bp.beEvent = ButtonEvent.BUTTON_UP;
				On_JoystickButtonUp(bp);
				
			}
		}

	}

	/// <summary>
	/// Same scan for channel 1 with an "a" suffix, e.g. button 3 is ButtonPre+"3a". Past the button
	/// 10a check it needs at least one known id.
	/// </summary>
	private void UpdateButton1()
	{
		if(_specialTogether)
		{
			if(Input.GetButtonDown(InputParam.ButtonPre+"10a"))
			{
				bp = new ButtonParam();
				bp.button = InputParam.ButtonPre+"10a";
				
				bp.beEvent = ButtonEvent.BUTTON_DOWN;
				On_JoystickButtonDown(bp);
				
				_specialTogether = false;
				return;
			}
		}
		
		if(currJoyStickID.Count<1) return;
		
		bp = new ButtonParam();
		if(mainJoy != 1 && subJoy != 1)
		{
			if(_usingRemote)
			{
				if(Input.GetButtonDown(InputParam.ButtonPre+"0a"))
				{					
					bp.joystick = "Joy3";
					bp.button = InputParam.ButtonPre+"0a";
					bp.beEvent = ButtonEvent.BUTTON_DOWN;
					On_JoystickButtonDown(bp);
				}
				if(Input.GetButtonUp(InputParam.ButtonPre+"0a"))
				{
					bp.joystick = "Joy3";
					bp.button = InputParam.ButtonPre+"0a";
					bp.beEvent = ButtonEvent.BUTTON_UP;
					On_JoystickButtonUp(bp);
				}
			}
			return;
		}
		if(mainJoy == 1)
		{
			bp.joystick = "Joy1";
		}
		else if(subJoy == 1)
		{
			bp.joystick = "Joy2";
		}
		
		for( int i = 0;i < InputParam.ButtonNumber ;++i)
		{
			if(Input.GetButtonDown(InputParam.ButtonPre+i.ToString()+"a"))
			{
				
				bp.button = InputParam.ButtonPre+i.ToString()+"a";
				bp.beEvent = ButtonEvent.BUTTON_DOWN;
				On_JoystickButtonDown(bp);
				
			}
			if(Input.GetButtonUp(InputParam.ButtonPre+i.ToString()+"a"))
			{
				bp.button = InputParam.ButtonPre+i.ToString()+"a";
				bp.beEvent = ButtonEvent.BUTTON_UP;
				On_JoystickButtonUp(bp);
				
			}
		}
		

	}

	/// <summary>
	/// Channel 2 with a "b" suffix, needing at least two ids past the button 10b check.
	/// </summary>
	private void UpdateButton2()
	{
		if(_specialTogether)
		{
			if(Input.GetButtonDown(InputParam.ButtonPre+"10b"))
			{
				bp = new ButtonParam();
				bp.button = InputParam.ButtonPre+"10b";
				
				bp.beEvent = ButtonEvent.BUTTON_DOWN;
				On_JoystickButtonDown(bp);
				
				_specialTogether = false;
				return;
			}
		}
		
		if(currJoyStickID.Count<2) return;
		
		bp = new ButtonParam();
		if(mainJoy != 2 && subJoy != 2)
		{
			if(_usingRemote)
			{
				if(Input.GetButtonDown(InputParam.ButtonPre+"0b"))
				{					
					bp.joystick = "Joy3";
					bp.button = InputParam.ButtonPre+"0b";
					bp.beEvent = ButtonEvent.BUTTON_DOWN;
					On_JoystickButtonDown(bp);
				}
				if(Input.GetButtonUp(InputParam.ButtonPre+"0b"))
				{
					bp.joystick = "Joy3";
					bp.button = InputParam.ButtonPre+"0b";
					bp.beEvent = ButtonEvent.BUTTON_UP;
					On_JoystickButtonUp(bp);
				}
			}
			return;
		}
		if(mainJoy == 2)
		{
			bp.joystick = "Joy1";
		}
		else if(subJoy == 2)
		{
			bp.joystick = "Joy2";
		}
		
		for( int i = 0;i < InputParam.ButtonNumber ;++i)
		{
			if(Input.GetButtonDown(InputParam.ButtonPre+i.ToString()+"b"))
			{
				
				bp.button = InputParam.ButtonPre+i.ToString()+"b";
				bp.beEvent = ButtonEvent.BUTTON_DOWN;
				On_JoystickButtonDown(bp);
				
			}
			if(Input.GetButtonUp(InputParam.ButtonPre+i.ToString()+"b"))
			{
				bp.button = InputParam.ButtonPre+i.ToString()+"b";
				bp.beEvent = ButtonEvent.BUTTON_UP;
				On_JoystickButtonUp(bp);
				
			}
		}
		

	}
	
	/// <summary>
	/// Arrow keys as remote directions. In an unpaused fight a held arrow sends a down event every
	/// frame. Elsewhere only the press frame does, so menus step once per press. Releases are
	/// always sent.
	/// </summary>
	public void UpdateRemoteAxis()
	{
		if(MainUI.fighting.fighting.activeSelf && !Main.timeMgr._pauseGame)
		{
			if(Input.GetKey(KeyCode.UpArrow))
			{
				RemoteParam param = new RemoteParam();
				param.button = AxisAndButton.Remote_Up;
				param.beEvent = ButtonEvent.BUTTON_DOWN;
				
				On_RemoteButtonDown(param);
			}
			
			if(Input.GetKey(KeyCode.DownArrow))
			{
				RemoteParam param = new RemoteParam();
				param.button = AxisAndButton.Remote_Down;
				param.beEvent = ButtonEvent.BUTTON_DOWN;
				
				On_RemoteButtonDown(param);
			}
			
			if(Input.GetKey(KeyCode.LeftArrow))
			{
				RemoteParam param = new RemoteParam();
				param.button = AxisAndButton.Remote_Left;
				param.beEvent = ButtonEvent.BUTTON_DOWN;
				
				On_RemoteButtonDown(param);
			}
			
			if(Input.GetKey(KeyCode.RightArrow))
			{
				RemoteParam param = new RemoteParam();
				param.button = AxisAndButton.Remote_Right;
				param.beEvent = ButtonEvent.BUTTON_DOWN;
				
				On_RemoteButtonDown(param);
			}
		}
		else
		{
			if(Input.GetKeyDown(KeyCode.UpArrow))
			{
				RemoteParam param = new RemoteParam();
				param.button = AxisAndButton.Remote_Up;
				param.beEvent = ButtonEvent.BUTTON_DOWN;
				
				On_RemoteButtonDown(param);
			}
			
			if(Input.GetKeyDown(KeyCode.DownArrow))
			{
				RemoteParam param = new RemoteParam();
				param.button = AxisAndButton.Remote_Down;
				param.beEvent = ButtonEvent.BUTTON_DOWN;
				
				On_RemoteButtonDown(param);
			}
			
			if(Input.GetKeyDown(KeyCode.LeftArrow))
			{
				RemoteParam param = new RemoteParam();
				param.button = AxisAndButton.Remote_Left;
				param.beEvent = ButtonEvent.BUTTON_DOWN;
				
				On_RemoteButtonDown(param);
			}
			
			if(Input.GetKeyDown(KeyCode.RightArrow))
			{
				RemoteParam param = new RemoteParam();
				param.button = AxisAndButton.Remote_Right;
				param.beEvent = ButtonEvent.BUTTON_DOWN;
				
				On_RemoteButtonDown(param);
			}
		}
		
		
		if(Input.GetKeyUp(KeyCode.UpArrow))
		{
			RemoteParam param = new RemoteParam();
			param.button = AxisAndButton.Remote_Up;
			param.beEvent = ButtonEvent.BUTTON_UP;
			
			On_RemoteButtonUp(param);
		}
		
		if(Input.GetKeyUp(KeyCode.DownArrow))
		{
			RemoteParam param = new RemoteParam();
			param.button = AxisAndButton.Remote_Down;
			param.beEvent = ButtonEvent.BUTTON_UP;
			
			On_RemoteButtonUp(param);
		}
		
		if(Input.GetKeyUp(KeyCode.LeftArrow))
		{
			RemoteParam param = new RemoteParam();
			param.button = AxisAndButton.Remote_Left;
			param.beEvent = ButtonEvent.BUTTON_UP;
			
			On_RemoteButtonUp(param);
		}
		
		if(Input.GetKeyUp(KeyCode.RightArrow))
		{
			RemoteParam param = new RemoteParam();
			param.button = AxisAndButton.Remote_Right;
			param.beEvent = ButtonEvent.BUTTON_UP;
			
			On_RemoteButtonUp(param);
		}
	}
	
	/// <summary>
	/// Sends press and release events only, never per-frame repeats, for Menu, Escape and the
	/// confirm key.
	/// </summary>
	private void UpdateRemote()
	{
		//开机/菜单键
		if(Input.GetKeyDown(KeyCode.Menu))
		{
			RemoteParam param = new RemoteParam();
			param.button = AxisAndButton.Remote_Menu;
			param.beEvent = ButtonEvent.BUTTON_DOWN;
			
			On_RemoteButtonDown(param);
		}
		
		if(Input.GetKeyUp(KeyCode.Menu))
		{
			RemoteParam param = new RemoteParam();
			param.button = AxisAndButton.Remote_Menu;
			param.beEvent = ButtonEvent.BUTTON_UP;
			
			On_RemoteButtonUp(param);
		}

		//测试 遥控器 过来                                     默认是 Esc
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			RemoteParam param = new RemoteParam();
			param.button = AxisAndButton.Remote_Escape;
			param.beEvent = ButtonEvent.BUTTON_DOWN;
			
			On_RemoteButtonDown(param);
		}
		
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			RemoteParam param = new RemoteParam();
			param.button = AxisAndButton.Remote_Escape;
			param.beEvent = ButtonEvent.BUTTON_UP;
			
			On_RemoteButtonUp(param);
		}

		//确定键
		//Android Remote EventKeyCode = Enter
		if(Input.GetKeyDown((KeyCode)10))
		{
			RemoteParam param = new RemoteParam();
			param.button = AxisAndButton.Remote_Enter;
			param.beEvent = ButtonEvent.BUTTON_DOWN;
			
			On_RemoteButtonDown(param);
		}
		
		if(Input.GetKeyUp((KeyCode)10))
		{
			RemoteParam param = new RemoteParam();
			param.button = AxisAndButton.Remote_Enter;
			param.beEvent = ButtonEvent.BUTTON_UP;
			
			On_RemoteButtonUp(param);
		}

	}
	
	/// <summary>
	/// Maps keyboard keys onto the same events. Submit and Cancel give A and B on Joy1; Q, E, Y, X
	/// and F1 send presses only; keypad keys drive Joy2. W and S also send remote up and down, and
	/// A, D and the arrows send pad directions on slots 0 and 1.
	/// </summary>
	private void UpdateKeyboard()
	{
		//测试代码
		if(Input.GetButtonDown("Submit"))
		{
			ButtonParam param = new ButtonParam();
			param.joystick = "Joy1";
			param.button = AxisAndButton.A;
			
			param.beEvent = ButtonEvent.BUTTON_DOWN;
			On_JoystickButtonDown(param);
		}
		
		if(Input.GetButtonUp("Submit"))
		{
			ButtonParam param = new ButtonParam();
			param.joystick = "Joy1";
			param.button = AxisAndButton.A;
			
			param.beEvent = ButtonEvent.BUTTON_UP;
			On_JoystickButtonUp(param);
		}
		
		if(Input.GetButtonDown("Cancel"))
		{
			ButtonParam param = new ButtonParam();
			param.joystick = "Joy1";
			param.button = AxisAndButton.B;
			
			param.beEvent = ButtonEvent.BUTTON_DOWN;
			On_JoystickButtonDown(param);
		}
		
		if(Input.GetButtonUp("Cancel"))
		{
			ButtonParam param = new ButtonParam();
			param.joystick = "Joy1";
			param.button = AxisAndButton.B;
			
			param.beEvent = ButtonEvent.BUTTON_UP;
			On_JoystickButtonUp(param);
		}
		
		if(Input.GetKeyDown(KeyCode.Q))
		{
			ButtonParam param = new ButtonParam();
			param.joystick = "Joy1";
			param.button = AxisAndButton.L1;
			
			param.beEvent = ButtonEvent.BUTTON_DOWN;
			On_JoystickButtonDown(param);
		}
		
		if(Input.GetKeyDown(KeyCode.E))
		{
			ButtonParam param = new ButtonParam();
			param.joystick = "Joy1";
			param.button = AxisAndButton.R1;
			
			param.beEvent = ButtonEvent.BUTTON_DOWN;
			On_JoystickButtonDown(param);
		}
		
		if(Input.GetKeyDown(KeyCode.Y))
		{
			ButtonParam param = new ButtonParam();
			param.joystick = "Joy1";
			param.button = AxisAndButton.Y;
			
			param.beEvent = ButtonEvent.BUTTON_DOWN;
			On_JoystickButtonDown(param);
		}
		
		if(Input.GetKeyDown(KeyCode.X))
		{
			ButtonParam param = new ButtonParam();
			param.joystick = "Joy1";
			param.button = AxisAndButton.X;
			
			param.beEvent = ButtonEvent.BUTTON_DOWN;
			On_JoystickButtonDown(param);
		}
		
		if(Input.GetKeyDown(KeyCode.F1))
		{
			ButtonParam param = new ButtonParam();
			param.joystick = "Joy1";
			param.button = AxisAndButton.Start;
			
			param.beEvent = ButtonEvent.BUTTON_DOWN;
			On_JoystickButtonDown(param);
		}
		
		if(Input.GetKeyDown(KeyCode.F2))
		{
			ButtonParam param = new ButtonParam();
			param.joystick = "Joy2";
			param.button = AxisAndButton.Start_1;
			
			param.beEvent = ButtonEvent.BUTTON_DOWN;
			On_JoystickButtonDown(param);
		}
		
		if(Input.GetKeyDown(KeyCode.W))
		{
			RemoteParam param = new RemoteParam();
			param.button = AxisAndButton.Remote_Up;
			param.beEvent = ButtonEvent.BUTTON_DOWN;
			
			On_RemoteButtonDown(param);
		}
		
		if(Input.GetKeyDown(KeyCode.S))
		{
			RemoteParam param = new RemoteParam();
			param.button = AxisAndButton.Remote_Down;
			param.beEvent = ButtonEvent.BUTTON_DOWN;
			
			On_RemoteButtonDown(param);
		}
		
		if(Input.GetKeyDown(KeyCode.A))
		{
			JoyParam param = MainJoy[0];
			
			param.jeEvent = JoyEvent.LEFT;
			
			On_JoystickPad(param);
		}
		
		if(Input.GetKeyDown(KeyCode.D))
		{
			JoyParam param = MainJoy[0];
			
			param.jeEvent = JoyEvent.RIGHT;
			
			On_JoystickPad(param);
		}
		
		if(Input.GetKeyDown(KeyCode.UpArrow))
		{
			JoyParam param = MainJoy[1];
			
			param.jeEvent = JoyEvent.UP;
			
			On_JoystickPad(param);
		}
		
		if(Input.GetKeyDown(KeyCode.DownArrow))
		{
			JoyParam param = MainJoy[1];
			
			param.jeEvent = JoyEvent.DOWN;
			
			On_JoystickPad(param);
		}
		
		if(Input.GetKeyDown(KeyCode.LeftArrow))
		{
			JoyParam param = MainJoy[1];
			
			param.jeEvent = JoyEvent.LEFT;
			
			On_JoystickPad(param);
		}
		
		if(Input.GetKeyDown(KeyCode.RightArrow))
		{
			JoyParam param = MainJoy[1];
			
			param.jeEvent = JoyEvent.RIGHT;
			
			On_JoystickPad(param);
		}
		
		if(Input.GetKeyDown(KeyCode.Keypad0))
		{
			ButtonParam param = new ButtonParam();
			param.joystick = "Joy2";
			param.button = AxisAndButton.A_1;
			
			param.beEvent = ButtonEvent.BUTTON_DOWN;
			On_JoystickButtonDown(param);
		}
		
		if(Input.GetKeyUp(KeyCode.Keypad0))
		{
			ButtonParam param = new ButtonParam();
			param.joystick = "Joy2";
			param.button = AxisAndButton.A_1;
			
			param.beEvent = ButtonEvent.BUTTON_UP;
			On_JoystickButtonUp(param);
		}
		
		if(Input.GetKeyDown(KeyCode.KeypadPeriod))
		{
			ButtonParam param = new ButtonParam();
			param.joystick = "Joy2";
			param.button = AxisAndButton.B_1;
			
			param.beEvent = ButtonEvent.BUTTON_DOWN;
			On_JoystickButtonDown(param);
		}
		
		if(Input.GetKeyDown(KeyCode.Keypad1))
		{
			ButtonParam param = new ButtonParam();
			param.joystick = "Joy2";
			param.button = AxisAndButton.L1_1;
			
			param.beEvent = ButtonEvent.BUTTON_DOWN;
			On_JoystickButtonDown(param);
		}
		
			
		if(Input.GetKeyDown(KeyCode.Keypad2))
		{
			ButtonParam param = new ButtonParam();
			param.joystick = "Joy2";
			param.button = AxisAndButton.R1_1;
			
			param.beEvent = ButtonEvent.BUTTON_DOWN;
			On_JoystickButtonDown(param);
		}
		
		
		//测试轴
		JoyParam param1 = MainJoy[0];
		param1.joystick = "Joy1";
		
		param1.value = new Vector2(0f,0f);
		
		// Key vectors add up, e.g. W with A gives (1, 1), and W with S gives (0, 0) while still
		// marked NORMAL.
		bool add = false;
		if(Input.GetKey(KeyCode.W))
		{
			add = true;
			param1.value += new Vector2(0,1f);
		}
		if(Input.GetKey(KeyCode.S))
		{
			add = true;
			param1.value += new Vector2(0,-1f);
		}
		if(Input.GetKey(KeyCode.A))
		{
			add = true;
			
			param1.value += new Vector2(1f,0);
		}
		if(Input.GetKey(KeyCode.D))
		{
			add = true;
			param1.value += new Vector2(-1f,0);
		}
		
		if(add)
		{
			param1.jeEvent = JoyEvent.NORMAL;
		}
		else
		{
			param1.jeEvent = JoyEvent.NONE;
		}

		// Sent on every call, with NONE when no key is held, so listeners also see the release.
		On_JoystickMove(param1);
		
		// Slot 1 repeats the same build with the arrow keys and tag Joy2.
		JoyParam param2 = MainJoy[1];
		
		param2.joystick = "Joy2";
		
		param2.value = new Vector2(0f,0f);
		
		bool add1 = false;
		if(Input.GetKey(KeyCode.UpArrow))
		{
			add1 = true;
			param2.value += new Vector2(0,1f);
		}
		if(Input.GetKey(KeyCode.DownArrow))
		{
			add1 = true;
			param2.value += new Vector2(0,-1f);
		}
		if(Input.GetKey(KeyCode.LeftArrow))
		{
			add1 = true;
			
			param2.value += new Vector2(1f,0);
		}
		if(Input.GetKey(KeyCode.RightArrow))
		{
			add1 = true;
			param2.value += new Vector2(-1f,0);
		}
		
		if(add1)
		{
			param2.jeEvent = JoyEvent.NORMAL;
		}
		else
		{
			param2.jeEvent = JoyEvent.NONE;
		}

		On_JoystickMove(param2);
	}
}
