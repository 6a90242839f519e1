using System.Collections.Generic;

/// <summary>
/// Saved settings: music and sound toggles and the four bound pad buttons.
/// </summary>
[System.Serializable]
public class SettingArchive {
    public bool music;
    public bool sound;
    public List<string> button;
}
