/*
 * Saves any object to a file with BinaryFormatter and reads it back, returning it only when its
 * runtime type is exactly Archive; hasFile lets callers check for the file before reading.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;  
using System.Runtime.Serialization.Formatters;  
using System;

public class BinarySaver {

	public BinarySaver () {
	}

	/// <summary>
	/// 序列化方法  
	/// 注意：使用的是流 
	/// </summary>
	/// <param name="toSerialize"></param>  
	/// <param name="archiveFile"></param>  
	public void SerializeObject(object toSerialize, String archiveFile)  
	{  
		// FileMode.Create truncates an existing file, so each save replaces the old archive
		// entirely.
		FileStream fstrm = new FileStream(archiveFile, FileMode.Create);
		BinaryFormatter bfmtr = new BinaryFormatter();
		bfmtr.Serialize(fstrm, toSerialize);
		fstrm.Close();  
	}  
	
	/// <summary>
	/// 反序列化对象：参数为反序列化的文件路径，返回存档对象
	/// </summary>
	/// <returns>The deserialize object.</returns>  
	/// <param name="archiveFile">Archive file.</param>  
	public Archive DeserializeObject(String archiveFile)  
	{  
		// FileMode.Open throws when the file is absent, which hasFile can check first.
		FileStream fstrm = new FileStream(archiveFile, FileMode.Open);  
		BinaryFormatter bfmtr = new BinaryFormatter();  
		Archive objArchive = null;
		
		object tObjArchive;
		try{
			tObjArchive = bfmtr.Deserialize(fstrm);
		}catch{
			// The stream is closed before the deserialization error is rethrown to the caller.
			fstrm.Close();
			throw;
		}
		// Exact type comparison, so even a subclass of Archive is rejected and null is returned.
		if(tObjArchive.GetType() == typeof(Archive)){
			objArchive = tObjArchive as Archive;
		}else{
			fstrm.Close();
			Debug.LogWarning("error archive.");
			return null;
		}
		
		fstrm.Close();  
		return objArchive; 
	} 

	public bool hasFile(string fileName){
		return File.Exists(fileName);
	}
}
