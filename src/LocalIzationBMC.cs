/*
 * Loads the bullet-movement text resource for an id into a key-value dictionary and answers
 * lookups from it. ReadBulletMoveText must succeed before LocalizeBMC gives data; otherwise it
 * returns an empty string.
 */
using UnityEngine;
using System.Collections.Generic;


public class LocalIzationBMC : MonoBehaviour {

	
	public TextAsset bulletMove;
	
	private Dictionary<string, string> mDictionaryBMC;
	
	
	void Awake () 
	{
	
	}
	void Start()
	{

	}

	
	public bool ReadBulletMoveText(int id)
	{
		// Id 0 loads nothing and returns false.
		if (id != 0)
		{
			if (Resources.Load("BarrageConfig/BulletMove/"+id) != null)
			{
				bulletMove = Resources.Load("BarrageConfig/BulletMove/"+id) as TextAsset;
				ByteReader reader = new ByteReader (bulletMove);
				SetBMCData(reader.ReadDictionary());
				
				return true;
			}	
			else
			{
				return false;
			}
		}
		
		return false;
	}
	
	
	
	private void SetBMCData (Dictionary<string, string> dictionary)
	{
		mDictionaryBMC = dictionary;
	}

		
	public string LocalizeBMC (string key)
	{
		try
		{
			string localizedText;
			if (mDictionaryBMC.TryGetValue(key, out localizedText)) 
				return localizedText;
			
		}	
		catch
		{
			
			// Reached when no dictionary is loaded yet, since calling TryGetValue on null throws.
			return string.Empty;
		}
		
		return string.Empty;
	
	}
	
	
}
