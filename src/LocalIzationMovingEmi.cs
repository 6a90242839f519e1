/*
 * Loads the moving-emitter text resource for an id into a key-value dictionary and answers lookups
 * from it. A missing key gives an empty string, as does a lookup before a successful read.
 */
using UnityEngine;
using System.Collections.Generic;


public class LocalIzationMovingEmi : MonoBehaviour {

	
	public TextAsset movingEmitter;

	
	private Dictionary<string, string> mDictionaryMovingEmi;
	
	
	void Awake () 
	{

	
	
	}
	void Start()
	{

	}
	

	public bool ReadMovingEmitterText(int id)
	{

		// Id 0 or a missing resource returns false and leaves the previous dictionary in place.
		if (id != 0)
		{
			if (Resources.Load("BarrageConfig/MovingEmitter/"+id) != null)
			{
				movingEmitter = Resources.Load("BarrageConfig/MovingEmitter/"+id) as TextAsset;
				ByteReader reader = new ByteReader (movingEmitter);
				SetMovingEmiData(reader.ReadDictionary());

				return true;
			}	
			else
			{
				return false;
			}
		}
		
		return false;
	}
	
	
	
	private void SetMovingEmiData (Dictionary<string, string> dictionary)
	{
		mDictionaryMovingEmi = dictionary;
	}
	
	
	public string LocalizeMovingEmitter (string key)
	{
		try
		{
			string localizedText;
			if (mDictionaryMovingEmi.TryGetValue(key, out localizedText)) 
				return localizedText;
			
		}	
		catch
		{
			
			// Catches the exception from a lookup on a dictionary that was never loaded.
			return string.Empty;
		}
		
		return string.Empty;
		
	}
	
	
}
