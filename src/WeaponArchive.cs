using System.Collections.Generic;

/// <summary>
/// Saved weapons: one entry per weapon, holding the config id of its current level.
/// </summary>
[System.Serializable]
public class WeaponArchive {
    public int weaponId;
    public List<WeaponInfoArchive> weapons;
}
