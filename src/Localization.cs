using UnityEngine;
using System.Collections.Generic;

public class Localization : MonoBehaviour
{
    public TextAsset languages;
    Dictionary<string ,string> mDictionary =  new Dictionary<string, string>();

    void Awake()
    {
		// The dictionary is loaded once here; Localize sees only what this reader returns.
		ByteReader reader = new ByteReader(languages) ;
		// Read the language dictionary
		SetData(reader.ReadDictionary());
    }

    // Update is called once per frame
    void Update()
    {

    }

    void SetData(Dictionary<string ,string> dictionary)
    {

        mDictionary = dictionary;
    }

    //get the language text by key
    public string Localize(string key)
    {
        string txt;
        // Unknown keys come back unchanged, so text with no entry still shows its key.
        if (mDictionary.TryGetValue(key, out txt))
            return txt;
        return key;


    }
}
