/*
 * Keeps name lists of the barrage configuration assets and builds Emit components on emit points
 * from each point's LocalizationBarrage key lookup. Awake publishes the instance and the bullet
 * parent, and Start fills the four static lists from Resources folders. ClearAllExtraFile later
 * uses those lists to delete underscore-named files from the project's Resources folders.
 * InitBarrageConfig removes an object's existing Emit components, then creates and starts one Emit
 * for each numbered entry. Read and save requests are routed to emit points by object name.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class BarrageController : MonoBehaviour 
{
	/// <summary>
	/// Static lists shared by every instance; InitialAllFile appends to them, so each call adds the
	/// names again.
	/// </summary>
	public static List<string> myEmitList = new List<string>();
	public static List<string> myBMCList = new List<string>();
	public static List<string> myBarrConfList = new List<string>();
	public static List<string> myMovEmitList = new List<string>();
	
	private  TextAsset lastBarrageConfig;
	public  GameObject[] EmitPoint;
	public  Sprite bulletSprite;
	/// <summary>
	/// Set in Awake from the scene object named "BulletParent"; if that object is absent,
	/// GameObject.Find returns null and reading transform throws.
	/// </summary>
	public static Transform bulletParent;
	public GameObject player;
	public static BarrageController _instance;
	
	void Awake()
	{
		_instance = this;
		bulletParent = GameObject.Find("BulletParent").transform;
	}
	// Use this for initialization
	void Start () 
	{
		InitialAllFile();		
	}
	/// <summary>
	/// Every EmitPoint with a matching name is handled, not just the first; each must carry a
	/// LocalizationBarrage component.
	/// </summary>
	public void GetScriptToReadConfigData(string name)
	{
		for(int i=0;i<EmitPoint.Length;i++)
		{
			if(EmitPoint[i].name == name)
			{
				EmitPoint[i].GetComponent<LocalizationBarrage>().ReadEmmitText();
			}
		}
	}
	public void GetScriptToSaveConfigData(string name)
	{
		for(int i=0;i<EmitPoint.Length;i++)
		{
			if(EmitPoint[i].name == name)
			{
				EmitPoint[i].GetComponent<LocalizationBarrage>().SaveBarrConfText();
				EmitPoint[i].GetComponent<LocalizationBarrage>().SaveBMCText();
				EmitPoint[i].GetComponent<LocalizationBarrage>().SaveMovEmitText();
			}
		}
	}
	/// <summary>
	/// Entries are read as numbered keys such as id1, bulletId1, id2, bulletId2; the loop stops at
	/// the first index whose id is empty. For example, with id1 and id2 present and id3 empty, two
	/// Emit components are added. Once an id exists, int.Parse and float.Parse throw a
	/// FormatException if any sibling key for that index is empty or not numeric.
	/// </summary>
	public void InitBarrageConfig(LocalizationBarrage lb)
	{
		//把对象上掛的emit 清理
		ClearEmit(lb.gameObject);
		//检测弹幕配置是否存在，如果存在，根据弹幕配置初始化弹幕
		for(int i=1;i<999;i++){
			if(lb.LocalizeEmmit("id"+i)!=string.Empty)
			{
				EmmiterConfig emitConfig = new EmmiterConfig();
				emitConfig.id = int.Parse(lb.LocalizeEmmit("id"+i));
				emitConfig.bulletid = int.Parse(lb.LocalizeEmmit("bulletId"+i));
				emitConfig.movingEmitterId = int.Parse(lb.LocalizeEmmit("movingEmitterId"+i));
				emitConfig.emitterId = int.Parse(lb.LocalizeEmmit("emitterId"+i));
				emitConfig.initialInterval = float.Parse(lb.LocalizeEmmit("initialInterval"+i));
				emitConfig.startTime = int.Parse(lb.LocalizeEmmit("startTime"+i));
				emitConfig.lastTime = int.Parse(lb.LocalizeEmmit("lastTime"+i));
				emitConfig.interval = int.Parse(lb.LocalizeEmmit("interval"+i));
				emitConfig.minAngle = float.Parse(lb.LocalizeEmmit("minAngle"+i));
				emitConfig.maxAngle = float.Parse(lb.LocalizeEmmit("maxAngle"+i));
				emitConfig.minRadius = float.Parse(lb.LocalizeEmmit("minRadius"+i));
				emitConfig.maxRadius = float.Parse(lb.LocalizeEmmit("maxRadius"+i));
				emitConfig.minSpeed  = float.Parse(lb.LocalizeEmmit("minSpeed"+i));
				emitConfig.maxSpeed =  float.Parse(lb.LocalizeEmmit("maxSpeed"+i));
				// Only the exact text "1" enables random; any other value, including empty,
				// disables it.
				if(lb.LocalizeEmmit("random"+i) == "1")
					emitConfig.random = true;
				else
					emitConfig.random = false;
				emitConfig.track = int.Parse(lb.LocalizeEmmit("track"+i));
				emitConfig.bulletPerTrack = int.Parse(lb.LocalizeEmmit("bulletPerTrack"+i));
				
				// bulletMoves is a pipe-separated id list: "3|5|" yields [3, 5], and empty
				// segments are skipped.
				string str = lb.LocalizeEmmit("bulletMoves"+i);
				char[] delimiterChars = {'|'};
				string[] strArr = str.Split( delimiterChars);
				emitConfig.bulletMoves = new List<int>();
				foreach(string s in strArr)
				{
					if(s != string.Empty)
					{
						emitConfig.bulletMoves.Add(GameDataUtils.ReadInt(s));
					}
				}
				
				// Emit components are stacked on lb's own object; spriteTex is set before Init.
				Emit emit = lb.gameObject.AddComponent<Emit>();
				emit.spriteTex = bulletSprite;
				emit.Init(emitConfig,false);
				emit.StartEmmit();
			}else{
				break;
			}
		}	
	}
	/// <summary>
	/// Covers Emit components on the object and on all of its children.
	/// </summary>
	public void ClearEmit(GameObject emit)
	{
		if(emit.GetComponentsInChildren<Emit>().Length>0)
		{
			Emit[] ems = emit.GetComponentsInChildren<Emit>();
			for(int i=0;i<emit.GetComponentsInChildren<Emit>().Length;i++){
				//移除更新队列
				Main.timeMgr.removeComponent(ems[i]);
				Destroy(ems[i]);
			}
		}
	}
	/// <summary>
	/// Only names containing an underscore are deleted; the other names in the lists are left
	/// alone.
	/// </summary>
	public void ClearAllExtraFile()
	{
		for(int i=0;i<myEmitList.Count;i++)
		{
			if(myEmitList[i].Contains("_") == true)
			{
				File.Delete(Application.dataPath+"//Resources/BarrageConfig/Emmiter/"+myEmitList[i]+".txt");
	 			Debug.Log(Application.dataPath+"//Resources/BarrageConfig/Emmiter/"+myEmitList[i]+".txt");					
			}
		}
		for(int i=0;i<myBMCList.Count;i++)
		{
			if(myBMCList[i].Contains("_") == true)
			{
				File.Delete(Application.dataPath+"//Resources/BarrageConfig/BulletMove/"+myBMCList[i]+".txt");
			}
		}
		for(int i=0;i<myBarrConfList.Count;i++)
		{
			if(myBarrConfList[i].Contains("_") == true)
			{
				File.Delete(Application.dataPath+"//Resources/BarrageConfig/BarrConf/"+myBarrConfList[i]+".txt");
			}
		}
		for(int i=0;i<myMovEmitList.Count;i++)
		{
			if(myMovEmitList[i].Contains("_") == true)
			{
				File.Delete(Application.dataPath+"//Resources/BarrageConfig/MovingEmitter/"+myMovEmitList[i]+".txt");
			}
		}
	}
	/// <summary>
	/// Resources.LoadAll returns every asset in the folder, and each asset's name has no file
	/// extension.
	/// </summary>
	public void InitialAllFile()
	{
		for(int i=0;i<Resources.LoadAll("BarrageConfig/Emmiter/").Length;i++)
		{
			myEmitList.Add (Resources.LoadAll("BarrageConfig/Emmiter/")[i].name);
		}
		for(int i=0;i<Resources.LoadAll("BarrageConfig/BulletMove/").Length;i++)
		{
			myBMCList.Add (Resources.LoadAll("BarrageConfig/BulletMove/")[i].name);
		}
		for(int i=0;i<Resources.LoadAll("BarrageConfig/BarrConf/").Length;i++)
		{
			myBarrConfList.Add (Resources.LoadAll("BarrageConfig/BarrConf/")[i].name);
		}
		for(int i=0;i<Resources.LoadAll("BarrageConfig/MovingEmitter/").Length;i++)
		{
			myMovEmitList.Add (Resources.LoadAll("BarrageConfig/MovingEmitter/")[i].name);
		}
	}
}
