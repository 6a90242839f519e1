/// <summary>
/// Serializable save entry recording which weapon config a weapon currently uses.
/// </summary>
[System.Serializable]
public class WeaponInfoArchive {
    public int id; //武器配置Id，升级后换成nextid
}
