using System;

/// <summary>
/// One behaviour phase of an enemy: its move, barrage and animation, and the phase that follows
/// after time seconds, or nextHpId once health falls to hp (a fraction of max health).
/// </summary>
[Serializable]
public class AIConfig
{
    public int id;
    public int moveid;
    public int configid; //BarrageConfig id
    public float time;
    public int next;
    public float hp;
    public int nextHpId;
    public string aniState = string.Empty;
    public int commonState;
    public int aniValue;
    public string aniAttack = string.Empty;
    public int attackValue = -1;
}
