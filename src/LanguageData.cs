/*
 * Replaces the attached Text component's string with Main.LanguageMgr's localized form, on Start
 * and on demand.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageData : MonoBehaviour {

	void Start () {
        LocalLanguageLabel();
    }

    public void LocalLanguageLabel()
    {
        // Uses the label's current text itself as the lookup key.
        GetComponent<Text>().text = Main.LanguageMgr.Localize(GetComponent<Text>().text);
    }

    public void LocalLanguageLabel(string str)
    {
        GetComponent<Text>().text = Main.LanguageMgr.Localize(str);
    }
}
