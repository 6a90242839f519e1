/// <summary>
/// Serializable save entry for one stage: its id, best score and lock flag.
/// </summary>
[System.Serializable]
public class StageInfoArchive {
    public int stageid;
    public int score; //最高分
    public bool isLock;
}
