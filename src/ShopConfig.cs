using System;
using System.Collections.Generic;

/// <summary>
/// A gift pack: price is gold, crystal, diamond, money; it gives itemNum[i] of itemId[i] and
/// value = gold, crystal, diamond.
/// </summary>
[Serializable]
public class ShopConfig
{
    public int id;
    public string name = string.Empty;
    public string describe = string.Empty;
    public string icon = string.Empty;
    public List<int> price = new List<int>();
    public List<int> itemId = new List<int>();
    public List<int> itemNum = new List<int>();
    public List<int> value = new List<int>();
}
