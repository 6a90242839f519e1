using System;

/// <summary>
/// nNum items of nItemID spread within nRadius (evenly round a circle when nRandom).
/// </summary>
[Serializable]
public class DropItemInfo
{
    public int nItemID;
    public int nNum;
    public float nRadius;
    public bool nRandom;
}
