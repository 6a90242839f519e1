/// <summary>
/// Saved upgrade levels: both are grade config ids, starting at 1.
/// </summary>
[System.Serializable]
public class PlayerAttributeArchive {
    public int attackId;
    public int hpId;
}
